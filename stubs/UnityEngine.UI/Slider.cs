// Plain stand-in for the Unity engine (not rebuilt here): a UI slider; its value is kept in
// [minValue, maxValue] and a new value fires onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        SliderEvent m_OnValueChanged = new SliderEvent();
        float m_MinValue = 0f;
        float m_MaxValue = 1f;
        float m_Value = 0f;

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>
        /// Like Unity, a new bound clamps the current value again (which fires the event if it moves).
        /// </summary>
        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                if (m_MinValue == value)
                {
                    return;
                }
                m_MinValue = value;
                Set(m_Value);
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                if (m_MaxValue == value)
                {
                    return;
                }
                m_MaxValue = value;
                Set(m_Value);
            }
        }

        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        void Set(float input)
        {
            float newValue = input;
            if (newValue < m_MinValue)
            {
                newValue = m_MinValue;
            }
            else if (newValue > m_MaxValue)
            {
                newValue = m_MaxValue;
            }
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            m_OnValueChanged.Invoke(newValue);
        }
    }
}
