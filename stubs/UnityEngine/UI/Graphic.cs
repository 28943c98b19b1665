// Stand-in for the Unity engine (UnityEngine.UI): the base of UI graphics: a colour and whether it takes the pointer.
using System.Globalization;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => transform as RectTransform;

        // A colour as a screen would differ from white: "RGBA(r, g, b, a)", or "" for white.
        internal static string ColorText(Color c)
        {
            if (c == Color.white)
            {
                return "";
            }
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", c.r, c.g, c.b, c.a);
        }
    }
}
