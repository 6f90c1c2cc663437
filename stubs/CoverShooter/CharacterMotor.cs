// Stands in for the Cover Shooter asset's CharacterMotor: the character's weapons, the current one
// (chosen with InputWeapon, 0 unarmed), reload, aim and fire state, and height.
using UnityEngine;

namespace CoverShooter
{
    public class CharacterMotor : MonoBehaviour
    {
        public WeaponDescription[] Weapons = new WeaponDescription[0];

        [SerializeField] private float _currentHeight = 2f;

        // 0 is unarmed; i + 1 is Weapons[i].
        private int _weaponSlot;

        /// <summary>
        /// Set by the game's InputController from the aim input.
        /// </summary>
        public bool IsAiming { get; set; }

        /// <summary>
        /// Set by the game's InputController from the fire input.
        /// </summary>
        public bool IsFiring { get; set; }

        public float CurrentHeight
        {
            get { return _currentHeight; }
        }

        /// <summary>
        /// The current weapon's gun, or null while unarmed.
        /// </summary>
        public Gun Gun
        {
            get
            {
                if (Weapons == null || _weaponSlot < 1 || _weaponSlot > Weapons.Length)
                {
                    return null;
                }

                return Weapons[_weaponSlot - 1].Gun;
            }
        }

        public void InputWeapon(int index)
        {
            _weaponSlot = index;
        }

        public void InputReload()
        {
            Gun gun = Gun;
            if (gun)
            {
                gun.Clip = gun.ClipSize;
            }
        }
    }
}
