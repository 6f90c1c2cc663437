/*
 * Purchase and equip button for one weapon on the gear screen. SetPurchaseDisplay shows a price
 * for a locked weapon or an Equip label for an unlocked one. Buying takes the cost from GameData's
 * salary and unlocks the weapon in the save data. For an unlocked weapon, a click toggles a panel
 * with two slot buttons. Each slot has two images that trade places in a slide when this weapon is
 * equipped into it, and per-slot state tracks which image is visible.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CommandoX {

    [AddComponentMenu("CommandoX/GUI/Gears/Weapon Purchase Button")]
    [RequireComponent(typeof(Button))]
    public class WeaponPurchaseButton : MonoBehaviour {

        [SerializeField] private Image _buttonImage;
        [SerializeField] private Image _buyCashImage;
        [SerializeField] private Text _buyCostText;

        [SerializeField] private GameObject _slotsPanel;

        [SerializeField] private Image _slot01WeaponImage1;
        [SerializeField] private Image _slot01WeaponImage2;

        [SerializeField] private Image _slot02WeaponImage1;
        [SerializeField] private Image _slot02WeaponImage2;

        private int _weaponId = 0;
        private bool _locked = false;

        private float _purchaseCost = 0f;

        /// <summary>
        /// 0 means the slot's first image is the visible one and 1 means its second;
        /// SetSlotWeaponSprites flips it.
        /// </summary>
        private int _slot01ActiveWeaponImage = 0;
        private int _slot02ActiveWeaponImage = 0;

        /// <summary>
        /// Handles to each slot's running slide, so a new click can stop only that slot's
        /// animation.
        /// </summary>
        private Coroutine _slot01Slide;
        private Coroutine _slot02Slide;

        /// <summary>
        /// The slots panel is hidden every time the display is rebuilt, and at the end the visible
        /// slot images are refreshed without animation.
        /// </summary>
        public void SetPurchaseDisplay(int weaponId, bool locked, float purchaseCost) {
            _weaponId = weaponId;
            _slotsPanel.SetActive(false);

            _locked = locked;

            if (locked) {
                _purchaseCost = purchaseCost;

                _buttonImage.color = SavegameManager.Instance.userData.weaponData.purchaseButtonColor;
                _buyCashImage.gameObject.SetActive(true);

                _buyCostText.alignment = SavegameManager.Instance.userData.weaponData.purchaseTextAlignment;
                _buyCostText.color = SavegameManager.Instance.userData.weaponData.purchaseCostTextColor;

                if (purchaseCost > 0) {
                    // The price is floored for display, e.g. 1499.9 shows "1499", while the
                    // purchase check uses the full value.
                    _buyCostText.text = "" + Mathf.FloorToInt(purchaseCost);
                    GetComponent<Button>().interactable = true;
                } else {
                    // A cost of zero or less marks the weapon as not for sale and disables the
                    // button.
                    _buyCostText.text = "N/A";
                    GetComponent<Button>().interactable = false;
                }
            } else {
                _buttonImage.color = SavegameManager.Instance.userData.weaponData.equipButtonColor;
                _buyCashImage.gameObject.SetActive(false);

                _buyCostText.alignment = SavegameManager.Instance.userData.weaponData.equipTextAlignment;
                _buyCostText.color = SavegameManager.Instance.userData.weaponData.equipTextColor;

                _buyCostText.text = "Equip";
                GetComponent<Button>().interactable = true;
            }

            SetSlotsWeaponSpritesDirect();
        }

        public void PurchaseButtonClick() {
            if (_locked) {
                // E.g. a salary of 2000 and a cost of 1500 leave 500; a salary exactly equal to
                // the cost is enough.
                if (GameData.Instance.Salary >= _purchaseCost) {
                    GameData.Instance.Salary -= _purchaseCost;

                    _locked = false;
                    // The unlock is written into the saved weapons entry before the display
                    // switches to Equip.
                    SavegameManager.Instance.userData.weaponData.weapons[_weaponId].locked = _locked;

                    // Redraws the button as unlocked, which also hides the slots panel.
                    SetPurchaseDisplay(_weaponId, _locked, _purchaseCost);

                    // AkSoundEngine.PostEvent plays the named Wwise event on this object.
                    AkSoundEngine.PostEvent("Play_CashRegister", gameObject);
                } else {
                    DialogCanvas.Instance.ShowPopupTextDialog(SavegameManager.Instance.userData.weaponData.weapons[_weaponId].name, "You don't have enough cash to purchase this weapon", null);
                }
            } else {
                // For an unlocked weapon, a click toggles the slot picker instead of buying.
                _slotsPanel.SetActive(!_slotsPanel.activeSelf);
            }
        }

        public void Slot01ButtonClick() {
            // Equipping the same weapon again would slide an identical sprite in, so the click is
            // ignored.
            if (WeaponSlots.slot1EquipedWeaponId == _weaponId) {
                return;
            }

            // The static slot id changes at once; the slide below only displays the change.
            WeaponSlots.slot1EquipedWeaponId = _weaponId;

            // Stops this slot's slide still running from an earlier click so two coroutines never
            // move the same images; the other slot's slide goes on.
            if (_slot01Slide != null) {
                StopCoroutine(_slot01Slide);
            }
            _slot01Slide = StartCoroutine(SetSlotWeaponSprites(1));
        }

        public void Slot02ButtonClick() {
            if (WeaponSlots.slot2EquipedWeaponId == _weaponId) {
                return;
            }

            WeaponSlots.slot2EquipedWeaponId = _weaponId;

            if (_slot02Slide != null) {
                StopCoroutine(_slot02Slide);
            }
            _slot02Slide = StartCoroutine(SetSlotWeaponSprites(2));
        }

        /// <summary>
        /// Puts each slot's equipped sprite on whichever image is currently visible, with no
        /// movement.
        /// </summary>
        private void SetSlotsWeaponSpritesDirect() {
            if (_slot01ActiveWeaponImage == 0) {
                _slot01WeaponImage1.sprite = SavegameManager.Instance.userData.weaponData.weapons[WeaponSlots.slot1EquipedWeaponId].sprite;
            } else {
                _slot01WeaponImage2.sprite = SavegameManager.Instance.userData.weaponData.weapons[WeaponSlots.slot1EquipedWeaponId].sprite;
            }

            if (_slot02ActiveWeaponImage == 0) {
                _slot02WeaponImage1.sprite = SavegameManager.Instance.userData.weaponData.weapons[WeaponSlots.slot2EquipedWeaponId].sprite;
            } else {
                _slot02WeaponImage2.sprite = SavegameManager.Instance.userData.weaponData.weapons[WeaponSlots.slot2EquipedWeaponId].sprite;
            }
        }

        private System.Collections.IEnumerator SetSlotWeaponSprites(int slotId) {
            Image firstImage;
            Image secondImage;

            if (slotId == 1) {
                // The roles swap and the flag flips before any animation, so a slide stopped
                // halfway leaves the flag already naming the incoming image.
                if (_slot01ActiveWeaponImage == 0) {
                    firstImage = _slot01WeaponImage1;
                    secondImage = _slot01WeaponImage2;
                    _slot01ActiveWeaponImage = 1;
                } else {
                    firstImage = _slot01WeaponImage2;
                    secondImage = _slot01WeaponImage1;
                    _slot01ActiveWeaponImage = 0;
                }
            } else {
                if (_slot02ActiveWeaponImage == 0) {
                    firstImage = _slot02WeaponImage1;
                    secondImage = _slot02WeaponImage2;
                    _slot02ActiveWeaponImage = 1;
                } else {
                    firstImage = _slot02WeaponImage2;
                    secondImage = _slot02WeaponImage1;
                    _slot02ActiveWeaponImage = 0;
                }
            }

            // The incoming image starts 300 units to the right and carries the newly equipped
            // weapon's sprite.
            secondImage.transform.localPosition = new Vector3(300, secondImage.transform.localPosition.y, 0);
            if (slotId == 1) {
                secondImage.sprite = SavegameManager.Instance.userData.weaponData.weapons[WeaponSlots.slot1EquipedWeaponId].sprite;
            } else {
                secondImage.sprite = SavegameManager.Instance.userData.weaponData.weapons[WeaponSlots.slot2EquipedWeaponId].sprite;
            }


            float timer = 0;
            bool continueLoop = true;
            while (continueLoop) {

                // The outgoing image moves from 0 to -300 and the incoming one from 300 to 0 as
                // the timer runs from 0 to 1.
                firstImage.transform.localPosition = new Vector3(Mathf.Lerp(0, -300f, timer), firstImage.transform.localPosition.y, 0);
                secondImage.transform.localPosition = new Vector3(Mathf.Lerp(300, 0f, timer), secondImage.transform.localPosition.y, 0);

                if (timer < 1) {
                    // Unscaled time times 5 makes the slide last about 0.2 seconds, even while the
                    // game is paused. The loop draws once more at timer 1, so both images end
                    // exactly in place.
                    timer += Time.unscaledDeltaTime * 5f;
                    timer = Mathf.Clamp01(timer);
                    continueLoop = true;
                } else {
                    continueLoop = false;
                }

                yield return null;
            }

            // After 1.5 real seconds, the slot picker closes itself.
            yield return new WaitForSecondsRealtime(1.5f);
            _slotsPanel.SetActive(false);
        }
    }
}
