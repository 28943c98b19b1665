// Stand-in for the Unity engine (UnityEngine.UI): a slider's value between its bounds.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1;
        [SerializeField] float m_Value;

        public float value
        {
            get => m_Value;
            set => m_Value = Mathf.Clamp(value, minValue, maxValue);
        }

        public override string ToString() => value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
    }
}
