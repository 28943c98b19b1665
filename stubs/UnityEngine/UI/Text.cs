// Stand-in for the Unity engine (UnityEngine.UI): a text label.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";

        // The text, quoted, with line breaks shown as \n; then the colour where not white.
        public override string ToString() => ("\"" + (text ?? "").Replace("\n", "\\n") + "\" " + ColorText(color)).Trim();
    }
}
