/*
 * Drives the camera in a loaded level 1 scene: following the player in each character camera type,
 * turning on a swipe, obeying look-at and fixed-pose calls, taking the type chosen in the toggle
 * group, and flying a cutscene. TypeOf is the shared read of the current type and AssertFollows
 * the shared test of following.
 */
using DortaTix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using CamType = CommandoX.CameraController.CharacterCameraType;

namespace CommandoX.Tests
{
    public class CameraTests : EngineTest
    {
        /// <summary>
        /// The field is private, so it is read by reflection, and the boxed value is compared with
        /// CamType values.
        /// </summary>
        private static object TypeOf(LevelScene level)
        {
            return Inspector.Get(level.Camera, "_characterCameraType");
        }

        /// <summary>
        /// The camera must stand 10 to 12 units from the player and face it; a dot above 0.97 keeps
        /// the angle under about 14 degrees.
        /// </summary>
        private static void AssertFollows(LevelScene level)
        {
            Vector3 toPlayer = level.Player.transform.position - level.Camera.transform.position;
            Assert.InRange(toPlayer.magnitude, 10f, 12f);
            Assert.True(Vector3.Dot(level.Camera.transform.forward, toPlayer.normalized) > 0.97f);
        }

        [Fact]
        public void CameraFollowsThePlayerInEachCharacterCameraType()
        {
            CameraTestButton button = null;
            LevelScene level = LevelScene.Load(1, l => button = l.Hud.AddComponent<CameraTestButton>());
            var types = new[] { CamType.Default, CamType.Follow, CamType.Follow2, CamType.Follow3 };
            // Ids 3 and 4 both expect Follow3 because the index is capped at 3. Each round moves
            // the player about 11.2 units and allows 2 seconds to catch up.
            for (int id = 0; id < 5; id++)
            {
                Engine.Step();
                button.Click(id);
                level.Player.transform.position += new Vector3(5f, 0f, 10f);
                Engine.Run(2f);
                Assert.Equal(types[System.Math.Min(id, 3)], TypeOf(level));
                AssertFollows(level);
            }
            Assert.Empty(Engine.Exceptions);
        }

        /// <summary>
        /// Gives the camera's angle around the player in degrees, measured from +z toward +x, so +z
        /// reads 0 and +x reads 90.
        /// </summary>
        private static float Heading(LevelScene level)
        {
            Vector3 offset = level.Camera.transform.position - level.Player.transform.position;
            return System.MathF.Atan2(offset.x, offset.z) * Mathf.Rad2Deg;
        }

        [Fact]
        public void SwipeOrbitsLookAtTurnsAndAPoseHolds()
        {
            LevelScene level = LevelScene.Load(1);
            Engine.Run(1f);
            float heading = Heading(level);
            // DeltaAngle wraps the difference into -180..180. Half a second of rightward swipe
            // must turn the heading 30 to 90 degrees negative.
            level.Input.ProvideSwipeInput(Vector2.zero, new Vector2(1f, 0f));
            Engine.Run(0.5f);
            level.Input.ResetInput();
            Engine.Run(0.5f);
            float turned = Heading(level);
            Assert.InRange(Mathf.DeltaAngle(heading, turned), -90f, -30f);
            Engine.Run(1f);
            Assert.InRange(Mathf.DeltaAngle(turned, Heading(level)), -1f, 1f);
            AssertFollows(level);

            var manager = level.Camera.GetComponent<CameraManager>();
            Vector3 point = new Vector3(40f, 0f, 0f);
            manager.SetCameraLookAt(point, 30f, 50f);
            Engine.Run(4f);
            Transform camera = level.Camera.transform;
            // A dot of 0.99 keeps the point within about 8 degrees of view, and the field of view
            // must round to 30.
            Assert.True(Vector3.Dot(camera.forward, (point - camera.position).normalized) > 0.99f);
            Assert.Equal(30f, camera.GetComponent<Camera>().fieldOfView, 0);

            // With a fixed pose, moving the player must leave the camera exactly in place, and a
            // 90-degree yaw faces +x.
            manager.SetCameraToPos(new Vector3(1f, 2f, 3f), Quaternion.Euler(0f, 90f, 0f));
            level.Player.transform.position = new Vector3(0f, 0f, 30f);
            Engine.Run(1f);
            Assert.Equal(new Vector3(1f, 2f, 3f), camera.position);
            Assert.Equal(1f, camera.forward.x, 3);
        }

