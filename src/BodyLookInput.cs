/*
 * Each frame, forwards only the horizontal axis of the required Joystick to the injected
 * InputController as look input; the vertical axis is never read.
 */
using UnityEngine;
using DortaTix;
using Zenject;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Input/BodyLook Input")]
    [RequireComponent(typeof(Joystick))]
    public class BodyLookInput : MonoBehaviour
    {
        [SerializeField] [Inject] private InputController _inputController;

        private Joystick _joystick;

        private void Awake()
        {
            _joystick = GetComponent<Joystick>();
        }

        private void Update()
        {
            _inputController.ProvideLookInputHorizontal(_joystick.Value.x);
        }
    }
}
