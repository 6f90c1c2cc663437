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
        private static T Get<T>(object target, string field)
        {
            return (T)Inspector.Get(target, field);
        }

        [Fact]
        public void HealthBarAndFilledPackFollowTheDamageAndHealOnce()
        {
            HealthBar bar = null;
            HealthPack pack = null;
            LevelScene level = LevelScene.Load(2, s =>
            {
                bar = Inspector.Fill(s.Hud.AddComponent<HealthBar>());
                pack = Inspector.Fill(s.Hud.AddComponent<HealthPack>());
            });
            LevelStartData.Instance.hasHealthPack = true;
            Engine.Run(0.1f);
            Image fill = Get<Image>(bar, "_healthImageFill");
            Image overlay = Get<Image>(bar, "_lowHealthRedOverlay");
            var glow = Get<GameObject>(pack, "_filledPackGlowObject");
            Assert.Equal(0f, overlay.color.a);
            Assert.False(glow.activeSelf);

            level.Health.Deal(60f);
            Engine.Step();
            Assert.Equal(0.4f, fill.fillAmount, 3);
            Assert.Equal(1f, overlay.color.a);
            Assert.True(glow.activeSelf);
            Engine.Run(1f);
            Assert.Equal(4f / 9f, overlay.color.a, 3);

            pack.ClickButton();
            Engine.Step();
            Assert.Equal(100f, level.Health.Health);
            Assert.False(glow.activeSelf || Get<GameObject>(pack, "_filledPackObject").activeSelf || Get<GameObject>(pack, "_emptyPackObject").activeSelf);
            Assert.InRange(fill.fillAmount, 0.41f, 0.5f);
            Engine.Run(3f);
            Assert.InRange(fill.fillAmount, 0.99f, 1f);
            level.Health.Deal(80f);
            pack.ClickButton();
            Assert.Equal(20f, level.Health.Health);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AnEmptyPackHealsOnlyAfterAFinishedAd()
        {
            HealthPack pack = null;
            LevelScene level = LevelScene.Load(2, s => pack = Inspector.Fill(s.Hud.AddComponent<HealthPack>()));
            Engine.Step();
            var empty = Get<GameObject>(pack, "_emptyPackObject");
            Assert.True(empty.activeSelf);
            level.Health.Deal(50f);
            foreach (var (result, text) in new[] { (ADShowResult.Skipped, "AD was skipped"), (ADShowResult.Failed, "AD failed to load") })
            {
                ADsManager.Instance.Result = result;
                pack.ClickButton();
                Assert.Contains(text, Engine.ActiveTexts());
                Assert.Equal(50f, level.Health.Health);
                Assert.True(empty.activeSelf);
            }
            ADsManager.Instance.Result = ADShowResult.Finished;
            pack.ClickButton();
            Assert.Equal(100f, level.Health.Health);
            Assert.False(empty.activeSelf);
        }

        [Fact]
        public void SalaryEasesAndTheMapFollowsPlayerEnemiesAndCheckpoint()
        {
            Map map = null;
            HUDSalary salary = null;
            CharacterHealth[] enemies = new CharacterHealth[2];
            LevelScene level = LevelScene.Load(2, s =>
            {
                for (int i = 0; i < 2; i++)
                {
                    var enemy = new GameObject("Enemy" + i);
                    enemy.transform.SetParent(s.Enemies.transform);
                    enemy.transform.position = new Vector3(10f * (i + 1), 0f, 0f);
                    enemies[i] = enemy.AddComponent<CharacterHealth>();
                    enemy.AddComponent<AISight>();
                }
                var installer = Object.FindObjectOfType<GameInstaller>();
                Inspector.Set(installer, "_mapEnemyTargetsContainer", s.Enemies.transform);
                Inspector.Set(installer, "_mapCheckpointsContainer", s.Checkpoints[0].transform.parent);
                map = Inspector.Fill(new GameObject("Map", typeof(RectTransform)).AddComponent<Map>());
                map.transform.SetParent(s.Hud.transform);
                salary = Inspector.Fill(s.Hud.AddComponent<HUDSalary>());
            });
            level.Player.transform.eulerAngles = new Vector3(0f, 90f, 0f);
            GameData.Instance.Salary = 12345f;
            Engine.Step();
            Text text = Get<Text>(salary, "_salaryText");
            Assert.Equal("2,058", text.text);
            Engine.Run(2f);
            Assert.Equal("12,345", text.text);

            var image = Get<Transform>(map, "_mapImage");
            Assert.Equal(2, image.childCount);
            Assert.Equal(new Vector3(50f, 0f, 0f), image.GetChild(0).localPosition);
            Assert.Equal(90f, image.localEulerAngles.z, 3);
            Assert.Equal(new Vector3(0f, 50f, 0f), Get<Transform>(map, "_checkpointBlip").localPosition);

            level.Player.transform.position = new Vector3(4f, 0f, -40f);
            enemies[0].Deal(1000f);
            Engine.Run(0.1f);
            Assert.Equal(1, image.childCount);
            Assert.Equal(new Vector3(80f, 200f, 0f), image.GetChild(0).localPosition);
            Assert.Equal(new Vector2(0.51f, 0.4f), ((RectTransform)image).pivot);
            Assert.Equal(155f, Get<Transform>(map, "_checkpointBlip").localPosition.magnitude, 3);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void PopUpTextRisesFadesAndReturnsToItsPoolAndEnemyBarsFollowTheirTarget()
        {
            EnemyHealthBarManager bars = null;
            LevelScene level = LevelScene.Load(2, s =>
            {
                bars = s.Hud.AddComponent<EnemyHealthBarManager>();
                var prefab = Engine.Prefab("EnemyBar", root => Inspector.Fill(root.AddComponent<HUDFilledImage>()));
                Inspector.Set(bars, "_enemyHealthBarPool", Inspector.Set(new Pool(), "_prefab", prefab.AddComponent<PoolObject>()));
            });
            Engine.Step();
            var target = new Vector3(0f, 0f, 20f);
            PopUpTextPanel.Instance.ShowPopUpText(target, "+500", Color.red);
            var popup = PopUpTextPanel.Instance.GetComponentsInChildren<PopUpText>(false).Single();
            float startY = popup.transform.localPosition.y;
            Engine.Run(1f);
            Assert.Contains("+500", Engine.ActiveTexts());
            Assert.True(popup.transform.localPosition.y > startY + 300f);
            Assert.InRange(popup.GetComponent<Text>().color.a, 0.01f, 0.5f);
            Engine.Run(1.1f);
            Assert.False(popup.gameObject.activeSelf);
            PopUpTextPanel.Instance.ShowPopUpText(target, "Again", Color.white);
            Assert.Equal("Again", popup.GetComponent<Text>().text);

            HUDFilledImage bar = bars.GetHealthBar();
            bar.SetTargetTransform(level.Checkpoints[1].transform);
            Engine.Step();
            Assert.Equal(Camera.main.WorldToScreenPoint(level.Checkpoints[1].transform.position), bar.transform.position);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TimerCountsDownInMinutesAndSecondsAlarmsAndHidesWhileLevelTimeCountsUp()
        {
            LevelScene level = LevelScene.Load(2, s => Inspector.Set(s.Level, "_completionTime", 100f));
            Engine.Step();
            Text timer = Get<Text>(HUDTimer.Instance, "_timerText");
            Text played = Get<Text>(level.Hud.GetComponentInChildren<HUDLevelTime>(), "_timeText");
            Assert.Equal("01:39", timer.text);
            Engine.Run(89.5f);
            Assert.Equal(("00:10", Color.white), (timer.text, timer.color));
            Assert.Equal("01:29", played.text);
            Engine.Run(1f);
            Assert.Equal(Color.red, timer.color);
            Engine.Run(10f);
            Assert.False(HUDTimer.Instance.gameObject.activeSelf);
        }

        [Fact]
        public void StandingInAFilledImageTriggerFillsThenCompletesAndLeavingEarlyResets()
        {
            MissionFilledImageTrigger trigger = null;
            HUDFilledImage image = null;
            LevelScene level = LevelScene.Load(2, s =>
            {
                var manager = Inspector.Fill(s.Hud.AddComponent<MissionFilledImageManager>());
                image = Inspector.Fill(Get<HUDFilledImage>(manager, "_hUDFilledImage"));
                trigger = new GameObject("Radio").AddComponent<MissionFilledImageTrigger>();
                trigger.transform.position = new Vector3(20f, 0f, 0f);
                Inspector.Set(trigger, "_completionTime", 1f);
            });
            int completed = 0;
            Get<UnityEngine.Events.UnityEvent>(trigger, "event_OnComplete").AddListener(() => completed++);
            Image fill = Get<Image>(image, "_fillImage");
            Engine.Step();
            level.Player.transform.position = trigger.transform.position;
            Engine.Run(0.5f);
            Assert.True(image.gameObject.activeSelf);
            Assert.InRange(fill.fillAmount, 0.45f, 0.55f);
            level.Player.transform.position = Vector3.zero;
            Engine.Run(0.1f);
            Assert.False(image.gameObject.activeSelf);
            level.Player.transform.position = trigger.transform.position;
            Engine.Run(0.5f);
            Assert.InRange(fill.fillAmount, 0.45f, 0.55f);
            Engine.Run(1f);
            Assert.Equal(1, completed);
            Assert.False(image.gameObject.activeSelf);

            int hidden = 0;
            HUDGeneralFunctions.Instance.ShowBottomPopupText("Find the radio", true, true, () => hidden++);
            Assert.Contains("Find the radio", Engine.ActiveTexts());
            HUDGeneralFunctions.Instance.HideBottomPopupText();
            HUDGeneralFunctions.Instance.HideBottomPopupText();
            Assert.Equal(1, hidden);
            Assert.DoesNotContain("Find the radio", Engine.ActiveTexts());
            Assert.Empty(Engine.Exceptions);
        }
    }
}
