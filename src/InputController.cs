using CoverShooter;
using DortaTix;
using UnityEngine;
using Zenject;

namespace CommandoX
{
    /// <summary>
    /// The one place the on-screen controls write to. It keeps their latest input, moves the
    /// player and turns the camera with it while input is enabled.
    /// </summary>
    [AddComponentMenu("CommandoX/Input/Input Controller")]
    public class InputController : Singleton<InputController>
    {
        [Inject] private CharacterMotor _characterMotor;
        [Inject] private MobileController _mobileController;
        [Inject] private CameraManager _cameraManager;

        private bool _inputEnabled = true;
        private bool _crouching;
        private bool _sprinting;

        public Vector2 MovementInput { get; private set; }
        public Vector2 AimInput { get; private set; }
        public float LookHorizontal { get; private set; }
        public Vector2 SwipeDelta { get; private set; }

        public void ProvideMovementInput(Vector2 input)
        {
            if (_inputEnabled)
            {
                MovementInput = input;
                _mobileController.HasMovement = input.sqrMagnitude > 0;
            }
        }

        public void ProvideAimInput(Vector2 input, bool fire)
        {
            if (_inputEnabled)
            {
                AimInput = input;
                _characterMotor.IsAiming = input.sqrMagnitude > 0;
                _characterMotor.IsFiring = fire;
            }
        }

        public void ProvideLookInputHorizontal(float input)
        {
            if (_inputEnabled)
            {
                LookHorizontal = input;
            }
        }

        public void ProvideSwipeInput(Vector2 position, Vector2 delta)
        {
            if (_inputEnabled)
            {
                SwipeDelta = delta;
                _cameraManager.mouseDelta = delta;
            }
        }

        public bool Crouch()
        {
            _crouching = !_crouching;
            return _crouching;
        }

        public bool Sprint()
        {
            _sprinting = !_sprinting;
            return _sprinting;
        }

        /// <summary>
        /// Switches between the two saved camera types; type 0 is camera id 0 and type 1 camera id
        /// 2, as in CameraToggleGroup.
        /// </summary>
        public void CamChange()
        {
            PlayerData playerData = Singleton<SavegameManager>.Instance.userData.playerData;
            playerData.activeCameraType = playerData.activeCameraType == 0 ? 1 : 0;
            _cameraManager.SetCharacterCamera(playerData.activeCameraType == 0 ? 0 : 2);
        }

        public void EnableInput()
        {
            _inputEnabled = true;
        }

        /// <summary>
        /// Stops the player and the camera, and ignores input until EnableInput.
        /// </summary>
        public void DisableInput()
        {
            ResetInput();
            _inputEnabled = false;
        }

        /// <summary>
        /// Zeroes the kept input and stops the player and the camera.
        /// </summary>
        public void ResetInput()
        {
            MovementInput = new Vector2();
            AimInput = new Vector2();
            LookHorizontal = 0;
            SwipeDelta = new Vector2();

            _mobileController.HasMovement = false;
            _characterMotor.IsAiming = false;
            _characterMotor.IsFiring = false;
            _cameraManager.mouseDelta = new Vector2();
        }
    }
}
