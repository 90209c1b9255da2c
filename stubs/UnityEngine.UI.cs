// Stand-in for Unity's UI, events and event system (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): only what the game's scripts call; Host clicks, types and drags.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction call in calls.ToList()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToList()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
        internal override string Describe() => interactable ? null : "disabled";
    }

    public class Toggle : Component
    {
        bool value;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => value;
            set { if (this.value != value) { this.value = value; onValueChanged.Invoke(value); } }
        }

        internal override string Describe() => value ? "on" : "off";
    }

    public class InputField : Component
    {
        string value = "";
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();

        public string text
        {
            get => value;
            set { if (this.value != value) { this.value = value; onValueChanged.Invoke(value); } }
        }

        internal override string Describe() => "\"" + value + "\"";
    }

    public class Text : Component
    {
        public string text = "";
        internal override string Describe() => "\"" + text + "\"";
    }

    public class Image : Component
    {
        float fill = 1f;
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);

        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }

        internal override string Describe() => string.Join(" ", new[] {
            sprite == null ? null : "sprite=" + sprite.name,
            color.a < 1f ? "alpha=" + Host.F(color.a) : null,
            fill < 1f ? "fill=" + Host.F(fill) : null }.Where(s => s != null));
    }

    public class ScrollRect : Component
    {
        /// <summary>
        /// A plain number here, so setting it scrolls nothing, while Unity's property moves the
        /// content.
        /// </summary>
        public float verticalNormalizedPosition;
    }
}
