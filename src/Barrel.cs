/*
 * Turns a barrel into an explosion when OnDead is called. It swaps in the wrecked barrel prefab,
 * spawns an effect and sound, and damages each character collider within the radius. The damage is
 * scaled by WeaponManager's explosion curve.
 */
using CoverShooter;
using DortaTix;
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/General/Barrel")]
    public class Barrel : MonoBehaviour
    {
        [SerializeField]
        private GameObject _afterExplosionBarrelPrefab;
        [SerializeField]
        private GameObject _explosionParticleEffectPrefab;
        [SerializeField]
        private LayerMask _characterLayer;
        [SerializeField]
        private float _explosionDamage = 250;
        [SerializeField]
        private float _explosionRadius = 10;

        private void OnDead()
        {
            // Unity destroys the object at the end of the frame, so transform and gameObject stay
            // usable for the rest of this method.
            Destroy(gameObject);
            if (_afterExplosionBarrelPrefab)
            {
                Instantiate(_afterExplosionBarrelPrefab, transform.position, transform.rotation);
            }
            // The sound and the area damage happen only when an effect prefab is assigned.
            if (_explosionParticleEffectPrefab)
            {
                AkSoundEngine.PostEvent("Play_BarrelExplosion", gameObject);
                Instantiate(_explosionParticleEffectPrefab, transform.position, transform.rotation);
                
                // Only colliders on the character layer and within the radius are returned.
                Collider[] colliders = Physics.OverlapSphere(transform.position, _explosionRadius, _characterLayer);
                for (int i = 0; i < colliders.Length; i++)
                {
                    CharacterHealth characterHealth = colliders[i].GetComponent<CharacterHealth>();
                    if (characterHealth)
                    {
                        // Distance is measured from the barrel to the health component's
                        // transform. With 250 base damage, a character 4 units away takes 250
                        // times the curve's value at 4.
                        characterHealth.Deal(
                        Singleton<WeaponManager>.Instance.GetDistanceBasedExplosionDamge(_explosionDamage, (characterHealth.transform.position - transform.position).magnitude));
                    }
                }
            }
        }
    }
}
