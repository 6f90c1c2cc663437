using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DortaTix
{
    /// <summary>
    /// Requires an Image so the object can receive raycasts and thus drag events.
    /// </summary>
    [RequireComponent(typeof(Image))]
    [AddComponentMenu("DortaTix/UI Input/Joystick")]
    public class Joystick : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// The drag distance, in pixels, that gives a Value of length 1.
        /// </summary>
        [SerializeField] private float _radius = 100f;

        private Vector2 _dragStartPosition;

        /// <summary>
        /// The offset from where the drag began over the radius, at most length 1; zero while no
        /// drag goes on.
        /// </summary>
        public Vector2 Value { get; private set; }

        public void OnBeginDrag(PointerEventData eventData)
        {
            _dragStartPosition = eventData.position;
            Value = new Vector2();
        }

        public void OnDrag(PointerEventData eventData)
        {
            Value = Vector2.ClampMagnitude((eventData.position - _dragStartPosition) / _radius, 1f);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            Value = new Vector2();
        }
    }
}
