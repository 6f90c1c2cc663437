/*
 * Makes the back button quit the application while this component exists: Start registers
 * QuitApplication with BackButtonManager and OnDestroy removes the same method.
 */
using UnityEngine;
using DortaTix;

namespace CommandoX {
    [AddComponentMenu("CommandoX/GUI/Home/App Quit")]
    public class AppQuit : MonoBehaviour {

        void Start() {
            BackButtonManager.Instance.RegisterBackAction(QuitApplication);
        }

        void OnDestroy() {
            BackButtonManager.Instance.UnRegisterBackAction(QuitApplication);
        }

        public void QuitApplication() {
            Application.Quit();
        }
    }

}
