/*
 * These xUnit tests drive the game engine frame by frame to check the tutorial. LoadTraining and
 * LoadHome build their scenes in callbacks. Those callbacks fill the fields that the helpers and
 * tests read afterwards. The helpers play the lesson the way a player would: they close popups,
 * wait for the reverse mask to sit over a given target, drag joysticks and teleport the player
 * onto triggers. Each test must call LoadTraining or LoadHome before any helper, because the
 * helpers read the fields those methods set.
 */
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
        /// <summary>
        /// Assigned inside the level's build callback, so it is only valid after LoadTraining.
        /// </summary>
        private LevelScene _level;
        private TutorialAssistant _assistant;
        /// <summary>
        /// Set by MaskCanvas; when a scene is built again, this points at the newest mask.
        /// </summary>
        private ReverseMask _mask;
        /// <summary>
        /// The three characters the target-practice objective counts; PlayToHealing kills all of
        /// them.
        /// </summary>
        private CharacterHealth[] _targets;
        private GameObject _look;
        private GameObject _swipe;
        private MenuAssistant _home;
        private WeaponPurchaseButton _buy;

        /// <summary>
        /// MenuAssistant's two flags and the equipped slot id are static, so they are cleared here
        /// to keep them from leaking into the next test; the Dispose call at the end runs the one
        /// inherited from EngineTest.
        /// </summary>
        void IDisposable.Dispose()
        {
            MenuAssistant.continueMenuTutorial = MenuAssistant.openMissionsMenuOnStart = false;
            WeaponSlots.slot1EquipedWeaponId = 0;
            Dispose();
        }

        /// <summary>The TutorialCanvas, its hidden ReverseMask, and mask targets under the parent.</summary>
        private ReverseMaskTarget[] MaskCanvas(Transform parent, int count)
        {
            var canvas = new GameObject("TutorialCanvas", typeof(RectTransform)).AddComponent<TutorialCanvas>();
            _mask = new GameObject("ReverseMask", typeof(RectTransform)).AddComponent<ReverseMask>();
            _mask.transform.SetParent(canvas.transform, false);
            // Inspector.Set returns the object it was given, which is what lets these
            // private-field assignments chain.
            Inspector.Set(Inspector.Set(_mask, "_rectTransform", _mask.transform), "_originalParentTransform", canvas.transform);
            Inspector.Fill(Inspector.Set(_mask, "_maskImages", Children<Image>(_mask, 4)));
            Inspector.Set(canvas, "_reverseMask", _mask);
            // The mask starts hidden, so IsVisible only turns true once the assistant shows it.
            _mask.gameObject.SetActive(false);
            var targets = Children<Image>(parent, count).Select(i => new ReverseMaskTarget { target = i.rectTransform }).ToArray();
            // Each target is placed 50 units along x per sibling index, for example index 3 at
            // x=150. Distinct positions let Masks tell which target the mask covers.
            Array.ForEach(targets, m => m.target.localPosition = new Vector3(m.target.GetSiblingIndex() * 50f, 0f, 0f));
            return targets;
        }

        /// <summary>The training level: the level scene with the objects the assistant names.</summary>
        private void LoadTraining()
        {
            // Level 1 loads with this callback adding the objects the assistant refers to, before
            // the tests read any field.
            _level = LevelScene.Load(1, scene =>
            {
                var assistant = _assistant = new GameObject("TutorialAssistant").AddComponent<TutorialAssistant>();
                assistant.cameraManager = scene.Camera.GetComponent<CameraManager>();
                assistant.inputController = scene.Input;
                assistant.playerHealth = scene.Health;
                // Fill has to supply the assistant's object references, because movementJoystick
                // and the other members are used right after it.
                Inspector.Fill(assistant).movementJoystick.AddComponent<MovementInput>();
                assistant.aimJoystick.AddComponent<AimInput>();
                _look = new GameObject("LookArea", typeof(BodyLookInput));
                _swipe = new GameObject("SwipeArea", typeof(SwipeInput), typeof(CameraSwipeInput));
                // The second node of both cut-scene paths sits at (10,5,0); the main test checks
                // that the camera ends there during the intro.
                foreach (Transform path in new[] { assistant.cutSceneNodesContainer1, assistant.cutSceneNodesContainer2 })
                {
                    Children<CutSceneNode>(path, 2)[1].transform.position = new Vector3(10f, 5f, 0f);
                }
                assistant.cameraLookAtTargets = new[] { assistant.transform, assistant.door.transform, assistant.enemyHealth.transform };

                // The reach objective's trigger is at z=-5, and PlayToHealing teleports the player
                // onto it to complete the movement step.
                var reach = new GameObject("Reach").AddComponent<TriggerBasedObjective>();
                var spot = Child<BoxCollider>(reach);
                spot.isTrigger = true;
                spot.gameObject.AddComponent<MissionTrigger>();
                spot.transform.position = Vector3.back * 5f;
                var shoot = new GameObject("Targets").AddComponent<TargetKillObjective>();
                _targets = Children<CharacterHealth>(shoot, 3);
                // Three kills are required, one for each target in _targets.
                Inspector.Set(Inspector.Set(Inspector.Set(shoot, "_targets", _targets), "_kills", 3), "_objectiveId", 1);
                var kill = new GameObject("Enemy").AddComponent<KillParticularEnemyObjective>();
                Inspector.Set(Inspector.Set(kill, "_enemy", assistant.enemyHealth), "_objectiveId", 2);
                // Index 2 is the enemy fight; WithoutAThirdObjectiveTheFightIsSkipped nulls this
                // slot.
                assistant.missionObjectives = new MissionObjective[] { reach, shoot, kill };

                // Door at z=-15 and cash box at z=-25; the tests move the player onto these
                // positions to trigger them.
                assistant.door.transform.position = Vector3.back * 15f;
                var gate = new GameObject("Gate").AddComponent<SlidingDoor>();
                Inspector.Set(gate, "_openPosition", Vector3.up);
                Inspector.Set(assistant.door, "_doors", new Door[] { gate });
                var doors = Inspector.Set(scene.Hud.AddComponent<DoorsManager>(), "_targetCamera", Camera.main);
                Inspector.Fill(Inspector.Fill(doors).GetComponentInChildren<HUDFilledImage>());
                assistant.barrel.gameObject.AddComponent<Barrel>();
                assistant.cashBox.transform.position = Vector3.back * 25f;
                assistant.cashBox.gameObject.AddComponent<BoxCollider>().isTrigger = true;
                Inspector.Fill(Inspector.Set(scene.Hud.AddComponent<HealthPack>(), "_characterHealth", scene.Health));
                // Seven targets: PlayToHealing uses indices 0, 1, 3, 4 and 5, and the main test
                // uses 6 after the mission passes.
                assistant.maskTargets = MaskCanvas(scene.Hud.transform, 7);
            });
        }

        private static BottomPopupText Popup => HUDGeneralFunctions.Instance.BottomPopupText;

        /// <summary>
        /// Gives an empty string while the popup is hidden, so a comparison with "" means that no
        /// popup is up.
        /// </summary>
        private static string PopupText => Popup.IsVisible ? Popup.GetComponentInChildren<Text>().text : "";

        /// <summary>
        /// Checks the condition before every frame, so a condition that is already true costs no
        /// steps. It fails after 1200 frames and lists any engine exceptions in the message.
        /// </summary>
        private static void Until(Func<bool> condition)
        {
            for (int frame = 0; !condition(); frame++)
            {
                Assert.True(frame < 1200, "timed out " + string.Join("\n", Engine.Exceptions));
                Engine.Step();
            }
        }

        /// <summary>Waits for the popup with this text; closes it as its button does.</summary>
        private static void Close(string text)
        {
            // Waits for any popup, then checks only the start of its text, because the expected
            // strings are prefixes.
            Until(() => PopupText != "");
            Assert.StartsWith(text, PopupText);
            HUDGeneralFunctions.Instance.HideBottomPopupText();
            // A short run after hiding the popup lets the assistant move on to its next step.
            Engine.Run(0.05f);
        }

        private static void Drag(GameObject stick, float x)
        {
            // Begins a drag and moves in one call, with both position and delta set to x along the
            // horizontal. The drag is never ended here, so the stick stays held.
            stick.GetComponent<IBeginDragHandler>().OnBeginDrag(new PointerEventData());
            stick.GetComponent<IDragHandler>().OnDrag(new PointerEventData { position = new Vector2(x, 0f), delta = new Vector2(x, 0f) });
        }

        private void Masks(ReverseMaskTarget target)
        {
            // Position equality is exact, which works because MaskCanvas gives each target a
            // unique position.
            Until(() => _mask.IsVisible && _mask.transform.position == target.target.position);
        }

        /// <summary>Plays the lesson up to the healing step.</summary>
        private void PlayToHealing()
        {
            Close("Welcome back Ace");
            Close("This is basic training");
            Masks(_assistant.maskTargets[0]);
            Close("Those are the objectives");
            Masks(_assistant.maskTargets[1]);
            Close("Next movement");
            // A 30-unit drag leaves the hint animation running, while the 60-unit drag that
            // follows clears it and hides the mask.
            Drag(_assistant.movementJoystick, 30f);
            Engine.Run(0.5f);
            Assert.True(_assistant.movementJoystickAnimation.activeSelf);
            Drag(_assistant.movementJoystick, 60f);
            Until(() => !_assistant.movementJoystickAnimation.activeSelf && !_mask.IsVisible);
            // Teleporting onto the z=-5 trigger completes the reach objective.
            _level.Player.transform.position = Vector3.back * 5f;
            Until(() => !_assistant.movementJoystick.activeSelf);
            // Once the joystick is hidden, the movement input must read zero even though the drag
            // was never ended.
            Assert.Equal(Vector2.zero, _level.Input.MovementInput);

            Close("Next task is target practice");
            Close("Let's start with aiming");
            Masks(_assistant.maskTargets[3]);
            Drag(_look, 30f);
            Until(() => _assistant.aimJoystick.activeSelf);
            Masks(_assistant.maskTargets[4]);
            Close("To shoot");
            Drag(_assistant.aimJoystick, 80f);
            Until(() => !_assistant.aimJoystickAnimation.activeSelf);
            // 1000 damage to each of the three targets meets the objective's three kills.
            Array.ForEach(_targets, target => target.Deal(1000f));

            Until(() => PopupText == "Swipe to look around." && _assistant.cameraSwipeAnimation.activeSelf);
            // The camera-swipe step also needs mouse axis input, not just the swipe drag.
            Input.SetAxis("Mouse X", 1f);
            Drag(_swipe, 50f);
            Until(() => !Popup.IsVisible);
            Close("Interactable objects");
            // Standing on the door's position should open it.
            _level.Player.transform.position = _assistant.door.transform.position;
            Until(() => _assistant.door.IsDoorOpen);
            Close("Over there is real enemy");
            Masks(_assistant.maskTargets[5]);
            // Clicking the health pack finishes the healing step, and the mask and popup both go
            // away.
            UnityEngine.Object.FindObjectOfType<HealthPack>().ClickButton();
            Until(() => !_mask.IsVisible && !Popup.IsVisible);
        }

        [Fact]
        public void TheLessonStepsThroughOnThePlayersActionsAndPassesTheMission()
        {
            LoadTraining();
            // The drag happens during the intro cut scene. The next assertions show the camera
            // resting on the node at (10,5,0) and the movement input held at zero.
            Drag(_assistant.movementJoystick, 60f);
            Until(() => PopupText != "");
            Assert.Equal(new Vector3(10f, 5f, 0f), Camera.main.transform.position);
            Assert.Equal(Vector2.zero, _level.Input.MovementInput);
            _assistant.movementJoystick.GetComponent<Joystick>().OnEndDrag(null);
            // The test expects the player's health to read 45.5 at this point in the intro.
            Assert.Equal(45.5f, _level.Health.Health);
            PlayToHealing();
            Close("Go forward and kill the enemy");
            // Hits of 45 and 10, a frame, then 100: the assertion pins health at 45 afterwards, so
            // these hits don't bring it down to zero.
            _level.Health.Deal(45f);
            _level.Health.Deal(10f);
            Engine.Step();
            _level.Health.Deal(100f);
            Assert.Equal(45f, _level.Health.Health);
            _assistant.enemyHealth.Deal(1000f);

            Close("Some objects in the environment can be exploded");
            Assert.True(_assistant.barrelArrow.activeSelf);
            _assistant.barrel.Deal(1000f);
            Close("There are many lootboxes");
            _level.Player.transform.position = _assistant.cashBox.transform.position;
            // A destroyed Unity object compares equal to null, so this waits until the cash box
            // has been collected and removed.
            Until(() => !_assistant.cashBox);
            // The loot box adds 100 salary, and passing the mission adds 1000 more, for 1100.
            Assert.Equal(100, GameData.Instance.Salary, 2);
            Close("Congratulations Ace");
            Assert.Equal(Level.Status.Passed, _level.Level.MissionStatus);
            Assert.Equal(1100, GameData.Instance.Salary, 2);
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialFirstRun"));
            // Passing the lesson hands over to the menu tutorial by raising this static flag.
            Assert.True(MenuAssistant.continueMenuTutorial);
            Masks(_assistant.maskTargets[6]);
            Until(() => _assistant.homeClickLadyDialog.activeSelf);
            Assert.Empty(Engine.Exceptions);
        }

        /// <summary>Main with the menu's panels (0 missions, 1 gears), the TutorialCanvas and the MenuAssistant.</summary>
        private void LoadHome()
        {
            // Main is registered with a builder that runs on every load, so reloading it rebuilds
            // the panels, the assistant and the mask.
            Scenes.Register();
            Engine.RegisterScene("Main", () =>
            {
                Scenes.BuildMain();
                var menu = UnityEngine.Object.FindObjectOfType<MultiPanel>();
                var panels = Children<RectTransform>(menu, 4).Select(p => p.gameObject).ToArray();
                // Four children form two image-and-panel pairs: pair 0 is missions and pair 1 is
                // gears, which holds the weapon panel.
                Inspector.Set(menu, "_mPanels", new[] { new MPanel { myImage = panels[0], myPanel = panels[1] }, new MPanel { myImage = panels[2], myPanel = panels[3] } });
                var weapons = Inspector.Fill(panels[3].AddComponent<WeaponPanel>());
                var list = (RectTransform)Inspector.Get(weapons, "_weaponButtonsContainer");
                list.gameObject.AddComponent<VerticalLayoutGroup>();
                Inspector.Fill(Child<WeaponButton>(list));
                Inspector.Fill((WeaponRotation)Inspector.Get(weapons, "_weaponRotation"));
                _buy = Inspector.Fill((WeaponPurchaseButton)Inspector.Get(weapons, "_weaponPurchaseButton"));
                _home = new GameObject("MenuAssistant").AddComponent<MenuAssistant>();
                _home.menuMultiPanel = menu;
                _home.weaponPanel = weapons;
                _home.weaponSlotPanel = (GameObject)Inspector.Get(_buy, "_slotsPanel");
                _home.maskHintPanels = Children<Text>(_home, 6).Select(h => h.gameObject).ToArray();
                // Six mask targets pair with the six hint texts, and Hints checks them by the same
                // index.
                _home.maskTargets = MaskCanvas(menu.transform, 6);
            });
            Engine.LoadScene("Main");
        }

        private void Hints(int i)
        {
            Masks(_home.maskTargets[i]);
            // Exactly hint i must be active at the moment the mask covers target i.
            Assert.Equal(new[] { i }, Enumerable.Range(0, 6).Where(h => _home.maskHintPanels[h].activeSelf));
        }

        [Fact]
        public void HomeTutorialMasksEachStepUntilTheBoughtWeaponIsEquipped()
        {
            MenuAssistant.continueMenuTutorial = true;
            LoadHome();
            // Setting salary to the first level's reward lets the final check compute the expected
            // balance as reward minus the weapon's cost.
            float reward = SavegameManager.Instance.userData.missionSelectionData.environments[0].levels[0].rewardSalary;
            GameData.Instance.Salary = reward;
            Hints(0);
            _home.menuMultiPanel.SetActivePanel(1);
            Hints(1);
            // Selects the second weapon button, which is weapon id 1, the id later checked in slot
            // 1.
            _home.weaponPanel.GetComponentsInChildren<WeaponButton>()[1].GetComponent<Button>().onClick.Invoke();
            Hints(2);
            // Clicking purchase twice tests that the cost is deducted only once.
            _buy.PurchaseButtonClick();
            _buy.PurchaseButtonClick();
            Hints(3);
            _buy.Slot01ButtonClick();
            Hints(4);
            _home.menuMultiPanel.ClickBackButton();
            Hints(5);
            Assert.Equal(reward - SavegameManager.Instance.userData.weaponData.weapons[1].cost, GameData.Instance.Salary, 2);
            Assert.Equal(1, WeaponSlots.slot1EquipedWeaponId);
            // Returning from the gears panel finishes the menu tutorial and clears its flag.
            Assert.False(MenuAssistant.continueMenuTutorial);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void HomeOpensOnTheMissionsPanelOnceWhenAsked()
        {
            MenuAssistant.openMissionsMenuOnStart = true;
            LoadHome();
            Engine.Run(1.5f);
            // The first load opens panel 0, the missions panel, and clears the request flag. After
            // a reload no panel is active (-1) and no mask shows.
            Assert.Equal(0, _home.menuMultiPanel.ActivePanel);
            Assert.False(MenuAssistant.openMissionsMenuOnStart);
            Engine.LoadScene("Main");
            Engine.Run(1.5f);
            Assert.Equal(-1, _home.menuMultiPanel.ActivePanel);
            Assert.False(_mask.IsVisible);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void LowHealthStopsDamageAndAnEnemyKilledEarlySkipsTheFight()
        {
            LoadTraining();
            Until(() => PopupText != "");
            // The enemy dies before the fight step. Health drops 45.5 - 15 = 30.5, and the
            // 100-point hit after a frame leaves it at 30.5.
            _assistant.enemyHealth.Deal(1000f);
            _level.Health.Deal(15f);
            Engine.Step();
            _level.Health.Deal(100f);
            Assert.Equal(30.5f, _level.Health.Health, 3);
            PlayToHealing();
            // With the enemy already dead, the lesson goes from healing straight to the barrel
            // step.
            Close("Some objects in the environment can be exploded");
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void WithoutAThirdObjectiveTheFightIsSkipped()
        {
            LoadTraining();
            // The slot is cleared after loading but before the lesson reaches the fight.
            _assistant.missionObjectives[2] = null;
            PlayToHealing();
            Close("Some objects in the environment can be exploded");
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void MaskCoversItsTargetWithTheOffsetAboveTheUpperSiblingAndFadesIn()
        {
            LoadHome();
            Engine.Step();
            ReverseMaskTarget maskTarget = _home.maskTargets[1];
            // With a top-left pivot and a 20-by-20 offset, the mask is expected to shift by
            // (-10,+10) and measure 120 by 120.
            maskTarget.target.pivot = new Vector2(0f, 1f);
            maskTarget.offset = new Vector2(20f, 20f);
            maskTarget.upperSiblingTransform = _home.maskTargets[4].target;
            _mask.ShowMask(maskTarget);
            Assert.Equal(maskTarget.target.position + new Vector3(-10f, 10f, 0f), _mask.transform.position);
            Assert.Equal(new Vector2(120f, 120f), ((RectTransform)_mask.transform).sizeDelta);
            // The mask is expected to sit just above the upper sibling in the sibling order.
            Assert.Equal(maskTarget.upperSiblingTransform.GetSiblingIndex() + 1, _mask.transform.GetSiblingIndex());
            Engine.Run(1f);
            Assert.True(_mask.IsVisible);
            // After one second of fading in, the first mask image is expected at half alpha.
            Assert.Equal(0.5f, ((Image[])Inspector.Get(_mask, "_maskImages"))[0].color.a, 3);
        }
    }
}
