/*
 * Keeps two UI toggles, the saved camera type and the active character camera in step. On start it
 * waits one frame and then sets the toggles from the saved type. The toggle change handler writes
 * the new type back to the save data, asks the camera manager to switch, and shows the instant
 * button only for the first camera.
 */
using System.Collections;
using DortaTix;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/Camera Toggle Group")]
    public class CameraToggleGroup : MonoBehaviour
    {
        [SerializeField]
        private Toggle[] _toggles;
        [SerializeField]
        private GameObject _cam1InstantButton;

        [Inject]
        public CameraManager cameraManager;

        private IEnumerator Start()
        {
            // Waits one frame before reading the save data, so the toggles are set after the first
            // frame's Start calls.
            yield return null;

            // A saved value other than 0 or 1 leaves both toggles as they are.
            switch(Singleton<SavegameManager>.Instance.userData.playerData.activeCameraType)
            {
                case 0:
                    ClickCameraButton1();
                    break;
                case 1:
                    ClickCameraButton2();
                    break;
            }
        }

        public void ClickCameraButton1()
        {
            _toggles[0].isOn = true;
            _toggles[1].isOn = false;
        }

        public void ClickCameraButton2()
        {
            _toggles[0].isOn = false;
            _toggles[1].isOn = true;
        }

        public void OnToggleChange()
        {
            if (_toggles[0].isOn)
            {
                Singleton<SavegameManager>.Instance.userData.playerData.activeCameraType = 0;
                SetActiveCamera(0);
                _cam1InstantButton.SetActive(true);
            }
            else if (_toggles[1].isOn)
            {
                Singleton<SavegameManager>.Instance.userData.playerData.activeCameraType = 1;
                // Saved type 1 selects character camera id 2, not 1.
                SetActiveCamera(2);
                _cam1InstantButton.SetActive(false);
            }
        }

        public void SetActiveCamera(int camId)
        {
            cameraManager.SetCharacterCamera(camId);
        }
    }
}
