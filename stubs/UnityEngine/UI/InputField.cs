// Stand-in for the Unity engine (UnityEngine.UI): a text field; the host types into it by setting text.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public string text = "";

        public override string ToString() => ("\"" + text + "\" " + (interactable ? "" : "not interactable")).Trim();
    }
}
