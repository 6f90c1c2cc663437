/*
 * Builds the skin grid from the saved skin list and handles buying and choosing skins. Start
 * clones a template button once per skin, fills it from the save data, sizes the grid container
 * and removes the template. Clicks come back through SkinButton to OnSkinButtonClick, which checks
 * stars and cash, spends cash, unlocks skins and sets activeSkin in the save data.
 * UpdateSkinsDisplay then redraws locks and the selection from that same data on each click and
 * every 30th frame.
 */
using UnityEngine;
using DortaTix;
using UnityEngine.UI;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Gears/SkinsPanel")]
    public class SkinsPanel : Singleton<SkinsPanel>
    {
        [SerializeField]
        private RectTransform _skinButtonsContainer;

        /// <summary>
        /// One button per entry of skinsData.skins, at the same index, so a button id doubles as a
        /// skin index.
        /// </summary>
        private SkinButton[] _skinButtons;

        private void Start()
        {
            // The template must exist as a child when Start runs; clones are placed beside it
            // under the same parent.
            SkinButton skinButtonOriginal = GetComponentInChildren<SkinButton>();
            _skinButtons = new SkinButton[Singleton<SavegameManager>.Instance.userData.skinsData.skins.Length];

            for (int i = 0; i < _skinButtons.Length; i++)
            {

                GameObject skinButtonObject = Instantiate(skinButtonOriginal.gameObject, skinButtonOriginal.transform.parent);
                _skinButtons[i] = skinButtonObject.GetComponent<SkinButton>();
                // Copying i gives each listener its own id; capturing the loop variable would
                // leave every closure with its final value.
                int buttonId = i;
                skinButtonObject.GetComponent<Button>().onClick.AddListener(() => _skinButtons[buttonId].Click(buttonId));


                _skinButtons[i].SetSkinName(Singleton<SavegameManager>.Instance.userData.skinsData.skins[i].name);
                _skinButtons[i].SetSkinImage(Singleton<SavegameManager>.Instance.userData.skinsData.skins[i].sprite);
                _skinButtons[i].SetCharacterImage(Singleton<SavegameManager>.Instance.userData.skinsData.skins[i].characterSprite);
                _skinButtons[i].SetRequiredStars(Singleton<SavegameManager>.Instance.userData.skinsData.skins[i].starsRequired);
                _skinButtons[i].SetBuyCost(Singleton<SavegameManager>.Instance.userData.skinsData.skins[i].cost);
            }

            //It's basicly mirror of the 'WeaponPanel' code.
            Vector2 skinButtonsContainerSize = _skinButtonsContainer.sizeDelta;
            GridLayoutGroup skinButtonsContainerGridLayoutGroup = _skinButtonsContainer.GetComponent<GridLayoutGroup>();
            // Rows are skins divided by the column constraint, rounded up; e.g. 7 skins in 3
            // columns of 200-high buttons with 20+20 padding and 10 spacing give 3 rows and 600 +
            // 40 + 20 = 660.
            skinButtonsContainerSize.y = Mathf.CeilToInt((float)_skinButtons.Length / skinButtonsContainerGridLayoutGroup.constraintCount) * skinButtonOriginal.GetComponent<RectTransform>().sizeDelta.y + skinButtonsContainerGridLayoutGroup.padding.top + skinButtonsContainerGridLayoutGroup.padding.bottom + skinButtonsContainerGridLayoutGroup.spacing.y * (Mathf.CeilToInt((float)_skinButtons.Length / skinButtonsContainerGridLayoutGroup.constraintCount) - 1);
            _skinButtonsContainer.sizeDelta = skinButtonsContainerSize;

            // The template is removed so it does not remain as an extra button with no skin bound
            // to it.
            Destroy(skinButtonOriginal.gameObject);


            UpdateSkinsDisplay();
        }

        private void Update()
        {
            //Every once in a while update the display (stars didn't get acievied while guns were purchased)
            if (Time.frameCount % 30 == 0)
            {
                UpdateSkinsDisplay();
            }
        }

        public void OnSkinButtonClick(int skinId)
        {
            // Stars are checked before cash, so a player short of both sees only the stars
            // message; a successful purchase also makes the skin active.
            if (Singleton<SavegameManager>.Instance.userData.skinsData.skins[skinId].locked)
            {
                //Stars
                if (Singleton<GameData>.Instance.TotalStarsCollected >= Singleton<SavegameManager>.Instance.userData.skinsData.skins[skinId].starsRequired)
                {
                    //Salary
                    if (Singleton<GameData>.Instance.Salary >= Singleton<SavegameManager>.Instance.userData.skinsData.skins[skinId].cost)
                    {
                        // Example: a salary of 500 and a cost of 300 leave 200, and the skin is
                        // unlocked and made active at once.
                        Singleton<GameData>.Instance.Salary -= Singleton<SavegameManager>.Instance.userData.skinsData.skins[skinId].cost;
                        Singleton<SavegameManager>.Instance.userData.skinsData.skins[skinId].locked = false;
                        Singleton<SavegameManager>.Instance.userData.skinsData.activeSkin = skinId;
                    }
                    else
                    {
                        Singleton<DialogCanvas>.Instance.ShowPopupTextDialog(Singleton<SavegameManager>.Instance.userData.skinsData.skins[skinId].name, "You don't have enough cash to purchase this skin");
                    }
                }
                else
                {
                    Singleton<DialogCanvas>.Instance.ShowPopupTextDialog(Singleton<SavegameManager>.Instance.userData.skinsData.skins[skinId].name, "You need more stars to purchase this skin");
                }
            }
            else
            {
                Singleton<SavegameManager>.Instance.userData.skinsData.activeSkin = skinId;
            }

            UpdateSkinsDisplay();
        }

        private void UpdateSkinsDisplay()
        {
            // Clears every selection before marking one, so a single button shows selected;
            // activeSkin must be a valid index into the buttons.
            for (int i = 0; i < _skinButtons.Length; i++)
            {
                _skinButtons[i].SetLocked(Singleton<SavegameManager>.Instance.userData.skinsData.skins[i].locked);
                _skinButtons[i].SetSelected(false);
            }
            _skinButtons[Singleton<SavegameManager>.Instance.userData.skinsData.activeSkin].SetSelected(true);
        }
    }
}
