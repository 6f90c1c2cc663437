/*
 * Turns UI drag events on this Image into a bounded swipe vector. Drag callbacks store the pointer
 * position and pass the raw pointer delta through the Delta setter, which scales and clamps it.
 * Drag end, and any frame with no mouse-axis movement, reset Delta to zero, so readers see a value
 * only while the pointer is moving.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DortaTix
{
    [RequireComponent(typeof(Image))]
    [AddComponentMenu("DortaTix/UI Input/Swipe Input")]
    public class SwipeInput : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Raw pixel deltas are rescaled against this size, so a swipe across the same fraction of
        /// the screen gives the same value at any resolution.
        /// </summary>
        [SerializeField] private Vector2 _screenReferenceResolution = new Vector2(1920, 1080); //16:9
        [SerializeField] private float _maxSwipeDelta = 3f;

        private Vector2 _delta = new Vector2();

        public Vector2 Position { get; private set; }

        public Vector2 Delta
        {
            get => _delta;

            set
            {
                // Scales to the reference resolution, clamps to ±10×max, then divides by 10, so
                // each axis ends in [-max, max]. Example: 50 px on a 960-wide screen at 1920
                // reference becomes 100, which clamps to 30 and gives 3.
                _delta = new Vector2(
                    Mathf.Clamp(value.x * _screenReferenceResolution.x / Screen.width, -10 * _maxSwipeDelta, 10 * _maxSwipeDelta) * .1f,
                    Mathf.Clamp(value.y * _screenReferenceResolution.y / Screen.height, -10 * _maxSwipeDelta, 10 * _maxSwipeDelta) * .1f
                );
            }
        }

        private void Update()
        {
            // Clears Delta on frames where the "Mouse X" and "Mouse Y" axes report no movement, so
            // a held but still pointer stops producing swipe input between drag events.
            if (Input.GetAxis("Mouse X") == 0 && Input.GetAxis("Mouse Y") == 0)
            {
                Delta = new Vector2();
            }
        }

        public void OnBeginDrag(BaseEventData baseEventData)
        {
            // The base-typed overloads cast and forward to the pointer overloads, so both entry
            // points share one path.
            OnBeginDrag(baseEventData as PointerEventData);
        }

        public void OnDrag(BaseEventData baseEventData)
        {
            OnDrag(baseEventData as PointerEventData);
        }

        public void OnEndDrag(BaseEventData baseEventData)
        {
            OnEndDrag(baseEventData as PointerEventData);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            UpdateSwipeInput(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            UpdateSwipeInput(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            UpdateSwipeInputDragEnd();
        }

        public void UpdateSwipeInput(PointerEventData pointerEventData)
        {
            Position = pointerEventData.position;
            // Assigning through the property applies the scaling and clamp, while Position stays
            // in unscaled screen pixels.
            Delta = pointerEventData.delta;
        }

        public void UpdateSwipeInputDragEnd()
        {
            Delta = Vector2.zero;
        }
    }
}
