/*
 * Reports a store purchase result. On success, ShowPurchaseDialog checks the product id against
 * the premium-mode id, then the salary-bonus ids, then the combo ids. It activates the one
 * matching panel, has its nested display class fill it from saved store data, sets the title and
 * opens the dialog. A failure shows a popup through DialogCanvas instead. Each nested serializable
 * class groups one panel's inspector references with the code that fills them.
 */
using UnityEngine;
using UnityEngine.UI;
using DortaTix;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Store/Store Purchase Dialog")]
    public class StorePurchaseDialog : MonoBehaviour
    {
        [SerializeField] private Dialog _dialog;
        [SerializeField] private Text _titleText;

        [SerializeField] private PremiumMode _premiumModePanel;
        [SerializeField] private Salary _salaryPanel;
        [SerializeField] private Combo _comboPanel;

        public void ShowPurchaseDialog(bool success, string productId)
        {
            // A successful purchase whose id matches none of the lists falls through every check
            // and shows nothing.
            if (success)
            {
                // Ordinal comparison matches ids character for character, case-sensitive and
                // without culture rules.
                if (string.Equals(productId, IAPManager.premiumModeProductId, System.StringComparison.Ordinal))
                {
                    // Only one of the three panels may be active, so each branch sets all three.
                    _premiumModePanel.panel.SetActive(true);
                    _salaryPanel.panel.SetActive(false);
                    _comboPanel.panel.SetActive(false);

                    _premiumModePanel.SetDisplay();

                    _titleText.text = "Premium Mode Purchased";
                    _dialog.OpenDialog();
                    return;
                }

                // The loop bound comes from the saved salaryBonus data, while the id comes from
                // IAPManager's array. Index i therefore links a product id to the data entry at
                // the same index, and the IAPManager array must be at least as long.
                for (int i = 0; i < Singleton<SavegameManager>.Instance.userData.storePanelData.salaryBonus.Length; i += 1)
                {
                    if (string.Equals(productId, IAPManager.salaryBonusProductId[i], System.StringComparison.Ordinal))
                    {
                        _premiumModePanel.panel.SetActive(false);
                        _salaryPanel.panel.SetActive(true);
                        _comboPanel.panel.SetActive(false);

                        _salaryPanel.SetDisplay(i);

                        _titleText.text = "Salary Bonus Purchased";
                        _dialog.OpenDialog();
                        return;
                    }
                }

                // Same index pairing as above, between combosProductId and the saved combos.
                for (int i = 0; i < Singleton<SavegameManager>.Instance.userData.storePanelData.combos.Length; i += 1)
                {
                    if (string.Equals(productId, IAPManager.combosProductId[i], System.StringComparison.Ordinal))
                    {
                        _premiumModePanel.panel.SetActive(false);
                        _salaryPanel.panel.SetActive(false);
                        _comboPanel.panel.SetActive(true);

                        _comboPanel.SetDisplay(i);

                        _titleText.text = "Combo Purchased";
                        _dialog.OpenDialog();
                        return;
                    }
                }
            }
            else
            {
                Singleton<DialogCanvas>.Instance.ShowPopupTextDialog("Purchase Failed", string.Empty, null);
            }
        }

        /// <summary>
        /// Serializable so its panel reference can be assigned in the inspector as part of this
        /// component.
        /// </summary>
        [System.Serializable]
        public class PremiumMode
        {
            public GameObject panel;

            public void SetDisplay()
            {
                
            }
        }

        /// <summary>
        /// Panel for salary bonus purchases; SetDisplay copies the sprite and amount of the bonus
        /// at the given index.
        /// </summary>
        [System.Serializable]
        public class Salary
        {
            public GameObject panel;
            public Image cashImage;
            public Text cashText;

            public void SetDisplay(int bonusId)
            {
                cashImage.sprite = Singleton<SavegameManager>.Instance.userData.storePanelData.salaryBonus[bonusId].sprite;
                // "0,0" adds group separators and at least two digits: 12500 shows as 12,500 and 7
                // as 07.
                cashText.text = Singleton<SavegameManager>.Instance.userData.storePanelData.salaryBonus[bonusId].bonus.ToString("0,0");
            }
        }

        /// <summary>
        /// Panel for combo purchases; comboButtons holds one layout per combo type and needs at
        /// least three entries.
        /// </summary>
        [System.Serializable]
        public class Combo
        {
            public GameObject panel;
            public ComboButton[] comboButtons;

            public void SetDisplay(int comboId)
            {
                // The combo type picks the layout: index 0 for skin and cash, 1 for skin, weapon
                // and cash, 2 for two weapons and cash. A type not listed here leaves the buttons
                // unchanged.
                switch (Singleton<SavegameManager>.Instance.userData.storePanelData.combos[comboId].type)
                {
                    case StorePanelData.Combo.Type.SkinAndCash:
                        comboButtons[0].panel.SetActive(true);
                        comboButtons[1].panel.SetActive(false);
                        comboButtons[2].panel.SetActive(false);

                        // Combo entries store a name plus a skinId or weaponId; the sprite is
                        // looked up in the saved skin or weapon catalog by that id.
                        comboButtons[0].SetLeftPanelNameText(Singleton<SavegameManager>.Instance.userData.storePanelData.combos[comboId].skins[0].name);
                        comboButtons[0].SetLeftPanelImage1Sprite(Singleton<SavegameManager>.Instance.userData.skinsData.skins[Singleton<SavegameManager>.Instance.userData.storePanelData.combos[comboId].skins[0].skinId].sprite);
                        // "#,#" groups digits without padding, so 25000 shows as 25,000, while 0
                        // gives an empty string.
                        comboButtons[0].SetRightPanelNameText(Singleton<SavegameManager>.Instance.userData.storePanelData.combos[comboId].cashAmount.ToString("#,#"));
                        comboButtons[0].SetRightPanelImageSprite(Singleton<SavegameManager>.Instance.userData.storePanelData.combos[comboId].cashSprite);
                        break;

                    case StorePanelData.Combo.Type.SkinWeaponAndCash:
                        comboButtons[0].panel.SetActive(false);
                        comboButtons[1].panel.SetActive(true);
                        comboButtons[2].panel.SetActive(false);

                        // Both names share one label, weapon first, joined by a spaced ampersand.
                        comboButtons[1].SetLeftPanelNameText(Singleton<SavegameManager>.Instance.userData.storePanelData.combos[comboId].weapons[0].name + "    &    " + Singleton<SavegameManager>.Instance.userData.storePanelData.combos[comboId].skins[0].name);
                        comboButtons[1].SetLeftPanelImage1Sprite(Singleton<SavegameManager>.Instance.userData.skinsData.skins[Singleton<SavegameManager>.Instance.userData.storePanelData.combos[comboId].skins[0].skinId].sprite);
                        comboButtons[1].SetLeftPanelImage2Sprite(Singleton<SavegameManager>.Instance.userData.weaponData.weapons[Singleton<SavegameManager>.Instance.userData.storePanelData.combos[comboId].weapons[0].weaponId].sprite);
                        comboButtons[1].SetRightPanelNameText(Singleton<SavegameManager>.Instance.userData.storePanelData.combos[comboId].cashAmount.ToString("#,#"));
                        comboButtons[1].SetRightPanelImageSprite(Singleton<SavegameManager>.Instance.userData.storePanelData.combos[comboId].cashSprite);
                        break;

                    case StorePanelData.Combo.Type.WeaponsAndCash:
                        comboButtons[0].panel.SetActive(false);
                        comboButtons[1].panel.SetActive(false);
                        comboButtons[2].panel.SetActive(true);

                        // Reads the first two weapon entries, so this combo type needs at least
                        // two.
                        comboButtons[2].SetLeftPanelNameText(Singleton<SavegameManager>.Instance.userData.storePanelData.combos[comboId].weapons[0].name + "    &    " + Singleton<SavegameManager>.Instance.userData.storePanelData.combos[comboId].weapons[1].name);
                        comboButtons[2].SetLeftPanelImage1Sprite(Singleton<SavegameManager>.Instance.userData.weaponData.weapons[Singleton<SavegameManager>.Instance.userData.storePanelData.combos[comboId].weapons[0].weaponId].sprite);
                        comboButtons[2].SetLeftPanelImage2Sprite(Singleton<SavegameManager>.Instance.userData.weaponData.weapons[Singleton<SavegameManager>.Instance.userData.storePanelData.combos[comboId].weapons[1].weaponId].sprite);
                        comboButtons[2].SetRightPanelNameText(Singleton<SavegameManager>.Instance.userData.storePanelData.combos[comboId].cashAmount.ToString("#,#"));
                        comboButtons[2].SetRightPanelImageSprite(Singleton<SavegameManager>.Instance.userData.storePanelData.combos[comboId].cashSprite);
                        break;
                }
            }

            /// <summary>
            /// Groups one layout's inspector references; the setters let Combo fill the private
            /// fields without exposing them.
            /// </summary>
            [System.Serializable]
            public class ComboButton
            {
                public GameObject panel;
                [SerializeField] private Text _leftPanelNameText;
                [SerializeField] private Image _leftPanelImage1;
                [SerializeField] private Image _leftPanelImage2;
                [SerializeField] private Text _rightPanelNameText;
                [SerializeField] private Image _rightPanelImage;

                public void SetLeftPanelNameText(string text)
                {
                    _leftPanelNameText.text = text;
                }

                public void SetLeftPanelImage1Sprite(Sprite sprite)
                {
                    _leftPanelImage1.sprite = sprite;
                }

                public void SetLeftPanelImage2Sprite(Sprite sprite)
                {
                    _leftPanelImage2.sprite = sprite;
                }

                public void SetRightPanelNameText(string text)
                {
                    _rightPanelNameText.text = text;
                }

                public void SetRightPanelImageSprite(Sprite sprite)
                {
                    _rightPanelImage.sprite = sprite;
                }
            }
        }
    }
}
