/*
 * Checks a level 1 scene's HUD controls. Joysticks, swipe, buttons and weapon slots are added to
 * the HUD in the load callback and fed events directly through the UI event interfaces. Each is
 * judged by what InputController, the player's motor and the saved player data report afterwards.
 * A last test covers the aiming laser on the player.
 */
using CoverShooter;
using DortaTix;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace CommandoX.Tests
{
    public class ControlTests : EngineTest
    {
        /// <summary>
        /// Begins a drag at (500, 500) and moves once by (x, y) with the same delta. The drag
        /// handler must also handle begin-drag, or the cast throws.
        /// </summary>
        private static void Drag(Component stick, float x, float y)
        {
            var handler = stick.GetComponent<IDragHandler>();
            ((IBeginDragHandler)handler).OnBeginDrag(new PointerEventData { position = new Vector2(500f, 500f) });
            handler.OnDrag(new PointerEventData { position = new Vector2(500f + x, 500f + y), delta = new Vector2(x, y) });
        }

        [Fact]
        public void SticksAndSwipeMoveThePlayerAimFireAndTurnTheCamera()
        {
            MovementInput move = null;
            AimInput aim = null;
            BodyLookInput look = null;
            CameraSwipeInput swipe = null;
            LevelScene level = LevelScene.Load(1, l =>
            {
                move = Inspector.Fill(Child<MovementInput>(l.Hud.transform));
                aim = Inspector.Fill(Child<AimInput>(l.Hud.transform));
                look = Inspector.Fill(Child<BodyLookInput>(l.Hud.transform));
                swipe = Inspector.Fill(Child<SwipeInput>(l.Hud.transform)).gameObject.AddComponent<CameraSwipeInput>();
            });
            Engine.Step();

            // Pixel drags map to the stick values checked below: 50 reads 0.5, while 300 still
            // reads exactly 1.
            Drag(move, 50f, 0f);
            Drag(aim, 0f, 300f);
            aim.SetFire(true);
            Drag(look, -25f, 80f);
            Drag(swipe, 20f, 0f);
            Input.SetAxis("Mouse X", 1f);
            Engine.Step();
            Engine.Step();

            InputController input = level.Input;
            Assert.Equal(new Vector2(0.5f, 0f), input.MovementInput);
            Assert.True(level.Player.GetComponent<MobileController>().HasMovement);
            Assert.Equal(new Vector2(0f, 1f), input.AimInput);
            Assert.True(level.Motor.IsAiming && level.Motor.IsFiring);
            Assert.Equal(-0.25f, input.LookHorizontal);
            Assert.Equal(new Vector2(-2f, 0f), input.SwipeDelta);
            Assert.Equal(new Vector2(-2f, 0f), level.Camera.GetComponent<CameraManager>().mouseDelta);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void DisabledResetOrReleasedInputIsZero()
        {
            AimInput aim = null;
            LevelScene level = LevelScene.Load(1, l => aim = Inspector.Fill(Child<AimInput>(l.Hud.transform)));
            // The aim stick stays held and firing throughout. Disabling must zero aim and fire,
            // re-enabling must bring both back after a step, and ResetInput must clear them at
            // once without a step.
            Drag(aim, 100f, 0f);
            aim.SetFire(true);
            level.Input.DisableInput();
            Engine.Step();
            Assert.Equal(Vector2.zero, level.Input.AimInput);
            Assert.False(level.Motor.IsAiming || level.Motor.IsFiring);

            level.Input.EnableInput();
            Engine.Step();
            Assert.True(level.Motor.IsAiming && level.Motor.IsFiring);
            level.Input.ResetInput();
            Assert.False(level.Motor.IsAiming || level.Motor.IsFiring);

            // Ending the drag and cycling enabled off and on must leave no stale aim once the next
            // step runs.
            aim.GetComponent<Joystick>().OnEndDrag(new PointerEventData());
            aim.enabled = false;
            aim.enabled = true;
            Engine.Step();
            Assert.Equal(Vector2.zero, level.Input.AimInput);
            Assert.False(level.Motor.IsAiming || level.Motor.IsFiring);
        }

        [Fact]
        public void CrouchSprintAndCameraButtonsToggleShowAndSaveTheirState()
        {
            CrouchButton crouch = null;
            SprintButton sprint = null;
            CameraButton camera = null;
            LevelScene level = LevelScene.Load(1, l =>
            {
                crouch = Inspector.Fill(Child<CrouchButton>(l.Hud.transform));
                sprint = Inspector.Fill(Child<SprintButton>(l.Hud.transform));
                camera = Inspector.Fill(Child<CameraButton>(l.Hud.transform));
            });
            Engine.Step();
            // SendMessage reaches Click by name whatever its access. Each pair of clicks must swap
            // to the selected sprite and back.
            foreach (MonoBehaviour button in new MonoBehaviour[] { crouch, sprint })
            {
                var image = button.GetComponent<Image>();
                button.SendMessage("Click");
                Assert.Same(Inspector.Get(button, "_selectedSprite"), image.sprite);
                button.SendMessage("Click");
                Assert.Same(Inspector.Get(button, "_nonSelectedSprite"), image.sprite);
            }

            // The camera button flips the saved type between 0 and 1, and saved type 1 shows as
            // Follow2.
            camera.Click();
            Assert.Equal(1, SavegameManager.Instance.userData.playerData.activeCameraType);
            Assert.Equal(CameraController.CharacterCameraType.Follow2, Inspector.Get(level.Camera, "_characterCameraType"));
            camera.Click();
            Assert.Equal(0, SavegameManager.Instance.userData.playerData.activeCameraType);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void WeaponSlotsEquipSwitchReloadAndShowTheClip()
        {
            WeaponSlots slots = null;
            LevelScene level = LevelScene.Load(1, l =>
            {
                slots = Inspector.Fill(Child<WeaponSlots>(l.Hud.transform));
                // Four guns get clip sizes 10 to 13, so gun 2's clip size is the 12 the slot 2
                // text expects.
                l.Motor.Weapons = new WeaponDescription[4];
                for (int i = 0; i < 4; i++)
                {
                    var gun = new GameObject("Gun" + i).AddComponent<Gun>();
                    Inspector.Set(gun, "_clipSize", 10 + i);
                    l.Motor.Weapons[i].Gun = gun;
                }
            });
            WeaponData.Weapon[] weapons = SavegameManager.Instance.userData.weaponData.weapons;
            foreach (WeaponData.Weapon weapon in weapons)
            {
                weapon.sprite = new Sprite();
            }
            // Slot 2 is given weapon 2 before the first step, while slot 1 shows weapon 0, whose
            // gun is equipped. Clip text reads count/<size=20>clip size</size>, so a full gun 2
            // shows 12 and 12.
            WeaponSlots.slot2EquipedWeaponId = 2;
            Engine.Step();
            Gun first = level.Motor.Weapons[0].Gun, third = level.Motor.Weapons[2].Gun;
            Assert.Same(weapons[0].sprite, ((Image)Inspector.Get(slots, "_slot01WeaponImage")).sprite);
            Assert.Same(weapons[2].sprite, ((Image)Inspector.Get(slots, "_slot02WeaponImage")).sprite);
            Assert.Same(first, level.Motor.Gun);
            Assert.Equal("12/<size=20>12</size>", ((Text)Inspector.Get(slots, "_slot02ClipText")).text);

            first.Clip = 3;
            Engine.Run(0.2f);
            Assert.Contains("3/<size=20>10</size>", Engine.ActiveTexts());
            // Clicking the other slot switches guns and keeps each clip. Clicking the equipped
            // slot again refills it, so 1 becomes 12 and 3 becomes 10.
            slots.Slot02Click();
            Assert.Same(third, level.Motor.Gun);
            Assert.True(((GameObject)Inspector.Get(slots, "_slot02BGImageSelected")).activeSelf);
            third.Clip = 1;
            slots.Slot02Click();
            Assert.Equal(12, third.Clip);
            slots.Slot01Click();
            Assert.Same(first, level.Motor.Gun);
            Assert.Equal(3, first.Clip);
            slots.Slot01Click();
            Assert.Equal(10, first.Clip);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void LazerShowsOnlyWhileAliveAimingAndArmedToTheGunsRange()
        {
            LineRenderer line = null;
            LevelScene level = LevelScene.Load(1, l =>
            {
                // The laser is given the player's motor and health, and its LineRenderer is kept
                // to check when it is drawn.
                var lazer = Inspector.Fill(l.Player.AddComponent<Lazer>());
                Inspector.Set(lazer, "_characterMotor", l.Motor);
                Inspector.Set(lazer, "_characterHealth", l.Health);
                line = (LineRenderer)Inspector.Get(lazer, "_lineRenderer");
                l.Motor.Weapons = new[] { new WeaponDescription { Gun = new GameObject("Gun").AddComponent<Gun>() } };
            });
            // Aiming alone draws nothing until InputWeapon(1) arms the player. The line then ends
            // 50 units along z, and it turns off when aiming stops or when 1000 damage is dealt
            // while still aiming.
            level.Motor.IsAiming = true;
            Engine.Step();
            Assert.False(line.enabled);
            level.Motor.InputWeapon(1);
            Engine.Step();
            Assert.True(line.enabled);
            Assert.Equal(new Vector3(0f, 0f, 50f), line.GetPosition(1));
            level.Motor.IsAiming = false;
            Engine.Step();
            Assert.False(line.enabled);
            level.Motor.IsAiming = true;
            level.Health.Deal(1000f);
            Engine.Step();
            Assert.False(line.enabled);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
