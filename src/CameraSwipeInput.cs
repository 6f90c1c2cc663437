/*
 * Each frame, passes the sibling SwipeInput's position and its negated delta to the injected
 * InputController, so the reported movement runs opposite to the drag.
 */
using UnityEngine;
using DortaTix;
using Zenject;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Input/Camera Swipe Input")]
    public class CameraSwipeInput : MonoBehaviour
    {
        [Inject] private InputController _inputController;

        private SwipeInput _swipeInput;

        private void Awake()
        {
            _swipeInput = GetComponent<SwipeInput>();
        }

        private void Update()
        {
            _inputController.ProvideSwipeInput(_swipeInput.Position, -_swipeInput.Delta);
        }
    }
}
