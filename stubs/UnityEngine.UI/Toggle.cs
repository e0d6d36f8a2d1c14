// Plain stand-in for the Unity engine (not rebuilt here): a UI toggle; a new isOn fires onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        ToggleEvent m_OnValueChanged = new ToggleEvent();
        ToggleGroup m_Group;
        bool m_IsOn;

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>
        /// Setting a group joins it at once when this toggle is active and enabled (else on
        /// OnEnable); a toggle that is on then turns the group's other toggles off.
        /// </summary>
        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null)
                {
                    m_Group.UnregisterToggle(this);
                }
                m_Group = value;
                if (m_Group != null && isActiveAndEnabled)
                {
                    m_Group.RegisterToggle(this);
                    if (m_IsOn)
                    {
                        m_Group.NotifyToggleOn(this);
                    }
                }
            }
        }

        /// <summary>
        /// Fires onValueChanged only when the value changes. In an active group, turning this on
        /// turns the others off, and the last toggle on cannot be turned off unless the group
        /// allows it.
        /// </summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                bool inGroup = m_Group != null && m_Group.isActiveAndEnabled && isActiveAndEnabled;
                if (!value && inGroup && !m_Group.allowSwitchOff && !m_Group.AnyOtherToggleOn(this))
                {
                    return;
                }
                m_IsOn = value;
                if (value && inGroup)
                {
                    m_Group.NotifyToggleOn(this);
                }
                m_OnValueChanged.Invoke(m_IsOn);
            }
        }

        void OnEnable()
        {
            if (m_Group != null)
            {
                m_Group.RegisterToggle(this);
            }
        }

        void OnDisable()
        {
            if (m_Group != null)
            {
                m_Group.UnregisterToggle(this);
            }
        }
    }
}
