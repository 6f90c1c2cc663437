/*
 * Lets a UI button switch character cameras by passing an integer id to the injected
 * CameraManager's SetCharacterCamera.
 */
using UnityEngine;
using Zenject;


namespace CommandoX
{
    [AddComponentMenu ("CommandoX/CameraTestButton")]
    public class CameraTestButton : MonoBehaviour
    {
        [Inject]
        public CameraManager cameraManager;

        public void Click(int camId)
        {
            cameraManager.SetCharacterCamera(camId);
        }
    }
}
