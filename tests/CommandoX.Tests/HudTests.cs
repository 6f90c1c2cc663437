/*
 * Checks the in-level HUD on a loaded level. Each test adds the HUD component under test through
 * the LevelScene.Load setup callback, steps frames and reads private fields through Get. The
 * health bar and pack react to damage dealt to the player, and the salary and map read GameData
 * and the positions of the player, enemies and checkpoints. The popup, timer and filled-image
 * tests check timing, fading, pooling and callbacks that must fire only once.
 */
using System.Linq;
using CoverShooter;
using DortaTix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CommandoX.Tests
{
    public class HudTests : EngineTest
    {
        /// <summary>
        /// Reads a private field by name and casts it; a field of the wrong type makes the cast
        /// throw inside the test.
        /// </summary>
        internal static T Get<T>(object target, string field)
        {
            return (T)Inspector.Get(target, field);
        }

        [Fact]
        public void HealthBarFollowsDamageAndFilledPackHealsOnce()
        {
            HealthBar bar = null;
            HealthPack pack = null;
            var level = LevelScene.Load(2, s =>
            {
                bar = Inspector.Fill(s.Hud.AddComponent<HealthBar>());
                pack = Inspector.Fill(s.Hud.AddComponent<HealthPack>());
            });
            // A filled pack is granted before the first frame.
            LevelStartData.Instance.hasHealthPack = true;
            Engine.Step();
            Image fill = Get<Image>(bar, "_healthImageFill"), overlay = Get<Image>(bar, "_lowHealthRedOverlay");
            var glow = Get<GameObject>(pack, "_filledPackGlowObject");
            // After 40 damage the glow stays off. After 60 in total, health is 40 of 100, so the
            // fill is 0.4, the red overlay is fully opaque and the glow turns on.
            level.Health.Deal(40f);
            Engine.Step();
            Assert.False(glow.activeSelf);
            level.Health.Deal(20f);
            Engine.Step();
            Assert.Equal((0.4f, 1f, true), (fill.fillAmount, overlay.color.a, glow.activeSelf));
            // A second later the overlay has faded to 4/9 alpha.
            Engine.Run(1f);
            Assert.Equal(4f / 9f, overlay.color.a, 3);

            // Using the pack restores 100 health and empties it, while the fill eases up to
            // between 0.41 and 0.5 after one frame. A second click after 80 damage heals nothing,
            // leaving 20.
            pack.ClickButton();
            Engine.Step();
            Assert.Equal(100f, level.Health.Health);
            Assert.False(glow.activeSelf || Get<GameObject>(pack, "_filledPackObject").activeSelf);
            Assert.InRange(fill.fillAmount, 0.41f, 0.5f);
            level.Health.Deal(80f);
            pack.ClickButton();
            Assert.Equal(20f, level.Health.Health);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AnEmptyPackHealsOnlyAfterAFinishedAd()
        {
            HealthPack pack = null;
            // No pack is granted here, so the pack starts empty.
            var level = LevelScene.Load(2, s => pack = Inspector.Fill(s.Hud.AddComponent<HealthPack>()));
            Engine.Step();
            var empty = Get<GameObject>(pack, "_emptyPackObject");
            level.Health.Deal(50f);
            // Skipped and failed ads each show their message and leave 50 health and the empty
            // pack. Only a finished ad heals to 100 and hides the empty pack.
            foreach (var (result, text) in new[] { (ADShowResult.Skipped, "AD was skipped"), (ADShowResult.Failed, "AD failed to load") })
            {
                ADsManager.Instance.Result = result;
                pack.ClickButton();
                Assert.Contains(text, Engine.ActiveTexts());
                Assert.Equal((50f, true), (level.Health.Health, empty.activeSelf));
            }
            ADsManager.Instance.Result = ADShowResult.Finished;
            pack.ClickButton();
            Assert.Equal((100f, false), (level.Health.Health, empty.activeSelf));
        }

        [Fact]
        public void SalaryEasesAndMapTracksEnemiesAndCheckpoint()
        {
            Map map = null;
            HUDSalary salary = null;
            CharacterHealth[] enemies = null;
            var level = LevelScene.Load(2, s =>
            {
                enemies = new[] { InteractableTests.Add<CharacterHealth>(s.Enemies, 10f, 0f), InteractableTests.Add<CharacterHealth>(s.Enemies, 20f, 0f) };
                var installer = Object.FindObjectOfType<GameInstaller>();
                Inspector.Set(installer, "_mapEnemyTargetsContainer", s.Enemies.transform);
                Inspector.Set(installer, "_mapCheckpointsContainer", s.Checkpoints[0].transform.parent);
                map = Inspector.Fill(s.Hud.AddComponent<Map>());
                salary = Inspector.Fill(s.Hud.AddComponent<HUDSalary>());
            });
            level.Player.transform.eulerAngles = new Vector3(0f, 90f, 0f);
            // Salary eases up: the first frame shows 2,058 of 12,345, and 2 s later the full value
            // shows.
            GameData.Instance.Salary = 12345f;
            Engine.Step();
            Assert.Equal("2,058", Get<Text>(salary, "_salaryText").text);
            Engine.Run(2f);
            Assert.Equal("12,345", Get<Text>(salary, "_salaryText").text);

            var image = Get<RectTransform>(map, "_mapImage");
            var checkpoint = Get<Transform>(map, "_checkpointBlip");
            // There are two enemy blips, and the map is turned 90° about z to match the player's
            // 90° yaw; the checkpoint blip starts at (0, 50, 0).
            Assert.Equal((2, 90f), (image.childCount, image.localEulerAngles.z));
            Assert.Equal(new Vector3(0f, 50f, 0f), checkpoint.localPosition);

            // Moving the player and killing enemy 0 leaves one blip at (80, 200, 0), shifts the
            // map pivot to (0.51, 0.4) and puts the checkpoint blip 155 from the centre.
            level.Player.transform.position = new Vector3(4f, 0f, -40f);
            enemies[0].Deal(1000f);
            Engine.Run(0.1f);
            Assert.Equal(new Vector3(80f, 200f, 0f), image.GetChild(0).localPosition);
            Assert.Equal((1, new Vector2(0.51f, 0.4f)), (image.childCount, image.pivot));
            Assert.Equal(155f, checkpoint.localPosition.magnitude, 3);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void PopUpTextRisesFadesIsReusedAndEnemyBarsFollow()
        {
            EnemyHealthBarManager bars = null;
            var level = LevelScene.Load(2, s =>
            {
                bars = s.Hud.AddComponent<EnemyHealthBarManager>();
                var prefab = Engine.Prefab("Bar", root => Inspector.Fill(root.AddComponent<HUDFilledImage>()));
                Inspector.Set(bars, "_enemyHealthBarPool", Inspector.Set(new Pool(), "_prefab", prefab.AddComponent<PoolObject>()));
            });
            Engine.Step();
            // The popup rises more than 300 within a second while fading. After 2.1 s it is
            // inactive, and the next call reuses the same Text object.
            PopUpTextPanel.Instance.ShowPopUpText(Vector3.forward, "+500", Color.red);
            var popup = PopUpTextPanel.Instance.GetComponentsInChildren<PopUpText>(false).Single().GetComponent<Text>();
            float y = popup.transform.localPosition.y;
            Engine.Run(1f);
            Assert.True(popup.transform.localPosition.y > y + 300f);
            Assert.InRange(popup.color.a, 0.01f, 0.5f);
            Engine.Run(1.1f);
            Assert.False(popup.gameObject.activeSelf);
            PopUpTextPanel.Instance.ShowPopUpText(Vector3.forward, "Again", Color.white);
            Assert.Equal("Again", popup.text);

            // A pooled bar follows its target; it is expected at the main camera's screen point of
            // (0, 0, 20), the checkpoint's position.
            HUDFilledImage bar = bars.GetHealthBar();
            bar.SetTargetTransform(level.Checkpoints[1].transform);
            Engine.Step();
            Assert.Equal(Camera.main.WorldToScreenPoint(new Vector3(0f, 0f, 20f)), bar.transform.position);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TimerCountsDownAlarmsAndHidesLevelTimeCountsUp()
        {
            // With 100 s allowed, at 89.5 s the countdown shows 00:10 in white while level time
            // has counted up to 01:29. A second later the countdown turns red, and once the time
            // runs out the timer hides.
            var level = LevelScene.Load(2, s => Inspector.Set(s.Level, "_completionTime", 100f));
            Engine.Step();
            Text timer = Get<Text>(HUDTimer.Instance, "_timerText");
            Engine.Run(89.5f);
            Assert.Equal(("00:10", Color.white), (timer.text, timer.color));
            Assert.Equal("01:29", Get<Text>(level.Hud.GetComponentInChildren<HUDLevelTime>(), "_timeText").text);
            Engine.Run(1f);
            Assert.Equal(Color.red, timer.color);
            Engine.Run(10f);
            Assert.False(HUDTimer.Instance.gameObject.activeSelf);
        }

        [Fact]
        public void FilledImageTriggerCompletesOrResetsPopupHidesOnce()
        {
            MissionFilledImageTrigger trigger = null;
            HUDFilledImage image = null;
            var level = LevelScene.Load(2, s =>
            {
                image = Inspector.Fill(Get<HUDFilledImage>(Inspector.Fill(s.Hud.AddComponent<MissionFilledImageManager>()), "_hUDFilledImage"));
                // The trigger completes after 1 s of standing in it.
                trigger = Inspector.Set(InteractableTests.Add<MissionFilledImageTrigger>(null, 20f, 0f), "_completionTime", 1f);
            });
            int completed = 0, hidden = 0;
            Get<UnityEngine.Events.UnityEvent>(trigger, "event_OnComplete").AddListener(() => completed++);
            Transform player = level.Player.transform;
            Engine.Step();
            // Stays of 0.5 s leave the bar half full, and leaving resets it, so time does not add
            // up across visits. The 1.5 s stay completes, hiding the bar with zero fill, and the
            // event fires only once.
            foreach (float stay in new[] { 0.5f, 0.5f, 1.5f })
            {
                player.position = trigger.transform.position;
                Engine.Run(stay);
                Assert.Equal(stay < 1f, image.gameObject.activeSelf);
                Assert.Equal(stay < 1f ? 0.5f : 0f, Get<Image>(image, "_fillImage").fillAmount, 1);
                player.position = Vector3.zero;
                Engine.Run(0.1f);
                Assert.False(image.gameObject.activeSelf);
            }
            Assert.Equal(1, completed);

            var popup = Get<BottomPopupText>(HUDGeneralFunctions.Instance, "_bottomPopupText");
            popup.ShowPopup("Go", true, () => hidden++);
            Assert.Contains("Go", Engine.ActiveTexts());
            // Hiding twice calls the callback once and removes the text.
            popup.HidePopup();
            popup.HidePopup();
            Assert.Equal(1, hidden);
            Assert.DoesNotContain("Go", Engine.ActiveTexts());

            // Hiding One shows Two from its callback; hiding again counts the second hide.
            HUDGeneralFunctions.Instance.ShowBottomPopupText("One", hideCallback: () => HUDGeneralFunctions.Instance.ShowBottomPopupText("Two", hideCallback: () => hidden++));
            HUDGeneralFunctions.Instance.HideBottomPopupText();
            Assert.Contains("Two", Engine.ActiveTexts());
            HUDGeneralFunctions.Instance.HideBottomPopupText();
            Assert.Equal(2, hidden);
        }
    }
}
