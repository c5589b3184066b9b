// Stand-in for the Unity engine (UnityEngine.Events, UnityEngine.EventSystems): UnityEvent, the pointer event data and handler interfaces.
using System;
using System.Collections.Generic;
namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added in code are not serialized: a loaded or instantiated event starts with none.</summary>
    [Serializable]
    public abstract class UnityEventBase {
        readonly List<Delegate> _calls = new List<Delegate>();
        public void RemoveAllListeners() { _calls.Clear(); }
        protected void Add(Delegate call) { _calls.Add(call); }
        protected void Remove(Delegate call) { _calls.RemoveAll(c => c.Equals(call)); }
        protected Delegate[] calls => _calls.ToArray();
    }
    [Serializable]
    public class UnityEvent : UnityEventBase {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (UnityAction c in calls) c(); }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls) c(arg0); }
    }
}

namespace UnityEngine.EventSystems {
    /// <summary>The base of the UI components.</summary>
    public abstract class UIBehaviour : MonoBehaviour { }

    /// <summary>
    /// Dispatches no pointer events: unlike Unity's EventSystem, it has no Update and no input
    /// modules, so nothing here calls the handler interfaces below.
    /// </summary>
    public class EventSystem : UIBehaviour {
        public static EventSystem current { get; set; }
        /// <summary>
        /// Never cleared, since there is no OnDisable; Unity moves current away from a system when
        /// it is disabled.
        /// </summary>
        void OnEnable() { current = this; }
    }

    public class BaseEventData {
        public BaseEventData(EventSystem eventSystem) { }
    }
    public class PointerEventData : BaseEventData {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
}
