/*
 * A door that slides between two local positions. Open and Close each cancel any running move and
 * start a coroutine that moves toward the target for two seconds. The speed is the full travel
 * distance per second. IsOpen is true once the door is within half the travel of the open
 * position.
 */
using System.Collections;
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/General/Door/Sliding Door")]
    public class SlidingDoor : Door
    {
        /// <summary>
        /// ContextMenuItem lets the editor fill this field from the current local position through
        /// the methods below.
        /// </summary>
        [SerializeField, ContextMenuItem("Get from transform", "GetClosedPosition")]
        private Vector3 _closePosition;
        [SerializeField, ContextMenuItem("Get from transform", "GetOpenPosition")]
        private Vector3 _openPosition;

        private Coroutine _doorTransformCoroutine;

        /// <summary>
        /// The distance between the two positions, set in Start.
        /// </summary>
        private float _moveValue;

        /// <summary>
        /// With positions 4 units apart, IsOpen becomes true once the door is less than 2 units
        /// from the open position.
        /// </summary>
        public override bool IsOpen { get { return (transform.localPosition - _openPosition).magnitude < _moveValue * 0.5f; } }

        private void Start()
        {
            _moveValue = (_closePosition - _openPosition).magnitude;
        }

        public override void Open()
        {
            if (_doorTransformCoroutine != null)
            {
                StopCoroutine(_doorTransformCoroutine);
            }
            _doorTransformCoroutine = StartCoroutine(DoorTransformCoroutine(_openPosition));
        }

        public override void Close()
        {
            if (_doorTransformCoroutine != null)
            {
                StopCoroutine(_doorTransformCoroutine);
            }
            _doorTransformCoroutine = StartCoroutine(DoorTransformCoroutine(_closePosition));
        }

        IEnumerator DoorTransformCoroutine(Vector3 targetPos)
        {
            float t = 0;
            // A full travel takes one second at this speed, so two seconds reaches the target from
            // anywhere. MoveTowards stops at the target without overshooting.
            while (t < 2.0f)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPos, _moveValue * Time.deltaTime);
                t += Time.deltaTime;
                yield return null;
            }
            // Clearing the handle lets the next Open or Close skip StopCoroutine.
            _doorTransformCoroutine = null;
        }

        void GetClosedPosition()
        {
            _closePosition = transform.localPosition;
        }

        void GetOpenPosition()
        {
            _openPosition = transform.localPosition;
        }
    }
}
