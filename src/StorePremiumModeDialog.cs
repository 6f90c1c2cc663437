/*
 * Puts the already localized price text on the purchase button, then opens the dialog, so the
 * price is in place before the dialog shows.
 */
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Store/Store Premium Mode Dialog")]
    public class StorePremiumModeDialog : MonoBehaviour
    {
        [SerializeField] private DortaTix.Dialog _dialog;
        [SerializeField] private StorePremiumModePurchaseButton _premiumModePurchaseButton;

        public void ShowPremiumModeDialog(string localizedPriceString)
        {
            _premiumModePurchaseButton.SetCost(localizedPriceString);

            _dialog.OpenDialog();
        }
    }
}
