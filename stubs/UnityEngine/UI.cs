// A plain stand-in for Unity, not Unity: UI components, the event system and UnityEvents.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> m_Calls = new List<Delegate>();
    }

    /// <summary>
    /// This UnityEvent has only AddListener and Invoke, while Unity's also has RemoveListener and
    /// RemoveAllListeners and runs the persistent calls set in the inspector.
    /// </summary>
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in m_Calls.ToArray()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in m_Calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public abstract class Graphic : MonoBehaviour { }

    public class Text : Graphic
    {
        public string text { get; set; } = "";

        internal override string Describe() { return "text \"" + text + "\""; }
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        internal override string Describe()
        {
            if (!enabled) return "image off";
            string s = sprite == null ? "none" : (sprite.name != "" || sprite.texture == null ? sprite.name : sprite.texture.name);
            return "image on fill=" + m_FillAmount.ToString("0.00", CultureInfo.InvariantCulture) + " sprite=" + s;
        }
    }

    public struct Navigation
    {
        /// <summary>
        /// Only None and Automatic exist here, while Unity's Navigation.Mode also has Horizontal,
        /// Vertical and Explicit.
        /// </summary>
        public enum Mode { None = 0, Automatic = 3 }
        public Mode mode;
    }

    public class Selectable : MonoBehaviour
    {
        public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        internal override string Describe() { return "button"; }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float m_Min, m_Max = 1f, m_Value;
        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue { get { return m_Min; } set { m_Min = value; Set(m_Value); } }
        public float maxValue { get { return m_Max; } set { m_Max = value; Set(m_Value); } }
        public float value { get { return m_Value; } set { Set(value); } }

        void Set(float v)
        {
            v = Mathf.Clamp(v, Math.Min(m_Min, m_Max), Math.Max(m_Min, m_Max));
            if (v == m_Value) return;
            m_Value = v;
            onValueChanged?.Invoke(v);
        }

        internal override string Describe() { return "slider " + m_Value.ToString("0.00", CultureInfo.InvariantCulture); }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }

        float m_Value;
        public ScrollEvent onValueChanged = new ScrollEvent();

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged?.Invoke(v);
            }
        }

        internal override string Describe() { return "scrollbar " + m_Value.ToString("0.00", CultureInfo.InvariantCulture); }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (value == m_IsOn) return;
                m_IsOn = value;
                onValueChanged?.Invoke(value);
            }
        }

        internal override string Describe() { return m_IsOn ? "toggle on" : "toggle off"; }
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem s_Current;

        // Host side: whether the pointer is over a UI object.
        public static bool pointerOverObject;

        // The most recently awoken event system still in the scene.
        public static EventSystem current
        {
            get { return s_Current != null && Engine.objects.Contains(s_Current.gameObject) ? s_Current : null; }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// This only stores the object, while Unity's version also sends deselect and select events
        /// to the old and new selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
        /// <summary>
        /// This returns the host-set flag whichever event system asks, while Unity's version asks
        /// the current input module whether the pointer is over an object.
        /// </summary>
        public bool IsPointerOverGameObject() { return pointerOverObject; }

        void Awake() { s_Current = this; }
        void OnDestroy() { if (s_Current == this) s_Current = null; }

        internal override string Describe()
        {
            GameObject selected = currentSelectedGameObject;
            return "eventsystem selected=" + (selected != null ? selected.name : "none");
        }
    }
}