        [Fact]
        public void ToggleGroupAppliesTheSavedTypeAFrameAfterStartAndSavesAChoice()
        {
            CameraToggleGroup group = null;
            LevelScene level = LevelScene.Load(1, l =>
            {
                group = Inspector.Fill(l.Hud.AddComponent<CameraToggleGroup>());
                Inspector.Set(group, "_toggles", Children<Toggle>(group, 2));
            });
            // The test wires each toggle to OnToggleChange itself, so toggle changes below reach
            // the group.
            var toggles = (Toggle[])Inspector.Get(group, "_toggles");
            foreach (Toggle toggle in toggles)
            {
                toggle.onValueChanged.AddListener(on => group.OnToggleChange());
            }
            var instant = (GameObject)Inspector.Get(group, "_cam1InstantButton");
            PlayerData saved = SavegameManager.Instance.userData.playerData;
            // Saved type 1 is set before the first step. That step still shows Default, and
            // Follow2 appears only after the second.
            saved.activeCameraType = 1;
            Engine.Step();
            Assert.Equal(CamType.Default, TypeOf(level));
            Engine.Step();
            Assert.True(toggles[1].isOn && !toggles[0].isOn);
            Assert.Equal(CamType.Follow2, TypeOf(level));
            Assert.False(instant.activeSelf);

            group.ClickCameraButton1();
            Assert.Equal(0, saved.activeCameraType);
            Assert.Equal(CamType.Default, TypeOf(level));
            Assert.True(instant.activeSelf);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void CutsceneHidesTheHudFliesItsNodesThenReturnsToThePlayer()
        {
            CutSceneNode[] nodes = null;
            LevelScene level = LevelScene.Load(1, l =>
            {
                nodes = Children<CutSceneNode>(new GameObject("Cutscene").AddComponent<CutsceneManager>(), 2);
                nodes[0].transform.position = new Vector3(0f, 5f, -30f);
                nodes[1].transform.position = new Vector3(20f, 5f, -30f);
                nodes[0].delay = 1f;
                nodes[0].camFieldOfView = 80f;
                nodes[1].camFieldOfView = 20f;
                Inspector.Set(nodes[0], "_moveEaseType", EasingEquations.EaseType.easeOutQuad);
            });
            SavegameManager.Instance.userData.playerData.activeCameraType = 1;
            var running = level.Hud.GetComponentInChildren<RunningPanel>();
            var hud = (GameObject)Inspector.Get(running, "_hudPanel");
            Transform camera = level.Camera.transform;
            Engine.Run(0.5f);
            Assert.False(hud.activeSelf || ((GameObject)Inspector.Get(running, "_dialogPanel")).activeSelf);
            Assert.Equal(nodes[0].transform.position, camera.position);
            Engine.Run(1f);
            // Partway along the 20-unit leg, x lies between 8 and 9.5. Later the field of view
            // lies between the nodes' 80 and 20.
            Assert.InRange(camera.position.x, 8f, 9.5f);
            Engine.Run(1.5f);
            Assert.Equal(20f, camera.position.x, 1);
            Assert.InRange(camera.GetComponent<Camera>().fieldOfView, 30f, 40f);

            Engine.Run(8f);
            Assert.True(hud.activeSelf);
            Assert.Equal(0f, Inspector.Get(level.Level, "_levelStartTime"));
            Assert.Equal(CamType.Follow2, TypeOf(level));
            AssertFollows(level);

            int done = 0;
            // The first run's callback starts a second run, so done reaches 1 only when that
            // second run ends.
            level.Camera.MoveCameraVia(nodes, false, () => level.Camera.MoveCameraVia(nodes, false, () => done++));
            Engine.Run(4f);
            Assert.True(done == 0 && level.Camera.IsMovingVia);
            Engine.Run(3f);
            Assert.True(done == 1 && !level.Camera.IsMovingVia);
            Assert.Empty(Engine.Exceptions);
        }
    }
}

