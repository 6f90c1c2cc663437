/*
 * Gives scene components a MonoBehaviour front for an injected CameraController. Each public
 * method passes its arguments straight through to the controller. Update copies the negated
 * mouseDelta into the controller every frame, so whatever writes mouseDelta here steers the
 * controller with the sign flipped. SetCharacterCamera maps small integer ids onto character
 * camera types, so callers that can only pass an int, such as a UI button, can choose one.
 */
using System;
using UnityEngine;
using Zenject;


namespace CommandoX
{
    [AddComponentMenu("CommandoX/Camera/Camera Manager")]
    public class CameraManager : MonoBehaviour
    {
        /// <summary>
        /// Filled by Zenject injection; every member below goes through this reference.
        /// </summary>
        [Inject]
        private CameraController _cameraController;

        public Vector2 mouseDelta;

        public bool IsMovingVia
        {
            get { return _cameraController.IsMovingVia; }
        }

        private void Update()
        {
            // The sign is inverted here, so a delta of (3, -2) reaches the controller as (-3, 2).
            // The copy runs each frame even while mouseDelta is zero.
            _cameraController.mouseDelta = -mouseDelta;
        }

        public void SetCameraInstantly()
        {
            _cameraController.SetCameraInstantly();
        }

        public void SetUpdateCam(bool update)
        {
            _cameraController.SetUpdateCam(update);
        }

        public void SetCharacterCamera(int camId)
        {
            // Ids 0 to 3 pick Default, Follow, Follow2 and Follow3, always resetting FOV. Any
            // other id matches no case, so no call is made.
            switch (camId)
            {
                case 0:
                    SetCameraToCharacter(true, CameraController.CharacterCameraType.Default);
                    break;

                case 1:
                    SetCameraToCharacter(true, CameraController.CharacterCameraType.Follow);
                    break;

                case 2:
                    SetCameraToCharacter(true, CameraController.CharacterCameraType.Follow2);
                    break;

                case 3:
                    SetCameraToCharacter(true, CameraController.CharacterCameraType.Follow3);
                    break;
            }
        }

        public void SetCameraToCharacter(bool resetFOV, CameraController.CharacterCameraType characterCameraType = CameraController.CharacterCameraType.Default)
        {
            _cameraController.SetCameraToCharacter(resetFOV, characterCameraType);
        }

        public void SetCameraLookAt(Vector3 lookAtPos, float targetFOV = 50f, float lookAtSpeed = 1.0f)
        {
            _cameraController.SetCameraLookAt(lookAtPos, targetFOV, lookAtSpeed);
        }

        public void SetCameraToPos(Vector3 pos, Quaternion rotation)
        {
            _cameraController.SetCameraToPos(pos, rotation);
        }

        public void MoveCameraVia(CutSceneNode[] cutSceneNodes, bool endAtCharacter, Action onComplete = null)
        {
            _cameraController.MoveCameraVia(cutSceneNodes, endAtCharacter, onComplete);
        }
    }
}
