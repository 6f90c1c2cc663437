/*
 * Shows a cost string on its label and, when Click is called, hands the premium-mode purchase to
 * the StorePanel singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using DortaTix;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Store/Premium Mode Purchase Button")]
    [RequireComponent(typeof(Button))]
    public class StorePremiumModePurchaseButton : MonoBehaviour
    {
        [SerializeField] private Text _costText;

        public void SetCost(string cost)
        {
            _costText.text = cost;
        }

        public void Click()
        {
            Singleton<StorePanel>.Instance.PremiumModeButtonClick();
        }
    }
}
