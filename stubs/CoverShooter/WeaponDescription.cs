// Stands in for the Cover Shooter asset's WeaponDescription: one entry of CharacterMotor.Weapons.
using System;

namespace CoverShooter
{
    [Serializable]
    public struct WeaponDescription
    {
        public Gun Gun;
    }
}
