/*
 * Gives access to the player's CharacterHealth, found once by the Player tag and cached.
 */
using CoverShooter;
using DortaTix;
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Managers/Game Manager")]
    public class GameManager : Singleton<GameManager>
    {
        public CharacterHealth PlayerHealth
        {
            get
            {
                // Unity's null check treats a destroyed component as null, so the lookup runs
                // again after the player is destroyed.
                if (_playerHealth == null)
                {
                    _playerHealth = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterHealth>();
                }

                return _playerHealth;
            }
        }

        private CharacterHealth _playerHealth;

        /// <summary>
        /// Destroying this component also destroys its GameObject.
        /// </summary>
        private void OnDestroy()
        {
            Destroy(gameObject);
        }
    }
}
