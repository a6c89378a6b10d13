// Stands in for UnityEngine.EventSystems: the pointer handler interfaces, event data, EventSystem and
// UIBehaviour (base of the UI components). Events are sent by InputSimulator (no real input device).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The event system is dropped in this stub, while Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public Vector2 position;
        public Vector2 delta;
        public InputButton button = InputButton.Left;
        public bool eligibleForClick;
        public GameObject pointerPress;
        public GameObject pointerDrag;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (current == null)
            {
                current = this;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Here current becomes null even with another EventSystem still enabled, whereas Unity
            // falls back to another enabled one.
            if (current == this)
            {
                current = null;
            }
        }
    }

    // Base of the UI components (Graphic, Selectable, ScrollRect, layout, effects).
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }

        public virtual bool IsActive()
        {
            return this != null && enabled && gameObject.activeInHierarchy;
        }
    }
}
