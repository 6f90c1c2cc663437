/*
 * Reads the required Joystick each frame and hands its value, with a fire flag, to the injected
 * InputController. The flag is set from outside through SetFire and is cleared whenever the
 * component is enabled or disabled, so it never carries over.
 */
using UnityEngine;
using DortaTix;
using Zenject;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Input/Aim Input")]
    [RequireComponent(typeof(Joystick))]
    public class AimInput : MonoBehaviour
    {
        [SerializeField] [Inject] private InputController _inputController;

        private Joystick _joystick;
        private bool _fire;

        private void Awake()
        {
            _joystick = GetComponent<Joystick>();
        }

        private void OnEnable()
        {
            _fire = false;
        }

        private void OnDisable()
        {
            _fire = false;
        }

        private void Update()
        {
            _inputController.ProvideAimInput(_joystick.Value, _fire);
        }

        public void SetFire(bool value)
        {
            _fire = value;
        }
    }
}
