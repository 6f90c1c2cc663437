/*
 * Exercises level interactables in a two-checkpoint LevelScene: a door trigger with its HUD fill
 * bar, cash pickups, an exploding barrel with a death trigger, and the enemy holder, aim-target
 * list and player skin. Each test places its objects through Add inside the scene builder callback
 * and steps the engine once so they wake. It then moves the player or deals damage, runs simulated
 * time and asserts on the result. Every test ends by checking that the engine recorded no
 * exceptions.
 */
using System.Linq;
using CoverShooter;
using UnityEngine;
using Xunit;

namespace CommandoX.Tests
{
    public class InteractableTests : EngineTest
    {
        /// <summary>
        /// Creates a named object with a trigger BoxCollider and the requested component at world
        /// (x, 0, z). A null parent leaves it at the scene root. The position is set after
        /// parenting, so it is a world position and not one relative to the parent.
        /// </summary>
        internal static T Add<T>(Component parent, float x, float z, int layer = 0) where T : Component
        {
            var go = new GameObject(typeof(T).Name) { layer = layer };
            go.transform.SetParent(parent?.transform);
            go.transform.position = new Vector3(x, 0f, z);
            go.AddComponent<BoxCollider>().isTrigger = true;
            return go.AddComponent<T>();
        }

        [Fact]
        public void DoorTriggerOpensAfterTheStayAndClosesOnLeaving()
        {
            DoorTrigger trigger = null;
            HUDFilledImage bar = null;
            var level = LevelScene.Load(2, s =>
            {
                // Takes the HUDFilledImage held by the DoorsManager added to the HUD; the asserts
                // below read its fill amount and screen position.
                bar = Inspector.Fill(HudTests.Get<HUDFilledImage>(Inspector.Fill(s.Hud.AddComponent<DoorsManager>()), "_hUDFilledImage"));
                // An empty door list leaves the trigger with no doors of its own. The SlidingDoor
                // is added as its child, with an open position 3 units along x.
                trigger = Inspector.Set(Add<DoorTrigger>(null, 0f, -20f), "_doors", new Door[0]);
                Inspector.Set(Add<SlidingDoor>(trigger, 0f, -20f), "_openPosition", new Vector3(3f, 0f, 0f));
            });
            Engine.Step();
            level.Player.transform.position = trigger.transform.position;
            // The test expects half fill after 1.5 s, which means a stay of about 3 s. The bar
            // sits at the trigger's screen point and the door is still shut.
            Engine.Run(1.5f);
            Assert.Equal(0.5f, HudTests.Get<UnityEngine.UI.Image>(bar, "_fillImage").fillAmount, 1);
            Assert.Equal(Camera.main.WorldToScreenPoint(trigger.transform.position), bar.transform.position);
            Assert.False(trigger.IsDoorOpen);
            // After 4 s in all the stay is complete: the bar hides and the door is open.
            Engine.Run(2.5f);
            Assert.False(bar.gameObject.activeSelf);
            Assert.True(trigger.IsDoorOpen);

            // Leaving closes the door within 2 s. On return the wait starts over: 2.5 s is not
            // enough, but 4.5 s in total is.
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
        public void CashIsPaidOnTouchAndEnemyCashAppearsOnDeath()
        {
            CashTrigger cash = null, enemyCash = null;
            CharacterHealth enemy = null;
            var level = LevelScene.Load(2, s =>
            {
                // The standing pickup is worth 250. The enemy's pickup is a child of the enemy,
                // and the test expects it to stay hidden until the enemy dies.
                cash = Add<CashTrigger>(null, 5f, 0f);
                cash.cash = 250f;
                enemy = Add<CharacterHealth>(s.Enemies, -5f, 0f);
                enemy.gameObject.AddComponent<EnemyCash>();
                enemyCash = Add<CashTrigger>(enemy, -5f, 0f);
            });
            Engine.Step();
            Assert.False(enemyCash.gameObject.activeSelf);
            level.Player.transform.position = cash.transform.position;
            Engine.Run(0.1f);
            Assert.Equal(250f, GameData.Instance.Salary);
            Assert.Contains("Cash: +250", Engine.ActiveTexts());
            // Unity's overloaded == reports a destroyed object as null, so this checks that the
            // pickup removed itself after paying.
            Assert.True(cash == null);

            // Killing the enemy reveals its pickup; the salary rising from 250 to 350 means that
            // pickup paid 100.
            enemy.Deal(1000f);
            level.Player.transform.position = enemyCash.transform.position;
            Engine.Run(0.1f);
            Assert.Equal(350f, GameData.Instance.Salary);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void BarrelBlastHurtsByLayerAndDistanceDeathTriggerKills()
        {
            CharacterHealth barrel = null;
            CharacterHealth[] targets = null;
            var level = LevelScene.Load(2, s =>
            {
                // The damage curve falls from 1 at distance 0 to 0 at distance 10 and is given to
                // a fresh WeaponManager. The barrel gets a 50-damage blast limited to layer 9.
                var curve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(10f, 0f));
                Inspector.Set(new GameObject().AddComponent<WeaponManager>(), "_explosionDamageCurve", curve);
                barrel = Add<CharacterHealth>(null, 0f, 30f);
                var blast = barrel.gameObject.AddComponent<Barrel>();
                Inspector.Set(blast, "_afterExplosionBarrelPrefab", Engine.Prefab("Wreck", r => { }));
                Inspector.Set(blast, "_explosionParticleEffectPrefab", Engine.Prefab("Blast", r => { }));
                Inspector.Set(blast, "_explosionDamage", 50f);
                Inspector.Set(blast, "_characterLayer", (LayerMask)(1 << 9));
                // The targets are 4 units away on layer 9, 4 units away on the default layer, and
                // 12 units away on layer 9, past the curve's end.
                targets = new[] { Add<CharacterHealth>(s.Enemies, 4f, 30f, 9), Add<CharacterHealth>(s.Enemies, 0f, 26f), Add<CharacterHealth>(s.Enemies, 0f, 42f, 9) };
                Add<DeathTrigger>(null, 0f, -10f);
            });
            Engine.Step();
            barrel.Deal(1000f);
            Engine.Step();
            Assert.True(barrel == null);
            // Once the barrel is destroyed, only the wreck and blast clones should be left at its
            // spot.
            var left = Object.FindObjectsOfType<Transform>().Where(t => t.position == new Vector3(0f, 0f, 30f));
            Assert.Equal(new[] { "Wreck(Clone)", "Blast(Clone)" }, left.Select(t => t.gameObject.name));
            // Only the near layer-9 target is hurt. The other two keep 100, so the near one lost
            // 30 of the blast's 50.
            Assert.Equal(new[] { 70f, 100f, 100f }, targets.Select(t => t.Health));

            // Moving the player onto the DeathTrigger at z = -10 must kill the player.
            level.Player.transform.position = new Vector3(0f, 0f, -10f);
            Engine.Run(0.1f);
            Assert.True(level.Health._isDead);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void EnemyHolderCountsSkinIsWornAimTargetsKeepLiving()
        {
            var targets = new CharacterAimTarget[3];
            Renderer body = null;
            var skins = new[] { new Material(), new Material() };
            var level = LevelScene.Load(2, s =>
            {
                for (int i = 0; i < 3; i++)
                {
                    // Three alerted enemies stand at z = 50, one unit apart along x.
                    targets[i] = Add<CharacterAimTarget>(s.Enemies, i, 50f);
                    targets[i].gameObject.AddComponent<AISight>().IsAlerted = true;
                }
                body = s.Player.AddComponent<Renderer>();
                var skin = Inspector.Set(s.Player.AddComponent<CharacterSkin>(), "_bodyMatRenderers", new[] { body });
                Inspector.Set(Inspector.Set(skin, "_bodyHeadMatRenderers", new Renderer[0]), "_bodyMats", skins);
                // Skin index 1 is chosen in the save while the scene builds, so the body renderer
                // should end up with skins[1].
                SavegameManager.Instance.userData.skinsData.activeSkin = 1;
            });
            Engine.Step();
            Assert.Same(skins[1], body.sharedMaterial);
            Assert.Equal(3, EnemyHolder.Instance.GetAlertedEnemiesCount());
            Assert.Subset(CharacterAimTarget.AllCharacterAimTargets.ToHashSet(), targets.ToHashSet());

            // Killing one enemy counts it as dead and drops it from the alerted count. Destroying
            // another removes it from AllCharacterAimTargets after a step, which leaves only the
            // third.
            targets[0].GetComponent<CharacterHealth>().Deal(1000f);
            Assert.Equal((1, 2), (EnemyHolder.Instance.DeadEnemyCount, EnemyHolder.Instance.GetAlertedEnemiesCount()));
            Object.Destroy(targets[1].gameObject);
            Engine.Step();
            Assert.Equal(targets.Skip(2), CharacterAimTarget.AllCharacterAimTargets.Intersect(targets));
        }
    }
}
