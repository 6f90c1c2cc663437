// Stand-in for Unity's UnityEngine.EventSystems: the pointer event data and drag handler
// interfaces. No event system sends them; the host or a test calls the handlers.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        // Screen position of the pointer; set by the host.
        public Vector2 position { get; set; }

        // Pointer movement since the last event; set by the host.
        public Vector2 delta { get; set; }
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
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
