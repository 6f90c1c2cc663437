/*
 * Turns the 3D weapon display with horizontal swipes and fades the weapon details out while
 * swiping. Pointer events passed to UpdateSwipeInput supply the delta. Update spins the container
 * by it and clears it when the mouse stops moving. On request, Update eases the container back to
 * 180 degrees, with swipe rotation paused during that reset.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CommandoX {

    [AddComponentMenu("CommandoX/GUI/Gears/Gun Rotation")]
    public class WeaponRotation : MonoBehaviour {

        [SerializeField] private Transform _weaponsContainer;
        [SerializeField] private CanvasGroup _weaponDetailsCanvasGroup;

        /// <summary>
        /// Pointer movement in pixels from the last drag event; it is kept between events and
        /// cleared when the mouse axes read zero.
        /// </summary>
        private Vector2 _swipeDelta;
        public Vector2 SwipeDelta { get { return _swipeDelta; } }

        private bool _resetAngle = false;

        private float _targetCanvasGroupAlpha = 1;

        // Update is called once per frame
        private void Update() {
            if (Input.GetAxis("Mouse X") == 0 && Input.GetAxis("Mouse Y") == 0) {
                _swipeDelta = Vector2.zero;
            } else {
                if (Input.GetMouseButtonUp(0)) {
                    // A release while the mouse is still moving brings the details back.
                    _targetCanvasGroupAlpha = 1;
                }
            }

            if (_resetAngle) {
                // Each frame eases toward 180 degrees by deltaTime times 3 of the gap and stops
                // within 1 degree. DeltaAngle handles the wrap at 360 degrees.
                if (Mathf.Abs(Mathf.DeltaAngle(_weaponsContainer.localEulerAngles.y, 180f)) > 1f) {
                    _weaponsContainer.localEulerAngles = new Vector3(0, Mathf.LerpAngle(_weaponsContainer.localEulerAngles.y, 180f, Time.deltaTime * 3f), 0);
                } else {
                    _resetAngle = false;
                }
            }

            if (Mathf.Abs(_weaponDetailsCanvasGroup.alpha - _targetCanvasGroupAlpha) > 0.01f) {
                // Alpha changes at 3 per second, so a full fade takes about a third of a second.
                _weaponDetailsCanvasGroup.alpha = Mathf.MoveTowards(_weaponDetailsCanvasGroup.alpha, _targetCanvasGroupAlpha, Time.deltaTime * 3f);
            }

            // The turn per frame is -deltaTime × delta.x × 20 degrees, e.g. about 3.3 degrees for
            // 10 pixels at 60 fps.
            if (!_resetAngle)
                _weaponsContainer.Rotate(Vector3.up, -Time.deltaTime * _swipeDelta.x * 20f);
        }

        public void UpdateSwipeInput(BaseEventData swipeEventData) {
            // Any new swipe hides the details and cancels a running reset.
            _targetCanvasGroupAlpha = 0f;
            _resetAngle = false;

            PointerEventData pointerEventData = swipeEventData as PointerEventData;
            _swipeDelta = new Vector2(pointerEventData.delta.x, pointerEventData.delta.y);
        }

        public void UpdateSwipeInputDragEnd() {
            _swipeDelta = Vector2.zero;

            _targetCanvasGroupAlpha = 1f;
        }

        public void ResetAngle() {
            _resetAngle = true;
        }
    }
}
