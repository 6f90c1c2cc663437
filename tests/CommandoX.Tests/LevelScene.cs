/*
 * Assembles a level scene in code for the engine tests. Load makes sure Main is loaded, registers
 * a builder for "Level01" and asks the engine to load it. Build then creates the player, camera,
 * input, the level with its checkpoints, the enemy holder, the HUD and the Zenject SceneContext.
 * The returned LevelScene is handed out before the scene is built: its fields are filled only when
 * the engine runs the registered builder, so callers step the engine before reading them. BuildHud
 * wires the HUD's private fields through Inspector, reading back the objects that Fill put on each
 * component and passing them on to the components that need them.
 */
using System;
using System.Collections.Generic;
using CommandoX.Start;
using CoverShooter;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace CommandoX.Tests
{
    /// <summary>
    /// A level scene as the game's levels hold it, loaded after the Main scene so that the
    /// game-wide managers live on: the SceneContext with the GameInstaller, the player, the main
    /// camera, the InputController, the Level with its checkpoints, the EnemyHolder and the HUD.
    /// </summary>
    public class LevelScene
    {
        /// <summary>
        /// Set by Build; null until the engine runs the Level01 builder.
        /// </summary>
        public GameObject Player;
        public CharacterHealth Health;
        public CharacterMotor Motor;
        public Level Level;
        /// <summary>
        /// One MissionTrigger per requested checkpoint, ordered by increasing z.
        /// </summary>
        public MissionTrigger[] Checkpoints;
        public EnemyHolder Enemies;
        public GameObject Hud;
        public CameraController Camera;
        public InputController Input;

        /// <summary>
        /// Loads Main (unless it is loaded) and runs a frame, so the save loads, then the level scene "Level01" with the given number of checkpoints (10
        /// units apart along z). <paramref name="extra"/> adds the objects a test needs while the
        /// scene builds, before any Awake.
        /// </summary>
        public static LevelScene Load(int checkpoints = 2, Action<LevelScene> extra = null)
        {
            var scene = new LevelScene();
            // Main is registered, loaded and stepped only when it is not already the active scene.
            if (SceneManager.GetActiveScene().name != "Main")
            {
                Scenes.Register();
                Engine.LoadScene("Main");
                Engine.Step();
            }
            // The builder closes over scene, so the instance returned below is the one whose
            // fields Build fills.
            Engine.RegisterScene("Level01", () => scene.Build(checkpoints, extra));
            Engine.LoadScene("Level01");
            return scene;
        }

        private void Build(int checkpoints, Action<LevelScene> extra)
        {
            // Unity's Camera.main finds the camera through the MainCamera tag given below. The
            // door test relies on that to place its HUD bar.
            Player = new GameObject("Player") { tag = "Player" };
            Health = Player.AddComponent<CharacterHealth>();
            Motor = Player.AddComponent<CharacterMotor>();
            Player.AddComponent<MobileController>();
            Player.AddComponent<BoxCollider>();

            var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
            cameraObject.AddComponent<UnityEngine.Camera>();
            Camera = cameraObject.AddComponent<CameraController>();
            cameraObject.AddComponent<CameraManager>();
            Input = new GameObject("InputController").AddComponent<InputController>();

            // The Level gets the player's transform and, below, the container whose children are
            // the checkpoints.
            Level = Inspector.Set(new GameObject("Level").AddComponent<Level>(), "_player", Player.transform);
            var container = new GameObject("Checkpoints");
            container.transform.SetParent(Level.transform);
            Inspector.Set(Level, "_checkpointsContainer", container.transform);
            Checkpoints = new MissionTrigger[checkpoints];
            for (int i = 0; i < checkpoints; i++)
            {
                var checkpoint = new GameObject("Checkpoint" + i);
                checkpoint.transform.SetParent(container.transform);
                // Checkpoint i sits at z = 10(i + 1), so two checkpoints land at z = 10 and z =
                // 20.
                checkpoint.transform.position = new Vector3(0f, 0f, 10f * (i + 1));
                checkpoint.AddComponent<BoxCollider>().isTrigger = true;
                Checkpoints[i] = checkpoint.AddComponent<MissionTrigger>();
            }
            Enemies = new GameObject("Enemies").AddComponent<EnemyHolder>();

            BuildHud();

            // The SceneContext takes the filled GameInstaller as its only mono installer. Extra
            // runs last, so test objects can use the player, the enemies and the HUD built above.
            var context = new GameObject("SceneContext");
            var installer = Inspector.Fill(context.AddComponent<GameInstaller>());
            Inspector.Set(context.AddComponent<SceneContext>(), "_monoInstallers", new List<MonoInstaller> { installer });
            extra?.Invoke(this);
        }

        private void BuildHud()
        {
            // The HUD needs a RectTransform. Its PopUpTextPanel draws popup texts from a pool of
            // the PopUpText prefab.
            Hud = new GameObject("HUD", typeof(RectTransform));
            Hud.AddComponent<TimeManager>();
            var popUpText = Engine.Prefab("PopUpText", root => root.AddComponent<PopUpText>());
            var pool = Inspector.Set(new DortaTix.Pool(), "_prefab", popUpText.AddComponent<DortaTix.PoolObject>());
            Inspector.Set(Hud.AddComponent<PopUpTextPanel>(), "_popupTextPool", pool);
            var state = Inspector.Fill(Hud.AddComponent<GameStateUI>());
            // The running panel and its HUD and dialog panels are the objects Fill gave the
            // GameStateUI and the RunningPanel. The components that drive them are added onto
            // those same objects.
            var running = (GameObject)Inspector.Get(state, "_runningPanel");
            var runningPanel = Inspector.Fill(running.AddComponent<RunningPanel>());
            var hudPanel = (GameObject)Inspector.Get(runningPanel, "_hudPanel");
            var objectives = Inspector.Fill(hudPanel.AddComponent<HUDObjectivePanel>());
            // Three text and image pairs serve as the objective rows.
            Inspector.Set(objectives, "_objectivesText", EngineTest.Children<Text>(objectives, 3));
            Inspector.Set(objectives, "_objectivesImage", EngineTest.Children<Image>(objectives, 3));
            Inspector.Fill(EngineTest.Child<HUDTimer>(hudPanel.transform));
            Inspector.Fill(hudPanel.AddComponent<HUDLevelTime>());
            var dialogPanel = (GameObject)Inspector.Get(runningPanel, "_dialogPanel");
            var bottomPopup = Inspector.Fill(dialogPanel.AddComponent<BottomPopupText>());

            var gameover = (GameObject)Inspector.Get(state, "_gameoverPanel");
            var fade = Inspector.Fill(gameover.AddComponent<GameoverScreenFade>());
            var content = (GameObject)Inspector.Get(fade, "_contentPanel");
            // The gameover cash texts and button are children of the gameover content panel.
            var cash = Hud.AddComponent<Gameover2XCash>();
            Inspector.Set(cash, "_missionOverEarnedCashText", EngineTest.Child<Text>(content.transform));
            Inspector.Set(cash, "_missionOverWatchADText", EngineTest.Child<Text>(content.transform));
            Inspector.Fill(Inspector.Set(cash, "_missionOverWatchADButton", EngineTest.Child<Button>(content.transform)));
            // HUDGeneralFunctions receives the running panel, the bottom popup, the cash
            // component, a loading prefab, and the gameover title, badge and three objective rows.
            var hud = Hud.AddComponent<HUDGeneralFunctions>();
            Inspector.Set(hud, "_runningPanel", runningPanel);
            Inspector.Set(hud, "_bottomPopupText", bottomPopup);
            Inspector.Set(hud, "_gameover2XCash", cash);
            Inspector.Set(hud, "_loadingPrefab", Engine.Prefab("Loading", root => { }));
            Inspector.Set(hud, "_gameoverTitleText", EngineTest.Child<Text>(content.transform));
            Inspector.Set(hud, "_badgeImage", EngineTest.Child<Image>(content.transform));
            Inspector.Set(hud, "_objectivesText", EngineTest.Children<Text>(content.transform, 3));
            Inspector.Fill(Inspector.Set(hud, "_objectivesImage", EngineTest.Children<Image>(content.transform, 3)));
            // The pause, gameover-AD and gameover panels start hidden, which leaves the running
            // panel active.
            foreach (var panel in new[] { "_pausePanel", "_gameoverADPanel" })
            {
                ((Component)Inspector.Get(state, panel)).gameObject.SetActive(false);
            }
            gameover.SetActive(false);
        }
    }
}
