/*
 * Checks the store and the home ad button in a Main scene that BuildStore assembles from hand-made
 * UI, keeping references in fields for each test. Part builds the serializable nested panels of
 * the purchase dialog. Outcomes are steered through IAPManager.TestPurchasesSucceed and
 * ADsManager.Instance.Result. Timers are expired by setting the player's tick fields to one tick
 * before now, and the tests then check the salary, unlocks, combo offers and ad cooldowns.
 */
using System;
using System.Linq;
using System.Reflection;
using CommandoX.Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CommandoX.Tests
{
    public class StoreTests : EngineTest
    {
        /// <summary>
        /// Assigned inside the registered Main builder, so each load of Main, including the reload
        /// in the premium test, points them at the new objects.
        /// </summary>
        private StorePanel _store;
        private StorePurchaseDialog _purchase;
        private StorePremiumModeDialog _premiumDialog;
        private StoreComboButton[] _combos;
        private StoreWatchADButton _storeAD;
        private HomeWatchADButton _homeAD;
        private GameObject _newIcon;

        private static PlayerData Player => SavegameManager.Instance.userData.playerData;
        private static StorePanelData Data => SavegameManager.Instance.userData.storePanelData;
        private static float Salary => GameData.Instance.Salary;

        /// <summary>
        /// The Main scene with the home bar's new icon and watch-ad button, and the store panel with
        /// its buttons and dialogs; then two frames (the first puts a combo on offer).
        /// </summary>
        private void BuildStore()
        {
            // Registering a builder instead of loading once means every LoadScene("Main") rebuilds
            // this store UI.
            Engine.RegisterScene("Main", () =>
            {
                Scenes.BuildMain();
                var home = new GameObject("HomeButtons", typeof(RectTransform));
                var newIcon = Inspector.Fill(Child<StoreNewIcon>(home.transform));
                _newIcon = (GameObject)Inspector.Get(newIcon, "_icon");
                _homeAD = Inspector.Fill(Child<HomeWatchADButton>(home.transform));
                ((GameObject)Inspector.Get(_homeAD, "_lockObject")).SetActive(false);

                var store = new GameObject("Store", typeof(RectTransform));
                _purchase = Scenes.Dialog<StorePurchaseDialog>(store.transform);
                Inspector.Set(_purchase, "_premiumModePanel", Part<StorePurchaseDialog.PremiumMode>(_purchase.transform));
                Inspector.Set(_purchase, "_salaryPanel", Part<StorePurchaseDialog.Salary>(_purchase.transform));
                var combo = Part<StorePurchaseDialog.Combo>(_purchase.transform);
                combo.comboButtons = new[] { 0, 1, 2 }.Select(i => Part<StorePurchaseDialog.Combo.ComboButton>(combo.panel.transform)).ToArray();
                Inspector.Set(_purchase, "_comboPanel", combo);
                _premiumDialog = Scenes.Dialog<StorePremiumModeDialog>(store.transform);
                Inspector.Fill((Component)Inspector.Get(_premiumDialog, "_premiumModePurchaseButton"));
                Inspector.Set(Inspector.Fill(Child<StorePremiumModeButton>(store.transform)), "_storePremiumModeDialog", _premiumDialog);
                Inspector.Fill(Child<StoreSalaryBonusButton>(store.transform));
                Inspector.Fill(Child<StoreSalaryBonusButton>(store.transform));
                _storeAD = Inspector.Fill(Child<StoreWatchADButton>(store.transform));
                var container = new GameObject("Combos", typeof(RectTransform));
                container.transform.SetParent(store.transform, false);
                _combos = new[] { 0, 1, 2 }.Select(i => Inspector.Fill(Child<StoreComboButton>(container.transform))).ToArray();
                _store = store.AddComponent<StorePanel>();
                Inspector.Set(_store, "_storePurchaseDialog", _purchase);
                Inspector.Set(_store, "_comboContainer", container.GetComponent<RectTransform>());
                Inspector.Set(_store, "_comboButtons", _combos);
                Inspector.Set(_store, "_storeNewIcon", newIcon);
                Inspector.Fill(_store);
            });
            Engine.LoadScene("Main");
            Engine.Step();
            Engine.Step();
        }

        /// <summary>A [Serializable] part of a script: its panel, holding a child for each reference.</summary>
        private static T Part<T>(Transform parent) where T : new()
        {
            var part = new T();
            var panel = new GameObject(typeof(T).Name, typeof(RectTransform));
            panel.transform.SetParent(parent, false);
            // GameObject fields get the panel itself, and each Component field gets its own child
            // named after the field. Other fields keep their defaults. For example,
            // Combo.comboButtons is an array, so BuildStore fills it by hand.
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.FieldType == typeof(GameObject))
                {
                    f.SetValue(part, panel);
                }
                else if (typeof(Component).IsAssignableFrom(f.FieldType))
                {
                    var child = new GameObject(f.Name, typeof(RectTransform));
                    child.transform.SetParent(panel.transform, false);
                    f.SetValue(part, child.AddComponent(f.FieldType));
                }
            }
            return part;
        }

        [Fact]
        public void StoreShowsOffersAndBuysPremiumModeOnlyWhenTheBillingPays()
        {
            BuildStore();
            var texts = Engine.ActiveTexts();
            Assert.Contains("10,000", texts);
            Assert.Contains("50,000", texts);
            StorePanelData.Combo combo = Data.combos[Player.activeComboId];
            Assert.Contains(combo.name, texts);
            Assert.Contains(combo.cashAmount.ToString("0,0"), texts);
            // The limited-edition offer counts down from a day, so right after opening it reads
            // 23H:59M:5 followed by the seconds.
            Assert.Contains(texts, t => t.StartsWith("Limited Edition  23H:59M:5"));
            Assert.True(_newIcon.activeSelf);
            Player.activeComboId = -1;
            Engine.LoadScene("Main");
            Engine.Step();
            // With no active combo (id -1), the rebuilt home bar hides the new icon.
            Assert.False(_newIcon.activeSelf);

            float salary = Salary;
            var premium = _store.GetComponentInChildren<StorePremiumModeButton>();
            var buy = (StorePremiumModePurchaseButton)Inspector.Get(_premiumDialog, "_premiumModePurchaseButton");
            premium.Click();
            Assert.True(_premiumDialog.gameObject.activeSelf);
            Assert.Equal("", ((Text)Inspector.Get(buy, "_costText")).text);
            // Without a paying billing result, the purchase shows Purchase Failed and changes
            // neither premium mode nor the salary.
            buy.Click();
            Assert.Contains("Purchase Failed", Engine.ActiveTexts());
            Assert.False(GameData.Instance.PremiumMode);
            Assert.Equal(salary, Salary);

            // A paying purchase grants premium mode, 50,000 cash, skin 1 and weapon 3. It then
            // disables the premium button, so clicking it later no longer opens the dialog.
            IAPManager.TestPurchasesSucceed = true;
            buy.Click();
            Engine.Step();
            Assert.True(GameData.Instance.PremiumMode);
            Assert.Equal(salary + 50000, Salary, 0.1f);
            Assert.False(SavegameManager.Instance.userData.skinsData.skins[1].locked);
            Assert.False(SavegameManager.Instance.userData.weaponData.weapons[3].locked);
            Assert.Contains("Premium Mode Purchased", Engine.ActiveTexts());
            Assert.False(((Button)Inspector.Get(premium, "_button")).interactable);
            _premiumDialog.GetComponent<DortaTix.Dialog>().CloseDialog();
            premium.Click();
            Assert.False(_premiumDialog.gameObject.activeSelf);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void PaidSalaryBonusAndComboOfEachTypeAreGrantedAndEndTheComboOffer()
        {
            BuildStore();
            IAPManager.TestPurchasesSucceed = true;
            float salary = Salary;
            // The second salary-bonus button with argument 1 pays 50,000, and the dialog's salary
            // panel shows that amount.
            _store.GetComponentsInChildren<StoreSalaryBonusButton>()[1].Click(1);
            Assert.Equal(salary + 50000, Salary, 0.1f);
            Assert.Contains("Salary Bonus Purchased", Engine.ActiveTexts());
            Assert.Equal("50,000", ((StorePurchaseDialog.Salary)Inspector.Get(_purchase, "_salaryPanel")).cashText.text);

            string[] contents = { "Desert Ranger", "Rifle    &    Desert Ranger", "Shotgun    &    Machine Gun" };
            for (int id = 0; id < 3; id++)
            {
                Player.activeComboId = id;
                // activeComboId is set directly, so the change event is raised by hand to make the
                // store show only the matching combo button.
                ComboManager.Instance.event_OnComboChange.Invoke();
                Assert.Equal(new[] { id == 0, id == 1, id == 2 }, _combos.Select(c => c.gameObject.activeSelf));
                Assert.Contains(Data.combos[id].name, Engine.ActiveTexts());
                Assert.Contains(contents[id], Engine.ActiveTexts());
            }

            salary = Salary;
            // Buying combo 2 pays 10,000, unlocks weapons 2 and 3, marks the combo used and ends
            // the offer. The ended offer shows as id -1 with the combo container hidden, and the
            // dialog shows the third combo panel.
            _combos[2].Click();
            Assert.Equal(salary + 10000, Salary, 0.1f);
            Assert.False(SavegameManager.Instance.userData.weaponData.weapons[2].locked);
            Assert.False(SavegameManager.Instance.userData.weaponData.weapons[3].locked);
            Assert.True(Data.combos[2].used);
            Assert.Equal(-1, Player.activeComboId);
            Assert.False(_combos[2].transform.parent.gameObject.activeSelf);
            Assert.Contains("Combo Purchased", Engine.ActiveTexts());
            var comboPanel = (StorePurchaseDialog.Combo)Inspector.Get(_purchase, "_comboPanel");
            Assert.Equal(new[] { false, false, true }, comboPanel.comboButtons.Select(b => b.panel.activeSelf));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ComboOffersAlternateWithPausesAndPickOnlyUnusedCombos()
        {
            BuildStore();
            Data.combos[0].used = Data.combos[1].used = true;
            bool offered = false, paused = false;
            for (int i = 0; i < 40; i++)
            {
                int before = Player.activeComboId;
                // Expiring the offer timer every frame forces a decision each step, so 40 frames
                // are enough to see both an offer and a pause.
                Player.storeNextComboTimeTicks = DateTime.Now.Ticks - 1;
                Engine.Step();
                int now = Player.activeComboId;
                // An active offer always ends, never chaining into another. From no offer, only
                // combo 2 may appear, because combos 0 and 1 are used.
                Assert.True(before >= 0 ? now == -1 : now == -1 || now == 2);
                Assert.Equal(now >= 0, _newIcon.activeSelf);
                Assert.Equal(now >= 0, _combos[2].transform.parent.gameObject.activeSelf);
                // Each decision schedules the next one a day ahead. The 10 s window, 86390 to
                // 86400 s, allows for time passing between the step and the check.
                Assert.InRange(Player.storeNextComboTimeTicks - DateTime.Now.Ticks, 86390 * TimeSpan.TicksPerSecond, 86400 * TimeSpan.TicksPerSecond);
                offered |= now == 2;
                paused |= before == 2 && now == -1;
            }
            Assert.True(offered && paused);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void WatchedAdPaysTheBonusAndLocksBothButtonsUntilTheCooldownEnds()
        {
            BuildStore();
            Assert.Equal("1,000", ((Text)Inspector.Get(_storeAD, "_cashText")).text);
            float salary = Salary;
            _storeAD.Click();
            Engine.Step();
            float paid = Salary;
            Assert.Equal(salary + 1000, paid, 0.1f);
            long until = Player.storeNextWatchADTimeTicks;
            // The cooldown is 10800 s, or three hours. Both timers therefore start just under 180
            // minutes, as 179 and then 5 for the tens of seconds, in the store and home formats.
            Assert.InRange(until - DateTime.Now.Ticks, 10790 * TimeSpan.TicksPerSecond, 10800 * TimeSpan.TicksPerSecond);
            Assert.True(((GameObject)Inspector.Get(_storeAD, "_lockImage")).activeSelf);
            Assert.True(((GameObject)Inspector.Get(_homeAD, "_lockObject")).activeSelf);
            Assert.False(((Button)Inspector.Get(_homeAD, "_button")).interactable);
            Assert.StartsWith("179:5", ((Text)Inspector.Get(_storeAD, "_timerText")).text);
            Assert.StartsWith("179m:5", ((Text)Inspector.Get(_homeAD, "_timerText")).text);

            // During the cooldown, the store button, the panel's own handler and the home button
            // all pay nothing and leave the end time as it was.
            _storeAD.Click();
            _store.WatchADButtonClick();
            _homeAD.Click();
            Assert.Equal(paid, Salary);
            Assert.Equal(until, Player.storeNextWatchADTimeTicks);

            // Expiring the end time and stepping one frame unlocks both buttons. The home button
            // then pays another 1000 at once.
            Player.storeNextWatchADTimeTicks = DateTime.Now.Ticks - 1;
            Engine.Step();
            Assert.False(((GameObject)Inspector.Get(_storeAD, "_lockImage")).activeSelf);
            Assert.True(((Button)Inspector.Get(_homeAD, "_button")).interactable);
            _homeAD.Click();
            Assert.Equal(paid + 1000, Salary, 0.1f);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void SkippedOrFailedAdSaysSoAndStartsNoCooldown()
        {
            BuildStore();
            // Both the skipped and the failed result show their title and pay nothing. They leave
            // the next-ad ticks at 0, so no cooldown starts and the lock stays hidden.
            foreach (var (result, title) in new[] { (ADShowResult.Skipped, "AD Skipped"), (ADShowResult.Failed, "AD Failed") })
            {
                ADsManager.Instance.Result = result;
                float salary = Salary;
                _homeAD.Click();
                Engine.Step();
                Assert.Contains(title, Engine.ActiveTexts());
                Assert.Equal(0, Player.storeNextWatchADTimeTicks);
                Assert.Equal(salary, Salary);
                Assert.False(((GameObject)Inspector.Get(_homeAD, "_lockObject")).activeSelf);
            }
            Assert.Empty(Engine.Exceptions);
        }
    }
}
