// Stand-in for Unity's UI controls: Selectable, Button, Toggle, ToggleGroup, Slider, InputField, Dropdown, ScrollRect (state and events, no drawing).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }

        public Image image
        {
            get { return targetGraphic as Image; }
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class ToggleGroup : MonoBehaviour
    {
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public Graphic graphic;
        public ToggleGroup group;
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                // In a group, switching a toggle off is refused, as in Unity when allowSwitchOff
                // is false. This ToggleGroup has no such setting.
                if (value != m_IsOn && (value || !InGroup))
                    Set(value);
            }
        }

        bool InGroup
        {
            get { return group && isActiveAndEnabled; }
        }

        void Set(bool value)
        {
            m_IsOn = value;
            if (value && InGroup)
                foreach (var t in FindObjectsOfType<Toggle>())
                    if (t != this && t.group == group && t.m_IsOn)
                        t.Set(false);
            onValueChanged.Invoke(value);
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        float m_Min, m_Max = 1f, m_Value;

        public SliderEvent onValueChanged { get; } = new SliderEvent();

        public float minValue
        {
            get { return m_Min; }
            set { m_Min = value; this.value = m_Value; }
        }

        public float maxValue
        {
            get { return m_Max; }
            set { m_Max = value; this.value = m_Value; }
        }

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, m_Min, m_Max);
                if (v == m_Value)
                    return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }

        public float normalizedValue
        {
            get { return m_Max == m_Min ? 0f : (m_Value - m_Min) / (m_Max - m_Min); }
            set { this.value = m_Min + (m_Max - m_Min) * value; }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        public string text { get; set; } = "";
        public SubmitEvent onEndEdit { get; } = new SubmitEvent();
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;

            public OptionData(string text, Sprite image)
            {
                this.text = text;
                this.image = image;
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        int m_Value;

        public List<OptionData> options { get; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; } = new DropdownEvent();

        public int value
        {
            get { return m_Value; }
            set
            {
                int v = Math.Max(0, Math.Min(value, options.Count - 1));
                if (v == m_Value)
                    return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
        }

        /// <summary>
        /// Does nothing, while Unity updates the caption to show the selected option.
        /// </summary>
        public void RefreshShownValue()
        {
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }
        /// <summary>
        /// Setting these only stores the number, while Unity moves content to match.
        /// </summary>
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; }
    }
}
