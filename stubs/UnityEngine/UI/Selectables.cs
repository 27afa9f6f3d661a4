// Stand-in for Unity's UnityEngine.UI controls: Selectable, Button, Toggle, Slider, InputField, ScrollRect
// (written for this project from Unity's public API; not Unity's code). There is no pointer device: a
// caller (a test) clicks by invoking the events.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            // Only stores the flag in this stub; Unity's setter also clears the selection when the
            // control becomes non-interactable and refreshes its transition state.
            set { m_Interactable = value; }
        }

        public Image image
        {
            get { return m_TargetGraphic as Image; }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        // Setting a different value raises onValueChanged.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;
        private SliderEvent m_OnValueChanged = new SliderEvent();

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; this.value = m_Value; }
        }

        // Clamped to [minValue, maxValue]; a change raises onValueChanged.
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Math.Min(Math.Max(value, m_MinValue), m_MaxValue);
                if (v == m_Value)
                {
                    return;
                }
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private int m_CharacterLimit;

        // With a character limit above 0, longer text is cut to the limit.
        public string text
        {
            get { return m_Text; }
            // Raises no change event here, unlike Unity's InputField, whose text setter also sends
            // onValueChanged.
            set { m_Text = Limit(value ?? string.Empty); }
        }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set { m_CharacterLimit = Math.Max(0, value); m_Text = Limit(m_Text); }
        }

        private string Limit(string s)
        {
            return m_CharacterLimit > 0 && s.Length > m_CharacterLimit ? s.Substring(0, m_CharacterLimit) : s;
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public enum MovementType
        {
            Unrestricted = 0,
            Elastic = 1,
            Clamped = 2,
        }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private MovementType m_MovementType = MovementType.Elastic;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public MovementType movementType
        {
            get { return m_MovementType; }
            set { m_MovementType = value; }
        }
    }
}
