/*
 * Tests the Main scene's mission selection. BuildMissions places a season panel with one level
 * button template and a MissionSelectPanel with five title texts, six line images and a lock
 * dialog, all reached through private fields. Part and On read a level button's private fields on
 * whichever SeasonPanel is in the scene, so the checks follow the panel after it switches seasons.
 * The tests cover what is shown for the active season, buying a locked level with salary, sliding
 * between seasons, and whether the chosen season and level come back after a restart.
 */
using System;
using CommandoX.Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CommandoX.Tests
{
    public class MissionSelectTests : EngineTest
    {
        /// <summary>
        /// Set inside BuildMissions each time a test builds the scene.
        /// </summary>
        private MissionSelectPanel _panel;
        private Text[] _titles;
        private GameObject[] _lines;
        private LevelLockDialog _lockDialog;

        /// <summary>
        /// Read from the save each time, so it follows whichever SavegameManager instance is
        /// current.
        /// </summary>
        private MissionSelectionData Missions => SavegameManager.Instance.userData.missionSelectionData;

        // The Main scene's missions panel: a season panel with one level button template.
        private void BuildMissions()
        {
            Engine.Build(() =>
            {
                Scenes.BuildMain();
                var root = new GameObject("Missions", typeof(RectTransform));
                var season = new GameObject("Season", typeof(RectTransform));
                season.transform.SetParent(root.transform, false);
                var seasonPanel = season.AddComponent<SeasonPanel>();
                seasonPanel.panel = (RectTransform)season.transform;
                // Fill is applied to the season panel and then again to the environmentLock it
                // holds afterwards.
                Inspector.Fill(Inspector.Fill(seasonPanel).environmentLock);
                seasonPanel.buttonsContainer.gameObject.AddComponent<VerticalLayoutGroup>();
                // The template button, its three objective texts and its three objective images
                // are set through private fields.
                var button = new GameObject("Level", typeof(RectTransform)).AddComponent<LevelSelectButton>();
                button.transform.SetParent(seasonPanel.buttonsContainer, false);
                Inspector.Set(button, "_button", button.GetComponent<Button>());
                Inspector.Set(button, "_objectiveText", Children<Text>(button, 3));
                Inspector.Fill(Inspector.Set(button, "_objectiveImage", Children<Image>(button, 3)));

                _panel = root.AddComponent<MissionSelectPanel>();
                _lockDialog = Scenes.Dialog<LevelLockDialog>(root.transform);
                // Five titles and six line images; the asserts below show that title 2 holds the
                // shown season's name.
                _titles = Children<Text>(_panel, 5);
                _lines = Array.ConvertAll(Children<Image>(_panel, 6), i => i.gameObject);
                Inspector.Set(_panel, "_seasonPanelObject", season);
                Inspector.Set(_panel, "_titleTexts", _titles);
                Inspector.Set(_panel, "_titleImages", Array.ConvertAll(Children<Image>(_panel, 5), i => i.gameObject));
                Inspector.Set(_panel, "_titleLineImages", _lines);
                Inspector.Fill(Inspector.Set(_panel, "_levelLockDialog", _lockDialog));
            });
            // One step lets the built scene wake before a test runs more frames.
            Engine.Step();
        }

        /// <summary>
        /// Looked up on every use, so it finds whichever SeasonPanel exists after a rebuild.
        /// </summary>
        private static SeasonPanel Shown => UnityEngine.Object.FindObjectOfType<SeasonPanel>();

        private static T Part<T>(int level, string field)
        {
            return (T)Inspector.Get(Shown.levelSelectButtons[level], field);
        }

        /// <summary>
        /// True when the named image of that level button is active; by default this is the
        /// selection highlight.
        /// </summary>
        private static bool On(int level, string field = "_selectionImage")
        {
            return Part<Image>(level, field).gameObject.activeSelf;
        }

        [Fact]
        public void MissionsShowTheActiveSeasonAndALockedLevelIsBoughtWithSalary()
        {
            BuildMissions();
            Engine.Step();
            var texts = Engine.ActiveTexts();
            // Titles 2 and 3 hold seasons 1 and 2, and only the line at index 3 is on. Level 1 is
            // locked, level 0 is selected, button 3 is hidden and the list is scrolled to the top.
            Assert.Equal(new[] { "", "", "Season  1 :  Desert", "Season  2 :  Jungle", "" }, Array.ConvertAll(_titles, t => t.text));
            Assert.Equal(new[] { false, false, false, true, false, false }, Array.ConvertAll(_lines, l => l.activeSelf));
            Assert.Contains("REACH THE TARGET LOCATION", texts);
            Assert.DoesNotContain("REACH THE OUTPOST", texts);
            Assert.True(On(1, "_lockImage"));
            Assert.True(On(0));
            Assert.False(Shown.levelSelectButtons[3].gameObject.activeSelf);
            Assert.Equal(1f, Shown.scrollRect.verticalNormalizedPosition);
            Assert.False(Shown.environmentLock.lockPanel.activeSelf);

            // With 6,000 salary and a 5,000 price, the purchase leaves 1,000, unlocks level 1 and
            // moves the selection to it.
            GameData.Instance.Salary = 6000;
            Shown.levelSelectButtons[1].GetComponent<Button>().onClick.Invoke();
            Assert.True(_lockDialog.gameObject.activeSelf);
            Assert.Contains("Outpost Locked", Engine.ActiveTexts());
            Assert.Contains("5,000", Engine.ActiveTexts());
            _lockDialog.UnlockButtonClick();
            Engine.Step();
            Assert.Equal(1000f, GameData.Instance.Salary);
            Assert.Equal(LevelSelectButton.ButtonStatus.Unlocked, Missions.environments[0].levels[1].lockStatus);
            Assert.Equal(1, Missions.ActiveEnvironementData.activeLevel);
            Assert.False(On(0));
            Assert.True(On(1));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void SeasonsSlideToTheirEndsShowLocksAndMedalsAndShortSalaryBuysNothing()
        {
            BuildMissions();
            Engine.Step();
            // After a few frames, gold on level 0 shows the gold medal and the locked level 1
            // shows the locked medal.
            Missions.environments[0].levels[0].lockStatus = LevelSelectButton.ButtonStatus.Gold;
            Engine.Run(0.2f);
            Assert.Same(SpriteManager.Instance.GoldMedal, Part<Image>(0, "_medalImage").sprite);
            Assert.Same(SpriteManager.Instance.LockedMedal, Part<Image>(1, "_medalImage").sprite);
            var left = (Button)Inspector.Get(_panel, "_leftButton");
            var right = (Button)Inspector.Get(_panel, "_rightButton");
            // In the first season the left arrow is disabled and the right one is enabled.
            Assert.False(left.interactable);
            Assert.True(right.interactable);

            // Completing objective 2 of the second season's first level shows it green with the
            // completed sprite once the slide finishes.
            Missions.environments[1].levels[0].objectivesCompleted[2] = true;
            _panel.EnvironmentRightButtonClick();
            Engine.Run(0.6f);
            Assert.Equal("Season  2 :  Jungle", _titles[2].text);
            Assert.Same(SpriteManager.Instance.ObjectiveCompleted, Part<Image[]>(0, "_objectiveImage")[2].sprite);
            Assert.Equal(Color.green, Part<Text[]>(0, "_objectiveText")[2].color);
            Assert.True(left.interactable);
            Assert.False(right.interactable);
            Assert.Contains("River Camp", Engine.ActiveTexts());
            // The second season shows its lock panel with a stars text of 3.
            Assert.True(Shown.environmentLock.lockPanel.activeSelf);
            Assert.Equal("3", Shown.environmentLock.starsText.text);

            // 9,999 is one short of the 10,000 price, so unlocking changes neither the salary, the
            // lock status nor the active season.
            GameData.Instance.Salary = 9999;
            Shown.levelSelectButtons[0].GetComponent<Button>().onClick.Invoke();
            Assert.Contains("River Camp Locked", Engine.ActiveTexts());
            Assert.Contains("10,000", Engine.ActiveTexts());
            _lockDialog.UnlockButtonClick();
            Assert.Equal(9999f, GameData.Instance.Salary);
            Assert.Equal(LevelSelectButton.ButtonStatus.Locked, Missions.environments[1].levels[0].lockStatus);
            Assert.Equal(0, Missions.activeEnvironment);

            // Choosing an unlocked level of the shown season makes that season and that level
            // active.
            Missions.environments[1].levels[1].lockStatus = LevelSelectButton.ButtonStatus.Unlocked;
            Shown.levelSelectButtons[1].GetComponent<Button>().onClick.Invoke();
            Assert.Equal(1, Missions.activeEnvironment);
            Assert.Equal(1, Missions.ActiveEnvironementData.activeLevel);

            _panel.EnvironmentLeftButtonClick();
            Engine.Run(0.6f);
            Assert.Equal("Season  1 :  Desert", _titles[2].text);
            Assert.False(left.interactable);
            Assert.Empty(Engine.Exceptions);

            // After losing focus and restarting, the rebuilt panel opens on season 2 with level 1
            // selected and the list scrolled to the bottom.
            Engine.SendApplicationFocus(false);
            Restart();
            BuildMissions();
            Engine.Step();
            Assert.Equal("Season  2 :  Jungle", _titles[2].text);
            Assert.True(On(1));
            Assert.Equal(0f, Shown.scrollRect.verticalNormalizedPosition);
        }
    }
}
