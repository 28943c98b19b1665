// Stand-in for the Unity engine (UnityEngine.UI): an outline effect: its colour and distance.
namespace UnityEngine.UI
{
    public class Outline : MonoBehaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);

        public override string ToString() => Graphic.ColorText(effectColor);
    }
}
