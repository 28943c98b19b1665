// Stand-in for the Unity engine (UnityEngine.UI): an image: its sprite, colour and fill.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;

        // Sprite name, then the colour where not white and the fill where below 1.
        public override string ToString()
        {
            string s = (sprite != null ? sprite.name : "no sprite") + " " + ColorText(color);
            return (fillAmount < 1 ? s.Trim() + " fill " + fillAmount.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) : s).Trim();
        }
    }
}
