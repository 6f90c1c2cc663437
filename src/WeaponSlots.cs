/*
 * Two-button weapon bar for the player's character motor. Each slot shows the weapon picked by one
 * of the two static ids, using sprites from the save data. Tapping the unselected slot switches
 * weapons and highlights that slot, and tapping the selected slot reloads. The clip text of the
 * selected slot is refreshed every tenth frame, while the other slot keeps the value it last
 * showed. The motor comes from the inspector or from Construct by injection.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using DortaTix;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/Weapon Slots")]
    public class WeaponSlots : MonoBehaviour
    {
        /// <summary>
        /// These are static, so one pair of ids is shared by every instance and lasts across
        /// scenes. Each id indexes both the saved weapon list and the motor's Weapons.
        /// </summary>
        public static int slot1EquipedWeaponId = 0;
        public static int slot2EquipedWeaponId = 0;

        [SerializeField]
        private GameObject _slot01BGImageNormal;
        [SerializeField]
        private GameObject _slot01BGImageSelected;
        [SerializeField]
        private GameObject _slot02BGImageNormal;
        [SerializeField]
        private GameObject _slot02BGImageSelected;

        [SerializeField]
        private Image _slot01WeaponImage;
        [SerializeField]
        private Image _slot02WeaponImage;
        [SerializeField]
        private Text _slot01ClipText;
        [SerializeField]
        private Text _slot02ClipText;

        [SerializeField]
        private CoverShooter.CharacterMotor _characterMotor;

        private int _activeSlot = 1;

        private void Start()
        {
            _slot01WeaponImage.sprite = SavegameManager.Instance.userData.weaponData.weapons[slot1EquipedWeaponId].sprite;
            _slot02WeaponImage.sprite = SavegameManager.Instance.userData.weaponData.weapons[slot2EquipedWeaponId].sprite;
            SetActiveWeaponToSlot01();
            SetSlot01Clip();
            SetSlot02Clip();
        }

        void Update()
        {
            // Refreshing only every tenth frame limits text rebuilds; at 60 frames per second, the
            // count updates six times a second.
            if ((Time.frameCount % 10) == 0)
            {
                if (_activeSlot == 1)
                    SetSlot01Clip();
                else
                    SetSlot02Clip();
            }
        }

        [Inject]
        public void Construct(CoverShooter.CharacterMotor characterMotor)
        {
            _characterMotor = characterMotor;
        }

        public void Slot01Click()
        {
            if (_activeSlot != 1)
                SetActiveWeaponToSlot01();
            else
                ReloadWeapon();
        }

        public void Slot02Click()
        {
            if (_activeSlot != 2)
                SetActiveWeaponToSlot02();
            else
                ReloadWeapon();
        }

        private void SetActiveWeaponToSlot01()
        {
            _slot01BGImageNormal.SetActive(false);
            _slot01BGImageSelected.SetActive(true);

            _slot02BGImageNormal.SetActive(true);
            _slot02BGImageSelected.SetActive(false);

            // The motor's weapon number is the id plus one, so id 0 selects weapon 1.
            _characterMotor.InputWeapon(slot1EquipedWeaponId + 1);

            _activeSlot = 1;
        }

        private void SetActiveWeaponToSlot02()
        {
            _slot01BGImageNormal.SetActive(true);
            _slot01BGImageSelected.SetActive(false);

            _slot02BGImageNormal.SetActive(false);
            _slot02BGImageSelected.SetActive(true);

            _characterMotor.InputWeapon(slot2EquipedWeaponId + 1);

            _activeSlot = 2;
        }

        private void ReloadWeapon()
        {
            _characterMotor.InputReload();
        }

        private void SetSlot01Clip()
        {
            // Rich text draws the clip size smaller. For example, a Clip of 12 and a ClipSize of
            // 30 give "12/<size=20>30</size>".
            _slot01ClipText.text = _characterMotor.Weapons[slot1EquipedWeaponId].Gun.Clip + "/<size=20>" + _characterMotor.Weapons[slot1EquipedWeaponId].Gun.ClipSize + "</size>";
        }

        private void SetSlot02Clip()
        {
            _slot02ClipText.text = _characterMotor.Weapons[slot2EquipedWeaponId].Gun.Clip + "/<size=20>" + _characterMotor.Weapons[slot2EquipedWeaponId].Gun.ClipSize + "</size>";
        }
    }
}
