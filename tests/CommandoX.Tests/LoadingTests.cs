/*
 * Drives the path from the main menu's play button through the loading screen into level scenes,
 * with every scene built in code. Register defines the loading prefab, a Main scene whose play
 * button uses it, and level scenes that each carry a LevelProbe. Menu loads Main and picks a
 * level; Next waits for the loading screen, presses its next button and waits for the load. The
 * tests then check which scene is active, what the loading screen showed, whether the health pack
 * reached the loaded scenes through LevelStartData, and that the loading screen is gone
 * afterwards.
 */
using System.Linq;
using CommandoX.Start;
using CoverShooter;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace CommandoX.Tests
{
    /// <summary>Stands for a level scene: keeps what it read of LevelStartData when it woke.</summary>
    public class LevelProbe : MonoBehaviour
    {
        /// <summary>
        /// Copied in Awake, so it records the value at the moment the scene wakes and ignores any
        /// later change.
        /// </summary>
        public bool hasHealthPack;

        private void Awake()
        {
            hasHealthPack = LevelStartData.Instance.hasHealthPack;
        }
    }

    public class LoadingTests : EngineTest
    {
        /// <summary>
        /// Registers "Main" (the managers and a play button) and the level scenes: probes, and in
        /// each first scene a Level with its HUD functions. Returns the loading prefab, whose
        /// objectives, watch-ad text and skip button are on the preload panel.
        /// </summary>
        internal static GameObject Register(params string[] levels)
        {
            // Inside the prefab the watch-ad text is moved under the preload panel, keeping its
            // local values, so it shows and hides with that panel. The skip button on the preload
            // panel is pointed at the screen.
            GameObject prefab = Engine.Prefab("Loading", root =>
            {
                var screen = Inspector.Fill(root.AddComponent<LoadingScreen>());
                var preload = ((GameObject)Inspector.Get(screen, "_preloadPanel")).transform;
                ((Component)Inspector.Get(screen, "_watchADButtonText")).transform.SetParent(preload, false);
                Inspector.Set(screen, "_objectiveText", Children<Text>(preload, 3));
                Inspector.Set(screen, "_objectiveImage", Children<Image>(preload, 3));
                Inspector.Set(Child<PreLoadSkipButton>(preload), "_loadingScreen", screen);
            });
            Engine.RegisterScene("Main", () =>
            {
                Scenes.BuildMain();
                Inspector.Set(new GameObject("Play").AddComponent<MenuPlayButton>(), "_loadingPrefab", prefab);
            });
            foreach (string name in levels)
            {
                Engine.RegisterScene(name, () =>
                {
                    var root = new GameObject(name, typeof(LevelProbe));
                    // Names ending in B get only a probe. Other scenes also get a TimeManager, HUD
                    // functions with the same loading prefab, and a Level whose player and
                    // checkpoint container are child objects.
                    if (!name.EndsWith("B"))
                    {
                        root.AddComponent<TimeManager>();
                        Inspector.Set(root.AddComponent<HUDGeneralFunctions>(), "_loadingPrefab", prefab);
                        var level = root.AddComponent<Level>();
                        Inspector.Set(level, "_player", Child<CharacterHealth>(root.transform).transform);
                        // The checkpoint container is the Transform child of the root, which is
                        // the parent of the MissionTrigger.
                        Inspector.Set(level, "_checkpointsContainer", Child<MissionTrigger>(Child<Transform>(root.transform)).transform.parent);
                    }
                });
            }
            return prefab;
        }

        /// <summary>
        /// Read from the save on each access, so it follows whichever SavegameManager instance is
        /// current.
        /// </summary>
        private static MissionSelectionData Missions => SavegameManager.Instance.userData.missionSelectionData;

        /// <summary>
        /// Null when no probe carries the scene's name; more than one match throws.
        /// </summary>
        private static LevelProbe Probe(string scene) => Object.FindObjectsOfType<LevelProbe>().SingleOrDefault(p => p.name == scene);

        /// <summary>Loads Main past the first run and selects a level of the first season.</summary>
        private static void Menu(int level)
        {
            // Without this pref, Main takes the first-run path that the story test exercises.
            PlayerPrefs.SetInt("TutorialFirstRun", 1);
            Engine.LoadScene("Main");
            // The tests expect level index 1 to load as Level02.
            Missions.ActiveEnvironementData.activeLevel = level;
            Engine.Step();
        }

        [Fact]
        public void PlayShowsObjectivesAndLoadsBothScenesWithTheHealthPackFromAWatchedAd()
        {
            Register("Level02", "Level02B");
            Menu(1);
            // Marking objective 1 done should make the second row green with the completed sprite,
            // while the other rows stay white with the normal sprite.
            Missions.ActiveEnvironementData.ActiveLevel.objectivesCompleted[1] = true;
            Object.FindObjectOfType<MenuPlayButton>().Click();
            Engine.Run(1f);

            var screen = LoadingScreen.Instance;
            // Except yields whichever of the four expected texts is not shown, so an empty result
            // means all of them are visible.
            Assert.Empty(new[] { "Reach the outpost", "Kill 5 enemies", "Finish within 5 minutes", "Watch AD!" }.Except(Engine.ActiveTexts()));
            var texts = (Text[])Inspector.Get(screen, "_objectiveText");
            var images = (Image[])Inspector.Get(screen, "_objectiveImage");
            Assert.Equal(Color.green, texts[1].color);
            Assert.Equal(Color.white, texts[0].color);
            Assert.Same(SpriteManager.Instance.ObjectiveCompleted, images[1].sprite);
            Assert.Same(SpriteManager.Instance.ObjectiveNormal, images[2].sprite);
            // Nothing loads until a choice is made on the preload panel.
            Assert.Equal("Main", SceneManager.GetActiveScene().name);

            // Watching the ad loads Level02 together with Level02B, and both read the health pack
            // as given.
            screen.ClickWatchADButton();
            Engine.Run(5f);
            Assert.Equal("Level02", SceneManager.GetActiveScene().name);
            Assert.True(Probe("Level02").hasHealthPack);
            Assert.True(Probe("Level02B").hasHealthPack);
            Assert.Equal(1f, ((Image)Inspector.Get(screen, "_loadingBar")).fillAmount);
            // Unity's overloaded bool conversion is false for a destroyed object, so this checks
            // that the loading screen removed itself.
            Assert.False(screen);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void PreloadGivesThePackFreeInPremiumOrForAFinishedAdElseLoadsWithoutIt()
        {
            // A skipped ad and a failed ad each show their popup and keep Main until it is closed,
            // then load without the pack. In premium mode the button reads Free! and the pack is
            // given even though the ad fails.
            foreach (var (premium, result, popup) in new[] { (false, ADShowResult.Skipped, "AD was skipped"), (false, ADShowResult.Failed, "AD failed to load"), (true, ADShowResult.Failed, null) })
            {
                // Each case starts from a fresh engine, registering and loading the scenes again.
                Restart();
                Register("Level02", "Level02B");
                Menu(1);
                GameData.Instance.PremiumMode = premium;
                ADsManager.Instance.Result = result;
                Object.FindObjectOfType<MenuPlayButton>().Click();
                Engine.Run(1f);
                Assert.Contains(premium ? "Free!" : "Watch AD!", Engine.ActiveTexts());
                LoadingScreen.Instance.ClickWatchADButton();
                Engine.Run(1f);
                if (popup != null)
                {
                    Assert.Contains(popup, Engine.ActiveTexts());
                    Assert.Equal("Main", SceneManager.GetActiveScene().name);
                    DialogCanvas.Instance.PopupTextDialog.Dialog.CloseDialog();
                }
                Engine.Run(5f);
                Assert.Equal(premium, Probe("Level02").hasHealthPack);
                Assert.False(LoadingScreen.Instance);
            }

            // Restarting shows the loading screen again. After Escape the level loads without the
            // pack, even though premium mode is still on from the last case.
            HUDGeneralFunctions.Instance.RestartLevel();
            Engine.Run(5f);
            Assert.True(LoadingScreen.Instance);
            Input.SetKeyDown(KeyCode.Escape);
            Engine.Run(5f);
            Assert.False(Probe("Level02").hasHealthPack);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void FirstRunPlaysTheFirstLevelAfterItsStoryWhichWaitsUntilSkipped()
        {
            Register("Level01");
            Engine.RegisterScene("Story01", () => new GameObject("Story01", typeof(SkipStoryButton)));
            Engine.LoadScene("Main");
            // No TutorialFirstRun pref is set here, so Main takes the first run. The active season
            // is set to 1 so the test can show it is reset to 0.
            Missions.activeEnvironment = 1;
            Engine.Run(10f);
            Assert.Equal("Story01", SceneManager.GetActiveScene().name);
            var screen = LoadingScreen.Instance;
            // While the story plays, neither the loading panel nor the preload panel is visible.
            Assert.False(((GameObject)Inspector.Get(screen, "_loadingPanel")).activeSelf);
            Assert.False(((GameObject)Inspector.Get(screen, "_preloadPanel")).activeSelf);

            // Escape reaches the story's SkipStoryButton, and only then does Level01 load.
            Input.SetKeyDown(KeyCode.Escape);
            Engine.Run(5f);
            Assert.Equal("Level01", SceneManager.GetActiveScene().name);
            Assert.Equal(0, Missions.activeEnvironment);
            Assert.NotNull(Probe("Level01"));
            Assert.False(screen);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void RestartContinueAndDemoLaunchTheirLevelsThroughTheLoadingScreen()
        {
            GameObject prefab = Register("Level02", "Level02B", "Level03", "Level03B", "EndStory", "Level05", "Level05B");
            Menu(1);
            Object.FindObjectOfType<MenuPlayButton>().Click();
            Next();
            Level played = Level.ActiveLevel;
            // Raising activeLevel to 2 does not change what a restart loads: the played Level02 is
            // loaded again, with a new Level.
            Missions.ActiveEnvironementData.activeLevel = 2;
            HUDGeneralFunctions.Instance.RestartLevel();
            Next();
            Assert.NotSame(played, Level.ActiveLevel);
            Assert.Equal("Level02", SceneManager.GetActiveScene().name);

            Missions.ActiveEnvironementData.activeLevel = 2;
            // With activeLevel 2, continuing loads Level03. With activeLevel 0 it goes straight to
            // EndStory in a single step, without the loading screen.
            HUDGeneralFunctions.Instance.ContinueToNextLevel();
            Next();
            Assert.Equal("Level03", SceneManager.GetActiveScene().name);
            Missions.ActiveEnvironementData.activeLevel = 0;
            HUDGeneralFunctions.Instance.ContinueToNextLevel();
            Engine.Step();
            Assert.Equal("EndStory", SceneManager.GetActiveScene().name);

            // The demo uses the same loading prefab, lands in Level05 and equips weapons 0 and 1.
            Engine.Build(() => new GameObject("Demo").AddComponent<ArmyDemo>().loadingPrefab = prefab);
            Object.FindObjectOfType<ArmyDemo>().StartDemo();
            Next();
            Assert.Equal("Level05", SceneManager.GetActiveScene().name);
            Assert.Equal((0, 1), (WeaponSlots.slot1EquipedWeaponId, WeaponSlots.slot2EquipedWeaponId));
            // The slot is static, so it is set back to 0 after the check.
            WeaponSlots.slot2EquipedWeaponId = 0;
            Assert.Empty(Engine.Exceptions);
        }

        /// <summary>
        /// Waits one second for the preload panel, presses next, then gives the load five seconds.
        /// </summary>
        private static void Next()
        {
            Engine.Run(1f);
            LoadingScreen.Instance.ClickNextButton();
            Engine.Run(5f);
        }
    }
}
