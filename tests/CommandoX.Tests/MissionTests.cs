/*
 * Checks how a level's mission ends by driving the game from the Main scene into a level, then
 * moving the player, hurting characters and reading back the HUD, the salary and the saved
 * mission-selection data. Play is the shared entry point. It loads Main for one frame so the save
 * exists, lets the progress callback edit that save, builds the level through LevelScene.Load and
 * runs half a second. Add puts each objective on its own child object with an id. Those ids index
 * the three-slot objectivesCompleted arrays and the HUD marks that the tests compare. Done, Data,
 * Saved and Result read singletons directly, so they only work after Play.
 */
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
        /// <summary>From Main (the save loads, then <paramref name="progress"/> changes it) into Level01.</summary>
        internal static LevelScene Play(int checkpoints = 1, Action<LevelScene> extra = null, Action<MissionSelectionData> progress = null)
        {
            Start.Scenes.Register();
            Engine.LoadScene("Main");
            // One frame in Main brings up SavegameManager.Instance with its loaded data, and the
            // progress callback on the next line reads it, so this step has to come first.
            Engine.Step();
            progress?.Invoke(SavegameManager.Instance.userData.missionSelectionData);
            LevelScene level = LevelScene.Load(checkpoints, extra);
            // Level clocks count from here. With a 3 s completion time, the HUD reads 00:02 after
            // this half second, as the time-limit test expects.
            Engine.Run(0.5f);
            return level;
        }

        /// <summary>An objective (or other part) of the level on an object of its own.</summary>
        internal static T Add<T>(Component parent, int id = 0) where T : Component
        {
            T part = Inspector.Fill(Child<T>(parent));
            // Only a MissionObjective gets its _objectiveId set. Any other component, such as a
            // BoxCollider or PauseButton, comes back just filled. Ids default to 0, so tests that
            // add several objectives pass 0, 1 and 2 themselves.
            return part is MissionObjective ? Inspector.Set(part, "_objectiveId", id) : part;
        }

        /// <summary>500 cash lying at the first checkpoint.</summary>
        private static void Cash(LevelScene s)
        {
            var cash = Add<CashTrigger>(s.Checkpoints[0]);
            cash.cash = 500;
            // A trigger collider raises Unity trigger events instead of blocking movement, so the
            // player can step into the cash.
            cash.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        }

        private static bool Done(int id) => HUDObjectivePanel.Instance.GetObjectiveStatus(id);

        private static MissionSelectionData Data => SavegameManager.Instance.userData.missionSelectionData;

        private static MissionSelectionData.EnvironmentData.Level Saved(int season = 0, int level = 0) => Data.environments[season].levels[level];

        private static Image Result(string image) => (Image)Inspector.Get(HUDGeneralFunctions.Instance, image);

        /// <summary>
        /// Unity adds a (Clone) suffix to instantiated copies, so a root object named
        /// Loading(Clone) marks a level change that has begun.
        /// </summary>
        private static bool Loading() => Array.Exists(SceneManager.GetActiveScene().GetRootGameObjects(), g => g.name == "Loading(Clone)");

        private static void Walk(LevelScene level)
        {
            // The player stands on each checkpoint in order for 0.2 s. The tests expect reaching
            // the last one to end the mission unless compulsory objectives are still open.
            foreach (MissionTrigger checkpoint in level.Checkpoints)
            {
                level.Player.transform.position = checkpoint.transform.position;
                Engine.Run(0.2f);
            }
        }

        [Fact]
        public void WalkingThroughTheCheckpointsPassesTheMissionAndKeepsTheReward()
        {
            // Objective 0 has a 60 s limit that the quick walk beats, and objective 2 judges
            // health while the player takes no damage. Id 1 has no objective at all. So the marks
            // and the save read true, false, true, and two of three give silver.
            LevelScene level = Play(2, s =>
            {
                Inspector.Set(Add<TimeBasedObjective>(s.Level, 0), "_time", 60f);
                Add<HealthBasedObjective>(s.Level, 2);
                Cash(s);
            }, d => GameData.Instance.Salary = 5000);
            GameData.Instance.PremiumMode = true;
            Walk(level);
            Engine.Run(4f);

            Assert.Empty(Engine.Exceptions);
            var texts = Engine.ActiveTexts();
            Assert.Contains("MISSION   COMPLETED", texts);
            Assert.Contains("500<color=white>  x2</color>", texts);
            Assert.Contains("Kill the enemy", texts);
            var marks = (Image[])Inspector.Get(HUDGeneralFunctions.Instance, "_objectivesImage");
            Assert.Equal(new[] { true, false, true }, Array.ConvertAll(marks, m => m.sprite == SpriteManager.Instance.ObjectiveCompleted));
            Assert.Same(SpriteManager.Instance.SilverMedal, Result("_badgeImage").sprite);
            // 5000 set before the level, plus 500 cash doubled by premium mode to 1000, plus a
            // further 1000 on passing, gives 7000.
            Assert.Equal(5000 + 500 * 2 + 1000, GameData.Instance.Salary, 1);
            Assert.Equal(new[] { true, false, true }, Saved().objectivesCompleted);
            Assert.Equal(LevelSelectButton.ButtonStatus.Silver, Saved().lockStatus);
            Assert.True(Data.environments[0].activeLevel == 1 && Saved(0, 1).lockStatus == LevelSelectButton.ButtonStatus.Unlocked);
            Assert.True(File.Exists(Path.Combine(SaveFolder, "Savegame0")));
            Assert.True(Time.timeScale < 0.001f);

            HUDGeneralFunctions.Instance.ContinueToNextLevel();
            // Continuing starts the loading transition and restores timeScale from near zero to 1.
            Assert.True(Loading() && Time.timeScale == 1f);
        }

        [Fact]
        public void CompulsoryObjectivesPassTheMissionOnceAllAreComplete()
        {
            CharacterHealth[] enemies = null;
            LevelScene level = Play(1, s =>
            {
                enemies = Children<CharacterHealth>(s.Enemies, 3);
                var trigger = Add<BoxCollider>(Add<TriggerBasedObjective>(s.Level, 0));
                trigger.isTrigger = true;
                trigger.transform.position = new Vector3(50f, 0f, 0f);
                trigger.gameObject.AddComponent<MissionTrigger>();
                Inspector.Set(Add<KillParticularEnemyObjective>(s.Level, 1), "_enemy", enemies[0]);
                var targets = Inspector.Set(Add<TargetKillObjective>(s.Level, 2), "_targets", enemies);
                Inspector.Set(targets, "_kills", 2);
                // With every objective compulsory, the last checkpoint no longer passes the
                // mission. It waits for the trigger at x = 50 and for two kills among the three
                // targets.
                Inspector.Set(s.Level, "_compulsoryObjectives", s.Level.GetComponentsInChildren<MissionObjective>());
            }, d => d.environments[0].levels[0].objectivesCompleted[0] = true);
            Assert.True(Done(0));
            Walk(level);
            enemies[0].Deal(100f);
            Engine.Step();
            Assert.True(Done(1) && !Done(2));
            level.Player.transform.position = new Vector3(50f, 0f, 0f);
            Engine.Run(0.2f);
            // Still running, because killing enemies[0] is only one of the two target kills.
            Assert.Equal(Level.Status.Running, level.Level.MissionStatus);

            enemies[2].Deal(100f);
            Engine.Run(0.2f);
            Assert.Equal(Level.Status.Passed, level.Level.MissionStatus);
            Assert.Same(SpriteManager.Instance.GoldMedal, Result("_badgeImage").sprite);
        }

        [Fact]
        public void EndOfMissionObjectivesJudgeTheRunAsItEnds()
        {
            CharacterHealth[] enemies = null;
            // The end judges each objective. The 1 s limit has run out before the walk (0.5 s in
            // Play plus 1 s), both kills meet objective 1, and 60 damage fails the health
            // objective. That gives false, true, false and bronze.
            LevelScene level = Play(1, s =>
            {
                enemies = Children<CharacterHealth>(s.Enemies, 2);
                Inspector.Set(Add<TimeBasedObjective>(s.Level, 0), "_time", 1f);
                Inspector.Set(Add<KillEnemyBasedObjective>(s.Level, 1), "_kills", 2);
                Add<HealthBasedObjective>(s.Level, 2);
            });
            enemies[0].Deal(100f);
            Engine.Step();
            Assert.False(Done(1));
            enemies[1].Deal(100f);
            level.Health.Deal(60f);
            Engine.Run(1f);
            Assert.True(Done(1));
            Walk(level);

            Assert.Equal(new[] { false, true, false }, Saved().objectivesCompleted);
            Assert.Same(SpriteManager.Instance.BronzeMedal, Result("_badgeImage").sprite);
        }

        [Fact]
        public void RunningPastTheTimeLimitFailsTheMissionAndKeepsTheObjectivesDone()
        {
            CharacterHealth enemy = null;
            // With a 3 s limit, the HUD reads 00:02 after Play. After 2.4 s more, at 2.9 s, the
            // mission is still running. The next 4 s pass the limit and fail it.
            LevelScene level = Play(1, s =>
            {
                Inspector.Set(s.Level, "_completionTime", 3f);
                enemy = Child<CharacterHealth>(s.Enemies);
                Inspector.Set(Add<KillParticularEnemyObjective>(s.Level, 1), "_enemy", enemy);
            });
            Assert.Contains("00:02", Engine.ActiveTexts());
            enemy.Deal(100f);
            Engine.Run(2.4f);
            Assert.Equal(Level.Status.Running, level.Level.MissionStatus);
            Engine.Run(4f);

            Assert.Empty(Engine.Exceptions);
            Assert.Contains("MISSION   FAILED", Engine.ActiveTexts());
            Assert.False(Result("_badgeImage").gameObject.activeSelf);
            // Failing pays nothing and leaves activeLevel at 0, yet the save is written with
            // objective 1 still marked done.
            Assert.True(GameData.Instance.Salary < 1f && Data.environments[0].activeLevel == 0);
            Assert.Equal(new[] { false, true, false }, Saved().objectivesCompleted);
            Assert.True(File.Exists(Path.Combine(SaveFolder, "Savegame0")));
        }

        [Fact]
        public void DyingAsTheLastCheckpointIsReachedOnlyFailsTheMission()
        {
            LevelScene level = Play();
            int ends = 0;
            level.Level.event_BeforeMissionComplete.AddListener(passed => ends++);
            level.Player.transform.position = level.Checkpoints[0].transform.position;
            // With one checkpoint, standing on it is reaching the last one. Lethal damage in the
            // same frame must end the mission exactly once, as a failure.
            level.Health.Deal(1000f);
            Engine.Run(1f);
            Assert.Equal(1, ends);
            Assert.Equal(Level.Status.Failed, level.Level.MissionStatus);
            Assert.True(GameData.Instance.Salary < 1f && Data.environments[0].activeLevel == 0);
        }

        [Fact]
        public void CashEarnedIsDoubledOnceByAFinishedAdAndTheButtonsLeave()
        {
            // Passing with 500 cash gives 1500 before any ad. A skipped or failed ad only shows a
            // message. A finished ad adds the 500 again for 2000, shows x2 and disables its
            // button.
            LevelScene level = Play(1, Cash);
            Walk(level);
            Engine.Run(4f);
            var cash = level.Hud.GetComponent<Gameover2XCash>();
            Assert.Contains("500", Engine.ActiveTexts());
            ADsManager.Instance.Result = ADShowResult.Skipped;
            cash.ClickWatchAD2XButton();
            Assert.Contains("AD was skipped", Engine.ActiveTexts());
            ADsManager.Instance.Result = ADShowResult.Failed;
            cash.ClickWatchAD2XButton();
            Assert.Contains("AD failed to load", Engine.ActiveTexts());
            Assert.Equal(1500f, GameData.Instance.Salary, 1);
            ADsManager.Instance.Result = ADShowResult.Finished;
            cash.ClickWatchAD2XButton();
            Assert.Equal(2000f, GameData.Instance.Salary, 1);
            Assert.Contains("500<color=white>  x2</color>", Engine.ActiveTexts());
            Assert.False(((Button)Inspector.Get(cash, "_missionOverWatchADButton")).interactable);

            HUDGeneralFunctions.Instance.RestartLevel();
            Assert.True(Loading() && Data.environments[0].activeLevel == 0);
            HUDGeneralFunctions.Instance.LoadMenu();
            Engine.Step();
            Assert.True(SceneManager.GetActiveScene().name == "Main" && Time.timeScale == 1f);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ASeasonsLastLevelOpensTheNextSeasonWithTheStarsAndTheLastWrapsToTheFirst()
        {
            LevelScene level = Play(1, null, d => d.environments[0].activeLevel = 2);
            Walk(level);
            // Passing without all three objectives keeps season 0 and level 2 as the active ones.
            Assert.True(Data.activeEnvironment == 0 && Data.ActiveEnvironementData.activeLevel == 2);

            Saved().objectivesCompleted = new[] { true, true, true };
            level.Level.PassMission();
            Assert.True(Data.activeEnvironment == 1 && Data.ActiveEnvironementData.activeLevel == 0);
            Assert.Equal(LevelSelectButton.ButtonStatus.Unlocked, Saved(1, 0).lockStatus);
            // Passing from season 1, level 1 wraps round to season 0, level 0.
            Data.environments[1].activeLevel = 1;
            level.Level.PassMission();
            Assert.True(Data.activeEnvironment == 0 && Data.ActiveEnvironementData.activeLevel == 0);

            HUDGeneralFunctions.Instance.ContinueToNextLevel();
            Engine.Step();
            // After the wrap, continuing goes to Main with the missions menu set to open on start.
            Assert.True(SceneManager.GetActiveScene().name == "Main" && MenuAssistant.openMissionsMenuOnStart);
        }
    }
}
