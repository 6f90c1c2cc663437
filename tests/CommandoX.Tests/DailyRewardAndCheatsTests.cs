/*
 * Checks the daily reward flow on Main, plus the cheat, map-capture and test scripts beside it.
 * StartHome builds Main with a hand-made five-tile dialog and home button, writes the saved reward
 * day and its start time, and steps once. Tiles turns the tiles' visible state into a five-letter
 * string, and StartCheats with Tap drive the cheat manager. Time offsets come from moving the
 * saved start ticks back from DateTime.Now.
 */
using System;
using System.Reflection;
using CommandoX.Start;
using DortaTix;
using UnityEngine;
using Xunit;

namespace CommandoX.Tests
{
    public class DailyRewardAndCheatsTests : EngineTest
    {
        private readonly DailyRewardButton[] _tiles = new DailyRewardButton[5];
        private Dialog _dialog;
        private HomeDailyRewardButton _home;

        /// <summary>Main with the home daily-reward button and dialog; the save's reward day began the given days ago.</summary>
        private PlayerData StartHome(int day, double daysAgo, bool firstLoad = true)
        {
            // _firstLoad is private and static, so it keeps its value from earlier tests in the
            // process; it is set by reflection before each build.
            typeof(HomeDailyRewardButton).GetField("_firstLoad", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, firstLoad);
            Engine.Build(() =>
            {
                Scenes.BuildMain();
                var panel = new GameObject("DailyRewardDialog", typeof(RectTransform));
                _dialog = panel.AddComponent<Dialog>();
                for (int i = 0; i < 5; i++)
                {
                    // Each pass needs its own copy, because the lambda would otherwise capture the
                    // loop's single i, which is 5 when any click runs.
                    int dayId = i + 1;
                    _tiles[i] = Inspector.Fill(new GameObject("Day" + dayId, typeof(RectTransform)).AddComponent<DailyRewardButton>());
                    _tiles[i].transform.SetParent(panel.transform, false);
                    _tiles[i]._button.onClick.AddListener(() => _tiles[dayId - 1].Click(dayId));
                }
                Inspector.Set(panel.AddComponent<DailyRewardPanel>(), "_dailyRewardButtons", _tiles);
                panel.SetActive(false);
                _home = Inspector.Set(new GameObject("DailyRewardButton").AddComponent<HomeDailyRewardButton>(), "_dailyRewardDialog", _dialog);
            });
            PlayerData data = SavegameManager.Instance.userData.playerData;
            data.dailyRewardActiveDay = day;
            // daysAgo 1.5 moves the start 1.5 × 864,000,000,000 ticks before now.
            data.dailyRewardStartTimeTicks = DateTime.Now.Ticks - (long)(daysAgo * TimeSpan.TicksPerDay);
            Engine.Step();
            return data;
        }

        /// <summary>Each tile as shown: H today, C today collected, D earlier day, N later day.</summary>
        private string Tiles()
        {
            // Interactable is checked first, then the disabled highlight, then the disabled
            // object. Any other mix reads '?', so an inconsistent tile fails the compare; for
            // example, a non-interactable tile with only _disabledObject active gives D.
            return string.Concat(Array.ConvertAll(_tiles, t => t._button.interactable ? (t._highlightObject.activeSelf ? 'H' : '?')
                : t._highlightDiabledObject.activeSelf ? (t._highlightObject.activeSelf ? 'C' : '?')
                : t._disabledObject.activeSelf ? 'D' : t._highlightObject.activeSelf ? '?' : 'N'));
        }

        [Fact]
        public void TodaysTileOpensOnTheFirstHomeLoadAndPaysOnce()
        {
            // Day 1 began 1.5 days ago. The dialog must be shut at 2.9 seconds and open by 3.2,
            // with the saved day advanced to 2 and only the first tile today's.
            PlayerData data = StartHome(1, 1.5);
            Engine.Run(2.9f);
            Assert.False(_dialog.gameObject.activeSelf);
            Engine.Run(0.3f);
            Assert.True(_dialog.gameObject.activeSelf);
            Assert.Equal(2, data.dailyRewardActiveDay);
            Assert.Equal("HNNNN", Tiles());
            Assert.Equal(new[] { "500", "1,000", "2,000", "5,000", "Rifle", "Assault Rifle" }, Engine.ActiveTexts().FindAll(t => t != "").ToArray()[^6..]);

            // The tile is clicked both through its button and directly, and a salary of 500 shows
            // it paid only once.
            _tiles[0]._button.onClick.Invoke();
            _tiles[0].Click(1);
            Assert.Equal(500f, GameData.Instance.Salary);
            Assert.Equal("CNNNN", Tiles());
            _dialog.CloseDialog();
            _home.Click();
            Assert.True(_dialog.gameObject.activeSelf);
            Assert.Empty(Engine.Exceptions);
        }

