using System;
using System.Linq;
using CommandoX.Start;
using CoverShooter;
using DortaTix;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace CommandoX.Tests
{
    public class TutorialTests : EngineTest, IDisposable
    {
        private LevelScene _level;
        private TutorialAssistant _t;
        private ReverseMask _mask;
        private CharacterHealth[] _targets;
        private Joystick _look;
        private SwipeInput _swipe;
        private MenuAssistant _home;
        private WeaponPurchaseButton _buy;

        void IDisposable.Dispose()
        {
            MenuAssistant.continueMenuTutorial = MenuAssistant.openMissionsMenuOnStart = false;
            WeaponSlots.slot1EquipedWeaponId = 0;
            Dispose();
        }

        /// <summary>The TutorialCanvas with its hidden ReverseMask, and count mask targets under the parent.</summary>
        private ReverseMaskTarget[] MaskCanvas(Transform parent, int count)
        {
            var canvas = new GameObject("TutorialCanvas", typeof(RectTransform)).AddComponent<TutorialCanvas>();
            _mask = new GameObject("ReverseMask", typeof(RectTransform)).AddComponent<ReverseMask>();
            _mask.transform.SetParent(canvas.transform, false);
            Inspector.Set(Inspector.Set(_mask, "_rectTransform", _mask.transform), "_originalParentTransform", canvas.transform);
            Inspector.Fill(Inspector.Set(_mask, "_maskImages", LevelScene.Children<Image>(_mask, 4)));
            Inspector.Set(canvas, "_reverseMask", _mask).gameObject.SetActive(true);
            _mask.gameObject.SetActive(false);
            var targets = LevelScene.Children<Image>(parent, count).Select(i => new ReverseMaskTarget { target = i.rectTransform }).ToArray();
            Array.ForEach(targets, m => m.target.localPosition = new Vector3(m.target.GetSiblingIndex() * 50f, 0f, 0f));
            return targets;
        }

        /// <summary>The training level: the level scene with the objects the assistant names.</summary>
        private void LoadTraining()
        {
            _level = LevelScene.Load(1, scene =>
            {
                var t = _t = new GameObject("TutorialAssistant").AddComponent<TutorialAssistant>();
                t.cameraManager = scene.Camera.GetComponent<CameraManager>();
                t.inputController = scene.Input;
                t.playerHealth = scene.Health;
                Inspector.Fill(t).movementJoystick.AddComponent<MovementInput>();
                t.aimJoystick.AddComponent<AimInput>();
                _look = new GameObject("LookArea").AddComponent<BodyLookInput>().GetComponent<Joystick>();
                _swipe = new GameObject("SwipeArea").AddComponent<SwipeInput>();
                _swipe.gameObject.AddComponent<CameraSwipeInput>();
                foreach (Transform path in new[] { t.cutSceneNodesContainer1, t.cutSceneNodesContainer2 })
                {
                    foreach (Transform node in LevelScene.Children<CutSceneNode>(path, 2).Select(n => n.transform))
                    {
                        node.position = new Vector3(node.GetSiblingIndex() * 10f, 5f, path == t.cutSceneNodesContainer1 ? 0f : 20f);
                    }
                }
                t.cameraLookAtTargets = new[] { t.transform, t.door.transform, t.enemyHealth.transform };

                var reach = new GameObject("Reach").AddComponent<TriggerBasedObjective>();
                var spot = new GameObject("Spot");
                spot.transform.SetParent(reach.transform, false);
                spot.transform.position = new Vector3(0f, 0f, -5f);
                spot.AddComponent<BoxCollider>().isTrigger = true;
                spot.AddComponent<MissionTrigger>();
                var shoot = new GameObject("Targets").AddComponent<TargetKillObjective>();
                _targets = LevelScene.Children<CharacterHealth>(shoot, 3);
                Inspector.Set(Inspector.Set(Inspector.Set(shoot, "_targets", _targets), "_kills", 3), "_objectiveId", 1);
                var kill = new GameObject("Enemy").AddComponent<KillParticularEnemyObjective>();
                Inspector.Set(Inspector.Set(kill, "_enemy", t.enemyHealth), "_objectiveId", 2);
                t.missionObjectives = new MissionObjective[] { reach, shoot, kill };

                t.door.transform.position = new Vector3(0f, 0f, -15f);
                var gate = new GameObject("Gate").AddComponent<SlidingDoor>();
                Inspector.Set(Inspector.Set(gate, "_openPosition", new Vector3(0f, 4f, 0f)), "_closePosition", Vector3.zero);
                Inspector.Set(t.door, "_doors", new Door[] { gate });
                var doors = Inspector.Set(scene.Hud.AddComponent<DoorsManager>(), "_targetCamera", Camera.main);
                Inspector.Fill(Inspector.Fill(doors).GetComponentInChildren<HUDFilledImage>());
                t.barrel.gameObject.AddComponent<Barrel>();
                t.cashBox.transform.position = new Vector3(0f, 0f, -25f);
                t.cashBox.gameObject.AddComponent<BoxCollider>().isTrigger = true;
                Inspector.Fill(Inspector.Set(scene.Hud.AddComponent<HealthPack>(), "_characterHealth", scene.Health));
                t.maskTargets = MaskCanvas(scene.Hud.transform, 7);
            });
        }

        private static BottomPopupText Popup => HUDGeneralFunctions.Instance.BottomPopupText;

        private static string PopupText => Popup.IsVisible ? Popup.GetComponentInChildren<Text>().text : "";

        /// <summary>Steps frames until the condition holds (at most the given seconds).</summary>
        private static void Until(Func<bool> condition, float seconds = 20f)
        {
            for (float t = 0f; !condition(); t += 1f / 60f)
            {
                Assert.True(t < seconds, "timed out " + string.Join("\n", Engine.Exceptions));
                Engine.Step();
            }
        }

        /// <summary>Waits for the bottom popup with this text, then closes it as its button does.</summary>
        private static void Close(string text)
        {
            Until(() => PopupText != "");
            Assert.StartsWith(text, PopupText);
            HUDGeneralFunctions.Instance.HideBottomPopupText();
            Engine.Run(0.05f);
        }

        private static void Drag(MonoBehaviour stick, float x)
        {
            ((IBeginDragHandler)stick).OnBeginDrag(new PointerEventData());
            ((IDragHandler)stick).OnDrag(new PointerEventData { position = new Vector2(x, 0f), delta = new Vector2(x, 0f) });
        }

        private void Masks(ReverseMaskTarget target)
        {
            Until(() => _mask.IsVisible && _mask.transform.position == target.target.position);
        }

        /// <summary>Plays the lesson as the player does up to the healing step.</summary>
        private void PlayToHealing()
        {
            Close("Welcome back Ace");
            Close("This is basic training");
            Masks(_t.maskTargets[0]);
            Close("Those are the objectives");
            Masks(_t.maskTargets[1]);
            Close("Next movement");
            Drag(_t.movementJoystick.GetComponent<Joystick>(), 30f);
            Engine.Run(0.5f);
            Assert.True(_t.movementJoystickAnimation.activeSelf);
            Drag(_t.movementJoystick.GetComponent<Joystick>(), 60f);
            Until(() => !_t.movementJoystickAnimation.activeSelf && !_mask.IsVisible);
            _level.Player.transform.position = new Vector3(0f, 0f, -5f);
            Until(() => !_t.movementJoystick.activeSelf);
            Assert.Equal(Vector2.zero, _level.Input.MovementInput);

            Close("Next task is target practice");
            Close("Let's start with aiming");
            Masks(_t.maskTargets[3]);
            Drag(_look, 30f);
            Until(() => _t.aimJoystick.activeSelf);
            Masks(_t.maskTargets[4]);
            Close("To shoot");
            Drag(_t.aimJoystick.GetComponent<Joystick>(), 80f);
            Until(() => !_t.aimJoystickAnimation.activeSelf);
            Array.ForEach(_targets, target => target.Deal(1000f));

            Until(() => PopupText == "Swipe to look around." && _t.cameraSwipeAnimation.activeSelf);
            Input.SetAxis("Mouse X", 1f);
            Drag(_swipe, 50f);
            Until(() => !Popup.IsVisible);
            Close("Interactable objects");
            _level.Player.transform.position = _t.door.transform.position;
            Until(() => _t.door.IsDoorOpen);
            Close("Over there is real enemy");
            Masks(_t.maskTargets[5]);
            Assert.Equal("When on low health, Tap on Healthpack button to fill Health.", PopupText);
            HealthPack.FindObjectOfType<HealthPack>().ClickButton();
            Until(() => !_mask.IsVisible && !Popup.IsVisible);
        }

        [Fact]
        public void TheLessonStepsThroughOnThePlayersActionsAndPassesTheMission()
        {
            LoadTraining();
            Drag(_t.movementJoystick.GetComponent<Joystick>(), 60f);
            Until(() => PopupText != "");
            Assert.Equal(new Vector3(10f, 5f, 0f), Camera.main.transform.position);
            Assert.Equal(Vector2.zero, _level.Input.MovementInput);
            _t.movementJoystick.GetComponent<Joystick>().OnEndDrag(null);
            Assert.Equal(45.5f, _level.Health.Health);
            PlayToHealing();
            Close("Go forward and kill the enemy");
            _level.Health.Deal(45f);
            _level.Health.Deal(10f);
            Engine.Step();
            _level.Health.Deal(100f);
            Assert.Equal(45f, _level.Health.Health);
            _t.enemyHealth.Deal(1000f);

            Close("Some objects in the environment can be exploded");
            Assert.True(_t.barrelArrow.activeSelf);
            _t.barrel.Deal(1000f);
            Close("There are many lootboxes");
            _level.Player.transform.position = _t.cashBox.transform.position;
            Until(() => !_t.cashBox);
            Assert.Equal(100, GameData.Instance.Salary, 2);
            Close("Congratulations Ace");
            Assert.Equal(Level.Status.Passed, _level.Level.MissionStatus);
            Assert.Equal(1100, GameData.Instance.Salary, 2);
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialFirstRun"));
            Assert.True(MenuAssistant.continueMenuTutorial);
            Masks(_t.maskTargets[6]);
            Until(() => _t.homeClickLadyDialog.activeSelf);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
