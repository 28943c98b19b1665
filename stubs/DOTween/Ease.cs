// Replacement for DOTween: ease kinds (the scripts use Linear and OutCubic; OutQuad is the default).
namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic
    }

    public enum LoopType
    {
        Restart, Yoyo
    }

    public delegate void TweenCallback();
}
