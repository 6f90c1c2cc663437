/*
 * Clicking pauses the game and posts the pause sound. While the button is enabled the back action
 * also runs Click, and disabling the button removes that registration.
 */
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/Pause Button")]
    public class PauseButton : MonoBehaviour
    {
        private void OnEnable()
        {
            BackButtonManager.Instance.RegisterBackAction(Click);
        }

        private void OnDisable()
        {
            BackButtonManager.Instance.UnRegisterBackAction(Click);
        }

        public void Click()
        {
            HUDGeneralFunctions.Instance.PauseGame();
            AkSoundEngine.PostEvent("GamePause", gameObject);
        }
    }
}
