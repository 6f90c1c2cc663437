/*
 * One day's tile in the daily reward panel. The panel fills it with a cash amount or a weapon from
 * the save data and sets one of four visual states. A click sends the tile's day number back to
 * the panel. Each state sets the button's interactability and three overlay objects.
 */
using UnityEngine;
using UnityEngine.UI;
using DortaTix;

namespace CommandoX {
    [AddComponentMenu("CommandoX/GUI/Home/Daily Reward Button")]
    public class DailyRewardButton : MonoBehaviour {

        /// <summary>
        /// DailyRewardPanel.SetupDisplay picks the state from the active day: earlier days get
        /// Disabled, today gets Highlighted (HighlightDisabled once collected) and later days get
        /// Normal.
        /// </summary>
        public enum ButtonState {
            Normal = 0,
            Highlighted = 1,
            Disabled = 2,
            HighlightDisabled = 3
        }

        public Button _button;
        public GameObject _highlightObject;
        public GameObject _disabledObject;
        public GameObject _highlightDiabledObject;

        [SerializeField] private Text _cashText;

        [SerializeField] private Image _weaponImage;
        [SerializeField] private Text _weaponNameText;
        [SerializeField] private Text _weaponTypeText;

        /// <summary>
        /// Every case sets all four members, so any state can follow any other without leftovers.
        /// Only Highlighted leaves the button clickable.
        /// </summary>
        public void SetButtonState(ButtonState buttonState) {
            switch(buttonState) {
                case ButtonState.Normal: {
                        _button.interactable = false;
                        _highlightObject.SetActive(false);
                        _disabledObject.SetActive(false);
                        _highlightDiabledObject.SetActive(false);
                        break;
                    }

                case ButtonState.Highlighted: {
                        _button.interactable = true;
                        _highlightObject.SetActive(true);
                        _disabledObject.SetActive(false);
                        _highlightDiabledObject.SetActive(false);
                        break;
                    }

                case ButtonState.Disabled: {
                        _button.interactable = false;
                        _highlightObject.SetActive(false);
                        _disabledObject.SetActive(true);
                        _highlightDiabledObject.SetActive(false);
                        break;
                    }

                // After collection, today's tile keeps the highlight overlay and adds its own
                // collected overlay, while the button stays locked.
                case ButtonState.HighlightDisabled: {
                        _button.interactable = false;
                        _highlightObject.SetActive(true);
                        _disabledObject.SetActive(false);
                        _highlightDiabledObject.SetActive(true);
                        break;
                    }
            }
        }

        /// <summary>
        /// The "0,0" pattern groups thousands and pads to at least two digits, so 5000 shows
        /// "5,000" and 5 would show "05".
        /// </summary>
        public void SetCash(float cashAmount) {
            _cashText.text = cashAmount.ToString("0,0");
        }

        /// <summary>
        /// weaponId indexes the saved weapons list directly, so an id outside its range throws.
        /// </summary>
        public void SetWeapon(int weaponId) {
            _weaponImage.sprite = SavegameManager.Instance.userData.weaponData.weapons[weaponId].sprite;
            _weaponNameText.text = SavegameManager.Instance.userData.weaponData.weapons[weaponId].name;
            _weaponTypeText.text = SavegameManager.Instance.userData.weaponData.weapons[weaponId].type;
        }

        /// <summary>
        /// dayId is 1-based, matching the panel's comparison with
        /// DailyRewardManager.ActiveDailyRewardDay.
        /// </summary>
        public void Click(int dayId) {
            DailyRewardPanel.Instance.OnRewardButtonClick(dayId);
        }

    }
}
