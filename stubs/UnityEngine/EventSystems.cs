// Headless engine stand-in (not Unity): pointer events. The host's `click` and `drag` deliver them (Engine.Click, Engine.Drag).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public partial class UIBehaviour : MonoBehaviour { public virtual bool IsActive() => isActiveAndEnabled; }

    public partial class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject go) => currentSelectedGameObject = go;
        /// <summary>
        /// Always false in this stub, unlike Unity, which answers whether the pointer is over an
        /// object of the event system.
        /// </summary>
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;
    }

    public partial class BaseEventData
    {
        /// <summary>
        /// currentInputModule holds the EventSystem itself here, where Unity gives the event
        /// system's current BaseInputModule.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { currentInputModule = eventSystem; }
        public EventSystem currentInputModule { get; }
        public bool used { get; private set; }
        public void Use() => used = true;
        public GameObject selectedObject { get; set; }
    }

    public partial class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public GameObject pointerPress { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerDrag { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public int pointerId { get; set; }
        public int clickCount { get; set; } = 1;
        public InputButton button { get; set; }
    }

    public partial interface IEventSystemHandler { }
    public partial interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public partial interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public partial interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public partial interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public partial interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public partial interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public partial interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public partial interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7, BeginDrag = 13, EndDrag = 14 }

    public partial class EventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable]
        public partial class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates = new List<Entry>();
        public List<Entry> triggers { get => m_Delegates; set => m_Delegates = value; }

        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (var e in m_Delegates.ToArray()) if (e.eventID == id) e.callback.Invoke(data);
        }
        /// <summary>
        /// Only these six events reach the entries here; Unity's EventTrigger also handles enter,
        /// exit, drop, scroll, select and its other event kinds.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
        public virtual void OnBeginDrag(PointerEventData eventData) => Execute(EventTriggerType.BeginDrag, eventData);
        public virtual void OnDrag(PointerEventData eventData) => Execute(EventTriggerType.Drag, eventData);
        public virtual void OnEndDrag(PointerEventData eventData) => Execute(EventTriggerType.EndDrag, eventData);
    }
}
