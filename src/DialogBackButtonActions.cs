/*
 * Lets a Dialog close on the back button: registering hands OnBackButtonClick to the
 * BackButtonManager instance, unregistering removes that same method, and a back press closes the
 * sibling Dialog.
 */
using DortaTix;
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Dialog Back Button Actions")]
    [RequireComponent(typeof(Dialog))]
    public class DialogBackButtonActions : MonoBehaviour
    {
        public void RegisterBackButtonAction()
        {
            Singleton<BackButtonManager>.Instance.RegisterBackAction(OnBackButtonClick);
        }

        public void UnRegisterBackButtonAction()
        {
            Singleton<BackButtonManager>.Instance.UnRegisterBackAction(OnBackButtonClick);
        }

        private void OnBackButtonClick()
        {
            GetComponent<Dialog>().CloseDialog();
        }
    }
}
