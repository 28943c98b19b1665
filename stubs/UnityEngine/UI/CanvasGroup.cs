// Stand-in for the Unity engine (UnityEngine): a canvas group's alpha, raycast blocking and interactable flag.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;

        public override string ToString()
        {
            string s = alpha < 1 ? "alpha " + alpha.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) : "";
            s += interactable ? "" : " not interactable";
            return (s + (blocksRaycasts ? "" : " no raycasts")).Trim();
        }
    }
}
