/*
 * Sends a UI click to the injected input controller's camera change, and does nothing while no
 * controller is assigned.
 */
using Zenject;
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/Camera Button")]
    public class CameraButton : MonoBehaviour
    {
        [SerializeField, Inject] private InputController _inputController;

        public void Click()
        {
            if (_inputController)
            {
                _inputController.CamChange();
            }
        }
    }
}
