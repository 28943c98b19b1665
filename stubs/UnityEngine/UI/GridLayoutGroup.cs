// Stand-in for the Unity engine (UnityEngine.UI): a grid layout's settings as data (children are not moved).
namespace UnityEngine.UI
{
    public class GridLayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
        public Vector2 spacing;

        public override string ToString() => "top " + padding.top + " spacing " + spacing;
    }
}
