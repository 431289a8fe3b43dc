// Stand-in for Unity's UI (UnityEngine.UI), event system (UnityEngine.EventSystems) and events
// (UnityEngine.Events). The stand-in player raises the clicks and pointer events.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public bool raycastTarget = true;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        [SerializeField] float fill = 1f;
        public Sprite sprite;

        // Kept within 0..1, as Unity's is.
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp(value, 0f, 1f); } }
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Component
    {
        // The fingers that the player has put on a UI object.
        internal static readonly HashSet<int> pointersOverUI = new HashSet<int>();

        public static EventSystem current { get; private set; }

        void OnEnable() => current = this;

        /// <summary>
        /// No raycast happens here: a finger counts as over UI only when the player has put it in
        /// the set, unlike Unity, which checks what lies under the pointer.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) => pointersOverUI.Contains(pointerId);
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 delta;
    }

    public enum EventTriggerType
    {
        PointerDown,
        PointerUp,
        Drag
    }

    public class EventTrigger : Component
    {
        public List<Entry> triggers = new List<Entry>();

        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        internal void Raise(EventTriggerType type, BaseEventData data)
        {
            foreach (Entry entry in triggers)
            {
                if (entry.eventID == type) entry.callback.Invoke(data);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) => calls += call;
        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}
