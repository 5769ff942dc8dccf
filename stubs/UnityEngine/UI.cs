// Stands in for the engine's UI (UnityEngine.UI: Image, Text, Button, Slider, GraphicRaycaster),
// its events (UnityEngine.Events: UnityAction, UnityEvent) and its pointer events (UnityEngine.EventSystems).
// The components keep their state; the headless player shows and taps them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // A listener wired in a view: a public method, without arguments, of a component.
    [Serializable]
    internal class PersistentCall
    {
        [SerializeField] internal Object target;
        [SerializeField] internal string method;

        internal void Invoke()
        {
            if (!target) return;
            foreach (var m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name != method || m.GetParameters().Length != 0) continue;
                m.Invoke(target, null);
                return;
            }
            Debug.LogError("No method " + method + " on " + target);
        }
    }

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] internal List<PersistentCall> calls = new List<PersistentCall>();
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        internal void Invoke()
        {
            foreach (var c in calls.ToArray()) c.Invoke();
            foreach (var l in listeners.ToArray()) l();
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
    public abstract class Graphic : Component
    {
        [SerializeField] Color m_Color = Color.white;
        public Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        /// <summary>
        /// Does nothing in this stub; Unity resizes the RectTransform to the sprite's pixel size.
        /// </summary>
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

    public class Selectable : Component
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] SpriteState m_SpriteState;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public SpriteState spriteState { get => m_SpriteState; set => m_SpriteState = value; }
    }

    public class Button : Selectable
    {
        [SerializeField] UnityEvent m_OnClick = new UnityEvent();
        public UnityEvent onClick => m_OnClick;
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_Value;
        [SerializeField] UnityEvent onValueChanged = new UnityEvent();

        // Clamped to 0..1; a change calls onValueChanged.
        public float value
        {
            get => m_Value;
            set
            {
                // Always clamps to 0..1 here, unlike Unity, which clamps to minValue..maxValue
                // (0..1 only by default) and rounds when wholeNumbers is set.
                float v = Mathf.Clamp01(value);
                if (v == m_Value) return;
                m_Value = v;
                if (!Views.building) onValueChanged.Invoke();
            }
        }
    }

    public class GraphicRaycaster : Component { }
}
