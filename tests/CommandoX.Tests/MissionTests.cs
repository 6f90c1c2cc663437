using System;
using System.IO;
using CoverShooter;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace CommandoX.Tests
{
    public class MissionTests : EngineTest
    {
        /// <summary>
        /// The player sits in Main (the save loads), then plays Level01. The HUD timer gets an
        /// object of its own (it hides its object at 0) and Gameover2XCash sits on the HUD root,
        /// active from the start, so that its Start takes the salary at the level's start.
        /// </summary>
        internal static LevelScene Play(int checkpoints = 1, Action<LevelScene> extra = null, Action<MissionSelectionData> progress = null)
        {
            Start.Scenes.Register();
            Engine.LoadScene("Main");
            Engine.Step();
            progress?.Invoke(SavegameManager.Instance.userData.missionSelectionData);
            LevelScene level = LevelScene.Load(checkpoints, s =>
            {
                var timer = s.Hud.GetComponentInChildren<HUDTimer>();
                UnityEngine.Object.Destroy(timer);
                Inspector.Fill(LevelScene.Children<HUDTimer>(timer, 1)[0]);
                var hud = s.Hud.GetComponent<HUDGeneralFunctions>();
                var old = (Gameover2XCash)Inspector.Get(hud, "_gameover2XCash");
                var cash = s.Hud.AddComponent<Gameover2XCash>();
                foreach (string f in new[] { "_missionOverEarnedCashText", "_missionOverWatchADText", "_missionOverWatchADButton", "_missionOverWatchADButtonAnimator" })
                {
                    Inspector.Set(cash, f, Inspector.Get(old, f));
                }
                Inspector.Set(hud, "_gameover2XCash", cash);
                UnityEngine.Object.Destroy(old);
                extra?.Invoke(s);
            });
            Engine.Run(0.5f);
            return level;
        }

        /// <summary>An objective (or other part) of the level on an object of its own.</summary>
        internal static T Add<T>(Component parent, int id = 0) where T : Component
        {
            T part = Inspector.Fill(LevelScene.Children<T>(parent, 1)[0]);
            return part is MissionObjective ? Inspector.Set(part, "_objectiveId", id) : part;
        }

        private static MissionSelectionData.EnvironmentData.Level Saved(int environment = 0, int level = 0)
        {
            return SavegameManager.Instance.userData.missionSelectionData.environments[environment].levels[level];
        }

        private static Image[] Marks()
        {
            return (Image[])Inspector.Get(HUDGeneralFunctions.Instance, "_objectivesImage");
        }

        private static Sprite Medal()
        {
            return ((Image)Inspector.Get(HUDGeneralFunctions.Instance, "_badgeImage")).sprite;
        }

        private static void Walk(LevelScene level)
        {
            foreach (MissionTrigger checkpoint in level.Checkpoints)
            {
                level.Player.transform.position = checkpoint.transform.position;
                Engine.Run(0.2f);
            }
        }

        [Fact]
        public void WalkingThroughTheCheckpointsPassesTheMissionAndKeepsTheReward()
        {
            LevelScene level = Play(2, s =>
            {
                Inspector.Set(Add<TimeBasedObjective>(s.Level, 0), "_time", 60f);
                Add<HealthBasedObjective>(s.Level, 2);
                var cash = Add<CashTrigger>(s.Checkpoints[0]);
                cash.cash = 500;
                cash.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            }, d => GameData.Instance.Salary = 5000);
            Assert.Contains("00:59", Engine.ActiveTexts());
            Assert.Contains("Reach the target location", Engine.ActiveTexts());
            Walk(level);
            Engine.Run(4f);

            Assert.Empty(Engine.Exceptions);
            Assert.Equal(Level.Status.Passed, level.Level.MissionStatus);
            var texts = Engine.ActiveTexts();
            Assert.Contains("MISSION   COMPLETED", texts);
            Assert.Contains("500", texts);
            Assert.Contains("Kill the enemy", texts);
            Assert.Equal(new[] { true, false, true }, Array.ConvertAll(Marks(), m => m.sprite == SpriteManager.Instance.ObjectiveCompleted));
            Assert.Same(SpriteManager.Instance.SilverMedal, Medal());
            Assert.Equal(6500, GameData.Instance.Salary);
            Assert.Equal(new[] { true, false, true }, Saved().objectivesCompleted);
            Assert.Equal(LevelSelectButton.ButtonStatus.Silver, Saved().lockStatus);
            Assert.Equal(1, SavegameManager.Instance.userData.missionSelectionData.environments[0].activeLevel);
            Assert.Equal(LevelSelectButton.ButtonStatus.Unlocked, Saved(0, 1).lockStatus);
            Assert.True(File.Exists(Path.Combine(SaveFolder, "Savegame0")));
            Assert.True(Time.timeScale < 0.001f);

            HUDGeneralFunctions.Instance.ContinueToNextLevel();
            Assert.Contains(SceneManager.GetActiveScene().GetRootGameObjects(), g => g.name == "Loading(Clone)");
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
