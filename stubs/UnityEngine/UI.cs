// Stands in for the engine's UI (UnityEngine.UI: Image, Text, Button, Slider, GraphicRaycaster),
// its events (UnityEngine.Events: UnityAction, UnityEvent) and its pointer events (UnityEngine.EventSystems).
// The components keep their state; the headless player shows and taps them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // A listener wired in a view: a public method of a component (or of the GameObject) with an optional argument.
    [Serializable]
    internal class PersistentCall
    {
        [SerializeField] internal Object target;
        [SerializeField] internal string method;
        [SerializeField] internal string argument;
        [SerializeField] internal bool hasArgument;

        internal void Invoke(object eventArg, bool hasEventArg)
        {
            if (!target) return;
            foreach (var m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name != method) continue;
                var ps = m.GetParameters();
                if (ps.Length == 0) { m.Invoke(target, null); return; }
                if (ps.Length != 1) continue;
                object arg = hasArgument ? Convert(argument, ps[0].ParameterType) : hasEventArg ? eventArg : null;
                if (arg == null && !hasArgument && !hasEventArg) continue;
                m.Invoke(target, new[] { arg });
                return;
            }
            Debug.LogError("No method " + method + " on " + target);
        }

        static object Convert(string s, Type t) => t == typeof(string) ? s : t.IsEnum ? Enum.Parse(t, s)
            : System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> calls = new List<PersistentCall>();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        internal void Invoke()
        {
            foreach (var c in calls.ToArray()) c.Invoke(null, false);
            foreach (var l in listeners.ToArray()) l();
        }
    }

    // A slider's onValueChanged: only view-wired listeners.
    [Serializable]
    internal class UnityEvent<T0> : UnityEventBase
    {
        internal void Invoke(T0 arg0)
        {
            foreach (var c in calls.ToArray()) c.Invoke(arg0, true);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    public class PointerEventData { }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : Behaviour
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] SpriteState m_SpriteState;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public SpriteState spriteState { get => m_SpriteState; set => m_SpriteState = value; }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => m_OnClick;
    }

    public class Slider : Selectable
    {
        [SerializeField] float minValue, maxValue = 1, m_Value;
        [SerializeField] UnityEvent<float> onValueChanged = new UnityEvent<float>();

        // Clamped to the slider's range; a change calls onValueChanged.
        public float value
        {
            get => m_Value;
            set
            {
                float v = Math.Clamp(value, minValue, maxValue);
                if (v == m_Value) return;
                m_Value = v;
                if (!Views.building) onValueChanged.Invoke(v);
            }
        }
    }

    public class GraphicRaycaster : Behaviour { }
}