        /// <summary>
        /// Each row holds the saved day, days since the start and day-5 weapon id, then the
        /// expected day, weapon id and whole days since the expected start. (3, 3.5) keeps the
        /// start and expects day 4 with 3 days. (3, 5.0) expects day 2 with the start moved to 1
        /// day ago.
        /// </summary>
        [Theory]
        [InlineData(0, 0.0, 0, 1, 0, 0)]
        [InlineData(1, 0.5, 0, 1, 0, 0)]
        [InlineData(3, 3.5, 0, 4, 0, 3)]
        [InlineData(3, 5.0, 0, 2, 0, 1)]
        [InlineData(5, 5.5, 0, 6, 0, 5)]
        [InlineData(5, 7.0, 0, 2, 0, 1)]
        [InlineData(6, 6.5, 1, 2, 2, 1)]
        [InlineData(6, 6.5, 2, 2, 2, 1)]
        public void RewardDayFollowsTheSavedStartTime(int day, double daysAgo, int weapon, int newDay, int newWeapon, int daysSinceStart)
        {
            Engine.Build(() => Scenes.BuildMain());
            PlayerData data = SavegameManager.Instance.userData.playerData;
            data.dailyRewardActiveDay = day;
            data.dailyRewardStartTimeTicks = DateTime.Now.Ticks - (long)(daysAgo * TimeSpan.TicksPerDay);
            data.dailyRewardDay5WeaponId = weapon;
            data.todaysRewardCollected = true;
            Engine.Step();
            Assert.Equal((newDay, newWeapon), (data.dailyRewardActiveDay, data.dailyRewardDay5WeaponId));
            Assert.Equal(newDay == day, data.todaysRewardCollected);
            // Long division truncates the ticks, so 3.5 days counts as 3.
            Assert.Equal(daysSinceStart, (DateTime.Now.Ticks - data.dailyRewardStartTimeTicks) / TimeSpan.TicksPerDay);
        }

        [Fact]
        public void DayFiveTilePaysItsWeaponAndOtherTilesOnlyRedraw()
        {
            var sprite = new Sprite();
            // With firstLoad false, the dialog must still be shut at 3.5 seconds and opens only
            // from the home button.
            PlayerData data = StartHome(5, 5.5, false);
            // With weapon id 1, the test expects weapons[2]'s sprite, the name Shotgun and
            // weapons[2] unlocked.
            data.dailyRewardDay5WeaponId = 1;
            SavegameManager.Instance.userData.weaponData.weapons[2].sprite = sprite;
            Engine.Run(3.5f);
            Assert.False(_dialog.gameObject.activeSelf);
            _home.Click();
            Engine.Step();
            Assert.Equal("DDDDH", Tiles());
            Assert.Contains("Shotgun", Engine.ActiveTexts());
            Assert.Same(sprite, ((UnityEngine.UI.Image)Inspector.Get(_tiles[4], "_weaponImage")).sprite);

            // Clicking earlier day 3 must change nothing, while tile 5 must unlock the weapon, pay
            // no salary and show as collected.
            _tiles[2].Click(3);
            Assert.True(SavegameManager.Instance.userData.weaponData.weapons[2].locked);
            _tiles[4]._button.onClick.Invoke();
            Assert.False(SavegameManager.Instance.userData.weaponData.weapons[2].locked);
            Assert.Equal(0f, GameData.Instance.Salary);
            Assert.Equal("DDDDC", Tiles());
            Assert.Empty(Engine.Exceptions);
        }

        private static CheatsManager StartCheats(out CoverShooter.CharacterHealth player)
        {
            // The prefab root holds only a Canvas, so counting the scene's canvases counts the
            // cheat panels opened.
            GameObject canvas = Engine.Prefab("CheatsCanvas", root => root.AddComponent<Canvas>());
            CheatsManager cheats = null;
            CoverShooter.CharacterHealth health = null;
            Engine.Build(() =>
            {
                Scenes.BuildMain();
                cheats = Inspector.Set(new GameObject("Cheats").AddComponent<CheatsManager>(), "_cheatsCanvasPrefab", canvas);
                health = new GameObject("Player") { tag = "Player" }.AddComponent<CoverShooter.CharacterHealth>();
            });
            Engine.Step();
            player = health;
            return cheats;
        }

        private static void Tap(CheatsManager cheats, int times)
        {
            for (int i = 0; i < times; i++)
            {
                cheats.OpenCheatsPanel();
            }
        }

