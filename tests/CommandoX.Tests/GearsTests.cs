/*
 * Drives the gears menu of the Main scene through simulated frames. BuildGears assembles a title
 * bar, a weapons page and a skins page under a GearsPanel and sets their private fields by name.
 * Each test then clicks buttons, advances Engine time and checks texts, fills, positions and the
 * saved weapon and skin data. The fields hold the built components so tests and helpers share
 * them, and every test must call BuildGears first to set them. Shown reads only active, non-empty
 * texts, so labels on hidden objects are ignored. Each test ends by asserting that no exception
 * was raised during the frames.
 */
using System.Linq;
using CommandoX.Start;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace CommandoX.Tests
{
    public class GearsTests : EngineTest
    {
        private GearsPanel _gears;
        private SeasonTopPanel _top;
        private WeaponPanel _weapons;
        private WeaponRotation _rotation;
        private WeaponPurchaseButton _purchase;
        private SkinsPanel _skins;

        [Fact]
        public void WeaponListSelectsBuysAndEquipsAWeapon()
        {
            BuildGears();
            // BuildGears adds a single WeaponButton to the list, yet four are found here, so the
            // rest are created by the panel when it starts.
            WeaponButton[] buttons = WeaponButtons();
            Assert.Equal(4, _weapons.GetComponentsInChildren<WeaponButton>().Length);
            Assert.Equal(new[] { "Pistol", "Handgun", "E2" }, Shown(buttons[0]));
            Assert.Equal(new[] { "Rifle", "Assault Rifle", "900" }, Shown(buttons[1]));
            // The second weapon starts locked and shows its cost of 900 where the first shows its
            // equip label.
            Assert.True(buttons[1].IsLocked);

            // 1000 covers the 900 cost and leaves 100 after the purchase checked below.
            GameData.Instance.Salary = 1000;
            // The button is clicked once, a frame is stepped, then it is clicked again; the 3 s
            // run lets the preview finish before the selection and the spawned Rifle model are
            // checked.
            buttons[1].GetComponent<Button>().onClick.Invoke();
            Engine.Step();
            buttons[1].GetComponent<Button>().onClick.Invoke();
            Engine.Run(3f);
            Assert.True(buttons[1].IsSelected);
            Assert.False(buttons[0].IsSelected);
            Transform preview = (Transform)Inspector.Get(_rotation, "_weaponsContainer");
            Assert.Equal(1, preview.childCount);
            Assert.Equal("Rifle(Clone)", preview.GetChild(0).gameObject.name);
            // The stat texts come from the Rifle's data: damage 35, clip 30 and fire rate 8 with a
            // smaller /s suffix in rich text.
            Assert.Equal(new[] { "35", "30", "8<size=30>/s</size>" }, new[] { "_damageText", "_clipSizeText", "_fireRateText" }.Select(f => ((Text)Inspector.Get(_weapons, f)).text));
            Assert.Equal(0.75f, ((Image)Inspector.Get(_weapons, "_clipSizeImage")).fillAmount, 2);
            Assert.Contains("900", Shown(_purchase));

            // The first click buys, taking 1000 − 900 = 100, and the label switches to Equip; the
            // second click opens the slot picker instead of buying again.
            _purchase.PurchaseButtonClick();
            Assert.Equal(100, GameData.Instance.Salary, 2);
            Assert.Contains("Equip", Shown(_purchase));
            GameObject slots = (GameObject)Inspector.Get(_purchase, "_slotsPanel");
            _purchase.PurchaseButtonClick();
            Assert.True(slots.activeSelf);
            // Choosing slot 2 slides the images: after 1 s the new weapon's sprite is at x 0 and
            // the old one has moved out to x −300, and after another second the picker closes.
            _purchase.Slot02ButtonClick();
            Engine.Run(1f);
            Image incoming = (Image)Inspector.Get(_purchase, "_slot02WeaponImage2");
            Assert.Same(SavegameManager.Instance.userData.weaponData.weapons[1].sprite, incoming.sprite);
            Assert.Equal(0f, incoming.transform.localPosition.x, 2);
            Assert.Equal(-300f, ((Image)Inspector.Get(_purchase, "_slot02WeaponImage1")).transform.localPosition.x, 2);
            Engine.Run(1f);
            Assert.False(slots.activeSelf);
            // The equip labels now read E1 for the pistol and E2 for the rifle, and the rifle is
            // unlocked.
            Assert.Equal(new[] { "E1", "E2" }, new[] { buttons[0].Equiped, buttons[1].Equiped });
            Assert.False(buttons[1].IsLocked);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void GearsPanelPagesBetweenWeaponsAndSkins()
        {
            BuildGears();
            var left = (Button)Inspector.Get(_gears, "_leftButton");
            var right = (Button)Inspector.Get(_gears, "_rightButton");
            var bar = (RectTransform)Inspector.Get(_top, "_titleBar");
            // Titles is a five-slot strip; on the first page the weapons and skins titles sit in
            // slots 2 and 3 with empty neighbours, and the left button is disabled.
            Assert.Equal(new[] { "", "", "Weapons", "Skins", "" }, Titles());
            Assert.False(left.interactable);
            Assert.False(_skins.gameObject.activeSelf);

            // Mid-slide at 0.1 s the title bar is between −199 and −1 and both pages are active.
            // Once 0.6 s have passed, the strip has shifted one slot left, the bar is back at 0,
            // the skins page sits at x 0, the weapons page is off and only the left button is
            // usable.
            _gears.RightButtonClick();
            Engine.Run(0.1f);
            Assert.InRange(bar.localPosition.x, -199f, -1f);
            Assert.True(_skins.gameObject.activeSelf);
            Assert.True(_weapons.gameObject.activeSelf);
            Engine.Run(0.5f);
            Assert.Equal(new[] { "", "Weapons", "Skins", "", "" }, Titles());
            Assert.Equal(0f, bar.localPosition.x);
            Assert.Equal(0f, _skins.transform.localPosition.x, 2);
            Assert.False(_weapons.gameObject.activeSelf);
            Assert.True(left.interactable);
            Assert.False(right.interactable);

            // Paging left reverses every step and restores the first page's button states.
            _gears.LeftButtonClick();
            Engine.Run(0.6f);
            Assert.Equal(new[] { "", "", "Weapons", "Skins", "" }, Titles());
            Assert.True(_weapons.gameObject.activeSelf);
            Assert.False(_skins.gameObject.activeSelf);
            Assert.False(left.interactable);
            Assert.True(right.interactable);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void WeaponPurchaseRefusesShortCashAndZeroCost()
        {
            BuildGears();
            // 899 is one short of the 900 cost: the salary and the locked flag stay as they were,
            // a message is shown and the button stays usable for another try.
            GameData.Instance.Salary = 899;
            WeaponButtons()[1].Click(1);
            _purchase.PurchaseButtonClick();
            Assert.Equal(899, GameData.Instance.Salary, 2);
            Assert.True(SavegameManager.Instance.userData.weaponData.weapons[1].locked);
            Assert.Contains("You don't have enough cash to purchase this weapon", Engine.ActiveTexts());
            Assert.True(_purchase.GetComponent<Button>().interactable);

            // A zero cost shows N/A and disables the purchase button.
            SavegameManager.Instance.userData.weaponData.weapons[2].cost = 0;
            WeaponButtons()[2].Click(2);
            Assert.Contains("N/A", Shown(_purchase));
            Assert.False(_purchase.GetComponent<Button>().interactable);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void SwipeTurnsThePreviewAndAnotherWeaponEasesItBack()
        {
            BuildGears();
            // After 3 s the preview rests facing about 180°.
            Engine.Run(3f);
            Transform preview = (Transform)Inspector.Get(_rotation, "_weaponsContainer");
            var details = (CanvasGroup)Inspector.Get(_rotation, "_weaponDetailsCanvasGroup");
            float start = preview.localEulerAngles.y;
            Assert.InRange(start, 179f, 181f);

            Input.SetAxis("Mouse X", 1f);
            // Six swipes of 5 px, each followed by a 0.1 s frame, turn the preview by 60° in total
            // and fade the details below half alpha.
            for (int i = 0; i < 6; i++)
            {
                _rotation.UpdateSwipeInput(new PointerEventData { delta = new Vector2(5, 0) });
                Engine.Step(0.1f);
            }
            Assert.Equal(start - 60f, preview.localEulerAngles.y, 1);
            Assert.True(details.alpha < 0.5f);

            Input.SetAxis("Mouse X", 0f);
            // Ending the drag leaves the angle where the swipe put it. Selecting another weapon
            // eases the angle back to 180° and the details back to full alpha; DeltaAngle lets the
            // check pass across the 0/360 wrap.
            _rotation.UpdateSwipeInputDragEnd();
            Engine.Run(1f);
            Assert.Equal(start - 60f, preview.localEulerAngles.y, 1);
            WeaponButtons()[2].Click(2);
            Engine.Run(3f);
            Assert.InRange(Mathf.DeltaAngle(preview.localEulerAngles.y, 180f), -1f, 1f);
            Assert.Equal(1f, details.alpha, 1);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void SkinsShowAndALockedSkinIsBoughtAndAnOwnedOneSelected()
        {
            BuildGears();
            // The skins page is opened first; BuildGears adds one SkinButton, but two are found.
            _gears.RightButtonClick();
            Engine.Run(1f);
            SkinButton[] buttons = (SkinButton[])Inspector.Get(_skins, "_skinButtons");
            Assert.Equal(2, _skins.GetComponentsInChildren<SkinButton>().Length);
            // Skin 1 shows its name, a star requirement of 3 and a price of 5000 formatted with
            // the culture's group separator.
            Assert.Equal(new[] { "Desert Ranger", "3", 5000.ToString("#,#") }, Shown(buttons[1]));
            Assert.True(buttons[1].IsLocked);
            Assert.False(buttons[0].IsLocked);
            Assert.True(buttons[0].IsSelected);

            // Completing all three objectives of the first level supplies the stars. With exactly
            // 5000, the purchase drains the salary to 0 and makes skin 1 active and selected.
            SavegameManager.Instance.userData.missionSelectionData.environments[0].levels[0].objectivesCompleted = new[] { true, true, true };
            GameData.Instance.Salary = 5000;
            buttons[1].GetComponent<Button>().onClick.Invoke();
            Assert.Equal(0, GameData.Instance.Salary, 2);
            Assert.Equal(1, SavegameManager.Instance.userData.skinsData.activeSkin);
            Assert.False(buttons[1].IsLocked);
            Assert.True(buttons[1].IsSelected);
            Assert.False(buttons[0].IsSelected);

            // Picking an owned skin only switches the active index and costs nothing.
            buttons[0].GetComponent<Button>().onClick.Invoke();
            Assert.Equal(0, SavegameManager.Instance.userData.skinsData.activeSkin);
            Assert.True(buttons[0].IsSelected);
            Assert.Equal(0, GameData.Instance.Salary, 2);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void LockedSkinIsRefusedForTooFewStarsThenTooLittleCash()
        {
            BuildGears();
            _gears.RightButtonClick();
            Engine.Run(1f);
            GameData.Instance.Salary = 4999;
            // Stars are checked before cash: with 4999 and no stars the star message shows. Once
            // the stars are met, the cash message shows, and nothing is spent, unlocked or
            // activated.
            _skins.OnSkinButtonClick(1);
            Assert.Contains("You need more stars to purchase this skin", Engine.ActiveTexts());

            SavegameManager.Instance.userData.missionSelectionData.environments[0].levels[0].objectivesCompleted = new[] { true, true, true };
            _skins.OnSkinButtonClick(1);
            Assert.Contains("You don't have enough cash to purchase this skin", Engine.ActiveTexts());
            Assert.Equal(4999, GameData.Instance.Salary, 2);
            Assert.True(SavegameManager.Instance.userData.skinsData.skins[1].locked);
            Assert.Equal(0, SavegameManager.Instance.userData.skinsData.activeSkin);
            Assert.Empty(Engine.Exceptions);
        }

        /// <summary>The Main scene with its gears panel: weapons page, skins page and title bar.</summary>
        private void BuildGears()
        {
            // The panels' private fields are set by name, so the strings here must match the field
            // names in the panel classes.
            Engine.Build(() =>
            {
                Scenes.BuildMain();
                _gears = Child<GearsPanel>(null);
                _top = Child<SeasonTopPanel>(_gears.transform);
                // The title bar gets five texts, five images and six line images.
                Inspector.Set(_top, "_titleTexts", Children<Text>(_top.transform, 5));
                Inspector.Set(_top, "_titleImages", Children<RectTransform>(_top.transform, 5).Select(t => t.gameObject).ToArray());
                Inspector.Set(_top, "_titleLineImages", Children<RectTransform>(_top.transform, 6).Select(t => t.gameObject).ToArray());
                ((RectTransform)Inspector.Get(Inspector.Fill(_top), "_titleBar")).sizeDelta = new Vector2(400, 100);

                _weapons = Child<WeaponPanel>(_gears.transform);
                var list = Child<VerticalLayoutGroup>(_weapons.transform);
                Inspector.Fill(Child<WeaponButton>(list.transform));
                _rotation = Inspector.Fill(Child<WeaponRotation>(_weapons.transform));
                _purchase = Inspector.Fill(Child<WeaponPurchaseButton>(_weapons.transform));
                Inspector.Set(_weapons, "_weaponButtonsContainer", list.transform);
                // The weapon panel and the rotation share one container, so models spawned by the
                // panel are the ones the rotation turns.
                Inspector.Set(_weapons, "_weaponsMeshContainer", Inspector.Get(_rotation, "_weaponsContainer"));
                Inspector.Set(_weapons, "_weaponRotation", _rotation);
                Inspector.Fill(Inspector.Set(_weapons, "_weaponPurchaseButton", _purchase));

                _skins = Child<SkinsPanel>(_gears.transform);
                var grid = Child<GridLayoutGroup>(_skins.transform);
                Inspector.Fill(Child<Button>(grid.transform).gameObject.AddComponent<SkinButton>());
                Inspector.Set(_skins, "_skinButtonsContainer", grid.transform);

                // The order of this array sets the paging: weapons first, skins second.
                Inspector.Set(_gears, "_seasonPanels", new[] { (RectTransform)_weapons.transform, (RectTransform)_skins.transform });
                Inspector.Fill(Inspector.Set(_gears, "_topPanel", _top));
            });
            // One frame lets the components start before the test acts.
            Engine.Step();
        }

        /// <summary>
        /// Collects the texts of active children in hierarchy order, dropping empty ones.
        /// </summary>
        private static string[] Shown(Component c)
        {
            return c.GetComponentsInChildren<Text>(false).Select(t => t.text).Where(t => t != "").ToArray();
        }

        /// <summary>
        /// Reads the five title texts in slot order.
        /// </summary>
        private string[] Titles()
        {
            return ((Text[])Inspector.Get(_top, "_titleTexts")).Select(t => t.text).ToArray();
        }

        /// <summary>
        /// Reads the panel's private button array, which is filled once the panel has started.
        /// </summary>
        private WeaponButton[] WeaponButtons()
        {
            return (WeaponButton[])Inspector.Get(_weapons, "_weaponButtons");
        }
    }
}
