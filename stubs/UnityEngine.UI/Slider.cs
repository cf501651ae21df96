// Unity stand-in: Slider (value kept within 0..maxValue).
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        float m_MinValue = 0f;
        float m_MaxValue = 1f;
        float m_Value;

        public float maxValue
        {
            get => m_MaxValue;
            set
            {
                m_MaxValue = value;
                this.value = m_Value;
            }
        }

        public float value
        {
            get => m_Value;
            // Unlike Unity, a change invokes no onValueChanged here.
            set => m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue);
        }
    }
}