        [Fact]
        public void SixteenTapsOpenTheCheatCanvasWhoseCodeAddsSalary()
        {
            CheatsManager cheats = StartCheats(out _);
            Tap(cheats, 15);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<Canvas>());
            Tap(cheats, 1);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<Canvas>());
            CheatsManager.Instance.ApplyCheat("add10k");
            Assert.Equal(10000f, GameData.Instance.Salary);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void CheatCountStartsAgainAndCodesMatchInAnyCase()
        {
            CheatsManager cheats = StartCheats(out CoverShooter.CharacterHealth player);
            // Thirty-one taps leave one canvas and the 32nd opens a second, so every 16th tap
            // opens one.
            Tap(cheats, 31);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<Canvas>());
            Tap(cheats, 1);
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Canvas>().Length);

            // Together the two codes must add exactly 100,000, one lakh.
            cheats.ApplyCheat("ADD1LAKH");
            cheats.ApplyCheat("add10");
            Assert.Equal(100000f, GameData.Instance.Salary);
            // The code toggles: while it is on, 30 damage leaves 100 health; sent again in lower
            // case it is off, and 30 damage leaves 70.
            cheats.ApplyCheat("PlayerImmortal");
            player.Deal(30);
            Assert.Equal(100f, player.Health);
            cheats.ApplyCheat("playerimmortal");
            player.Deal(30);
            Assert.Equal(70f, player.Health);
            UnityEngine.Object.Destroy(player.gameObject);
            Engine.Step();
            cheats.ApplyCheat("playerimmortal");
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void MapCaptureWritesTheShotWithCameraAndCanvasesHiddenForThatFrame()
        {
            string workingFolder = Environment.CurrentDirectory;
            // The working folder moves to SaveFolder, where the file is expected, and finally puts
            // it back even if an assertion fails.
            Environment.CurrentDirectory = SaveFolder;
            try
            {
                GameObject main = null, canvas = null;
                Engine.RegisterScene("Level01", () =>
                {
                    main = new GameObject("Main Camera") { tag = "MainCamera" };
                    main.AddComponent<Camera>();
                    canvas = new GameObject("HUD").AddComponent<Canvas>().gameObject;
                    var map = new GameObject("MapCamera").AddComponent<Camera>();
                    map.orthographicSize = 50;
                    map.transform.position = new Vector3(10, 80, -20);
                    map.gameObject.AddComponent<MapCapture>();
                });
                Engine.LoadScene("Level01");
                Engine.Step();
                // Alpha2 triggers the capture: during that frame the main camera and HUD canvas
                // are off, and one frame later both are back.
                Input.SetKeyDown(KeyCode.Alpha2);
                Engine.Step();
                Assert.False(main.activeSelf || canvas.activeSelf);
                // The name carries the scene, the map camera's x and z (10 and -20; y 80 is
                // unused) and its size 50.
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(SaveFolder, "Map", "Level01____X10_Z-20_Size50.png")));
                Engine.Step();
                Assert.True(main.activeSelf && canvas.activeSelf);
                Assert.Empty(Engine.Exceptions);
            }
            finally
            {
                Environment.CurrentDirectory = workingFolder;
            }
        }

        [Fact]
        public void TestScriptsPopTheClickedPointLogTheirEventsAndOpenTheRateDialogOnR()
        {
            Test2 test2 = null;
            GameObject prefab = Engine.Prefab("PopUpText", root => root.AddComponent<PopUpText>().gameObject.AddComponent<PoolObject>());
            Engine.Build(() => Scenes.BuildMain());
            Engine.Step();
            Engine.Build(() =>
            {
                var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
                var panel = new GameObject("PopUpTextPanel", typeof(RectTransform)).AddComponent<PopUpTextPanel>();
                Inspector.Set(panel, "_mainCamera", camera);
                Inspector.Set(Inspector.Get(panel, "_popupTextPool"), "_prefab", prefab.GetComponent<PoolObject>());
                new GameObject("Test").AddComponent<Test>();
                test2 = new GameObject("Test2").AddComponent<Test2>();
                new GameObject("Test3").AddComponent<Test3>();
            });
            Engine.Step();
            Input.mousePosition = new Vector3(1200, 300);
            // A left click at (1200, 300) must pop exactly one text reading 5100 at the clicked
            // screen point.
            Input.SetMouseButtonDown(0);
            Engine.Step();
            PopUpText popup = Assert.Single(UnityEngine.Object.FindObjectsOfType<PopUpText>());
            Assert.Equal("5100", popup.GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(1200f, popup.transform.position.x, 2);
            Assert.Equal(300f, popup.transform.position.y, 2);

            // The writer's NewLine is a bare line feed, so the expected text is the same on every
            // platform, and the console is restored before asserting.
            var log = new System.IO.StringWriter { NewLine = "\n" };
            System.IO.TextWriter console = Console.Out;
            Console.SetOut(log);
            test2.PrintEvent("Jump");
            test2.TestFunction2();
            Console.SetOut(console);
            Assert.Equal("PrintEvent: Jump called at: " + Time.time + "\nTest function called!\n", log.ToString());

            Input.SetKeyDown(KeyCode.R);
            Engine.Step();
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<RateDialog>());
            Assert.Empty(Engine.Exceptions);
        }
    }
}
