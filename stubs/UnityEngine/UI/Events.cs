// Plain stand-in for the Unity engine: UnityEvent, UnityAction and the pointer events (EventTrigger, PointerEventData).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added at runtime, called in order by Invoke.</summary>
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    /// <summary>A pointer event: screen position, motion since the last event, where the press began.</summary>
    public class PointerEventData : BaseEventData
    {
        public Vector2 position, delta, pressPosition;
    }

    /// <summary>Receives the pointer events the host sends to its object.</summary>
    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}
