/*
 * Each frame, forwards the full two-axis value of the required Joystick to the injected
 * InputController as movement input.
 */
using UnityEngine;
using DortaTix;
using Zenject;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Input/Movement Input")]
    [RequireComponent(typeof(Joystick))]
    public class MovementInput : MonoBehaviour
    {
        [SerializeField] [Inject] private InputController _inputController;

        private Joystick _joystick;

        private void Awake()
        {
            _joystick = GetComponent<Joystick>();
        }

        private void Update()
        {
            _inputController.ProvideMovementInput(_joystick.Value);
        }
    }
}
