/*
 * Scales damage by distance using two inspector curves, one for normal shots and one for
 * explosions.
 */
using DortaTix;
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Character/Weapon Manager")]
    public class WeaponManager : Singleton<WeaponManager>
    {
        [SerializeField]
        private AnimationCurve _damageCurve;
        [SerializeField]
        private AnimationCurve _explosionDamageCurve;

        /// <summary>
        /// Returns the curve value at the distance times the damage; a curve value of 0.5 at 10
        /// units turns 40 damage into 20.
        /// </summary>
        public float GetDistanceBasedDamge(float normalDamage, float distance)
        {
            return _damageCurve.Evaluate(distance) * normalDamage;
        }

        public float GetDistanceBasedExplosionDamge(float normalDamage, float distance)
        {
            return _explosionDamageCurve.Evaluate(distance) * normalDamage;
        }
    }
}
