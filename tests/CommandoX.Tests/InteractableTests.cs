using System.Linq;
using CoverShooter;
using UnityEngine;
using Xunit;

namespace CommandoX.Tests
{
    public class InteractableTests : EngineTest
    {
        private static T Add<T>(Transform parent, Vector3 position, int layer = 0) where T : Component
        {
            var go = new GameObject(typeof(T).Name) { layer = layer };
            go.transform.SetParent(parent);
            go.transform.position = position;
            go.AddComponent<BoxCollider>().isTrigger = true;
            return go.AddComponent<T>();
        }

        [Fact]
        public void StayingInADoorTriggerOpensItsDoorsAndLeavingClosesThem()
        {
            DoorTrigger trigger = null;
            HUDFilledImage bar = null;
            LevelScene level = LevelScene.Load(2, s =>
            {
                bar = Inspector.Fill((HUDFilledImage)Inspector.Get(Inspector.Fill(s.Hud.AddComponent<DoorsManager>()), "_hUDFilledImage"));
                trigger = Add<DoorTrigger>(null, new Vector3(0f, 0f, -20f));
                Inspector.Set(trigger, "_doors", new Door[0]);
                var door = new GameObject("Door").AddComponent<SlidingDoor>();
                door.transform.SetParent(trigger.transform, false);
                Inspector.Set(door, "_openPosition", new Vector3(3f, 0f, 0f));
            });
            Engine.Step();
            level.Player.transform.position = trigger.transform.position;
            Engine.Run(1.5f);
            Assert.True(bar.gameObject.activeSelf);
            Assert.InRange(((UnityEngine.UI.Image)Inspector.Get(bar, "_fillImage")).fillAmount, 0.45f, 0.55f);
            Assert.Equal(Camera.main.WorldToScreenPoint(trigger.transform.position), bar.transform.position);
            Assert.False(trigger.IsDoorOpen);
            Engine.Run(2.5f);
            Assert.False(bar.gameObject.activeSelf);
            Assert.True(trigger.IsDoorOpen);

            level.Player.transform.position = Vector3.zero;
            Engine.Run(2f);
            Assert.False(trigger.IsDoorOpen);
            level.Player.transform.position = trigger.transform.position;
            Engine.Run(2.5f);
            Assert.False(trigger.IsDoorOpen);
            Engine.Run(2f);
            Assert.True(trigger.IsDoorOpen);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void CashIsPaidAndPoppedOnTouchAndAnEnemysCashAppearsWhenItDies()
        {
            CashTrigger cash = null, enemyCash = null;
            CharacterHealth enemy = null;
            LevelScene level = LevelScene.Load(2, s =>
            {
                cash = Add<CashTrigger>(null, new Vector3(5f, 0f, 0f));
                cash.cash = 250f;
                enemy = Add<CharacterHealth>(s.Enemies.transform, new Vector3(-5f, 0f, 0f));
                enemy.gameObject.AddComponent<EnemyCash>();
                enemyCash = Add<CashTrigger>(enemy.transform, enemy.transform.position);
            });
            Engine.Step();
            Assert.False(enemyCash.gameObject.activeSelf);
            level.Player.transform.position = cash.transform.position;
            Engine.Run(0.1f);
            Assert.Equal(250f, GameData.Instance.Salary);
            Assert.Contains("Cash: +250", Engine.ActiveTexts());
            Assert.True(cash == null);

            enemy.Deal(1000f);
            Assert.True(enemyCash.gameObject.activeSelf);
            level.Player.transform.position = enemyCash.transform.position;
            Engine.Run(0.1f);
            Assert.Equal(350f, GameData.Instance.Salary);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ABarrelBlastHurtsCharactersOnItsLayerByDistanceAndADeathTriggerKills()
        {
            CharacterHealth barrel = null;
            CharacterHealth[] targets = new CharacterHealth[3];
            LevelScene level = LevelScene.Load(2, s =>
            {
                var weapons = new GameObject("Weapons").AddComponent<WeaponManager>();
                Inspector.Set(weapons, "_explosionDamageCurve", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(10f, 0f)));
                barrel = Add<CharacterHealth>(null, new Vector3(0f, 0f, 30f));
                var blast = barrel.gameObject.AddComponent<Barrel>();
                Inspector.Set(blast, "_afterExplosionBarrelPrefab", Engine.Prefab("Wreck", r => { }));
                Inspector.Set(blast, "_explosionParticleEffectPrefab", Engine.Prefab("Blast", r => { }));
                Inspector.Set(blast, "_explosionDamage", 50f);
                Inspector.Set(blast, "_characterLayer", (LayerMask)(1 << 9));
                targets[0] = Add<CharacterHealth>(s.Enemies.transform, new Vector3(4f, 0f, 30f), 9);
                targets[1] = Add<CharacterHealth>(s.Enemies.transform, new Vector3(0f, 0f, 26f), 0);
                targets[2] = Add<CharacterHealth>(s.Enemies.transform, new Vector3(0f, 0f, 42f), 9);
                Add<DeathTrigger>(null, new Vector3(0f, 0f, -10f));
            });
            Engine.Step();
            barrel.Deal(1000f);
            Engine.Step();
            Assert.True(barrel == null);
            var names = Object.FindObjectsOfType<Transform>().Where(t => t.position == new Vector3(0f, 0f, 30f)).Select(t => t.gameObject.name);
            Assert.Equal(new[] { "Wreck(Clone)", "Blast(Clone)" }, names);
            Assert.Equal(new[] { 70f, 100f, 100f }, System.Array.ConvertAll(targets, t => t.Health));

            level.Player.transform.position = new Vector3(0f, 0f, -10f);
            Engine.Run(0.1f);
            Assert.Equal(0f, level.Health.Health);
            Assert.True(level.Health._isDead);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void EnemyHolderCountsTheDeadAndAlertedSkinAndAimTargetsFollowThePlayerAndTheLiving()
        {
            CharacterHealth[] enemies = new CharacterHealth[3];
            Renderer body = null;
            var skins = new[] { new Material(), new Material() };
            LevelScene level = LevelScene.Load(2, s =>
            {
                for (int i = 0; i < 3; i++)
                {
                    enemies[i] = Add<CharacterAimTarget>(s.Enemies.transform, new Vector3(i, 0f, 50f)).GetComponent<CharacterHealth>();
                    enemies[i].gameObject.AddComponent<AISight>().IsAlerted = true;
                }
                body = s.Player.AddComponent<Renderer>();
                var skin = s.Player.AddComponent<CharacterSkin>();
                Inspector.Set(skin, "_bodyMatRenderers", new[] { body });
                Inspector.Set(skin, "_bodyHeadMatRenderers", new Renderer[0]);
                Inspector.Set(skin, "_bodyMats", skins);
                SavegameManager.Instance.userData.skinsData.activeSkin = 1;
            });
            Engine.Step();
            Assert.Same(skins[1], body.sharedMaterial);
            Assert.Equal(3, EnemyHolder.Instance.GetAlertedEnemiesCount());
            var target = enemies[0].GetComponent<CharacterAimTarget>();
            Assert.Contains(target, CharacterAimTarget.AllCharacterAimTargets);

            enemies[0].Deal(1000f);
            Engine.Step();
            Assert.Equal(1, EnemyHolder.Instance.DeadEnemyCount);
            Assert.Equal(2, EnemyHolder.Instance.GetAlertedEnemiesCount());
            Assert.DoesNotContain(target, CharacterAimTarget.AllCharacterAimTargets);
            target = enemies[1].GetComponent<CharacterAimTarget>();
            Object.Destroy(enemies[1].gameObject);
            Engine.Step();
            Assert.DoesNotContain(target, CharacterAimTarget.AllCharacterAimTargets);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
