// Stand-in for the Unity engine (UnityEngine): the keys the scripts read.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        RightControl = 305,
        LeftControl = 306
    }
}
