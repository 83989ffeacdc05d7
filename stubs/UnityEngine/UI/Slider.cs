// Stand-in for the engine's Slider and Scrollbar: values kept in range; a Slider raises onValueChanged(float) when its value changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value = 0f;
        [field: SerializeField] public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
        public float value { get { return m_Value; } set { Set(value); } }

        void Set(float v)
        {
            // There is no wholeNumbers rounding here, unlike Unity's Slider, which rounds the
            // clamped value when wholeNumbers is set.
            float clamped = m_MinValue <= m_MaxValue ? Mathf.Clamp(v, m_MinValue, m_MaxValue) : Mathf.Clamp(v, m_MaxValue, m_MinValue);
            if (clamped == m_Value) return;
            m_Value = clamped;
            onValueChanged.Invoke(clamped);
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] float m_Value = 0f;
        [SerializeField] float m_Size = 0.2f;

        /// <summary>
        /// Unlike Unity's Scrollbar, setting value raises no onValueChanged event in this stub.
        /// </summary>
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
        public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
    }
}
