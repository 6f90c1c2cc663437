/*
 * Tracks the enemies under this object. It counts deaths and raises an event for each one. Every
 * frame it posts a music state chosen from how many living enemies are alerted.
 */
using CoverShooter;
using DortaTix;
using UnityEngine;
using UnityEngine.Events;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/General/Enemy Holder")]
    public class EnemyHolder : Singleton<EnemyHolder>
    {
        public UnityEvent event_onEnemyDeath = new UnityEvent();

        private CharacterHealth[] _enemyHealth;
        /// <summary>
        /// GetAlertedEnemiesCount pairs this array with _enemyHealth by index, so each enemy needs
        /// one of each, in the same hierarchy order.
        /// </summary>
        private AISight[] _enemySight;

        private int _alertedEnemiesCount;
        public int DeadEnemyCount { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            _enemyHealth = GetComponentsInChildren<CharacterHealth>();
            for (int i = 0; i < _enemyHealth.Length; i++)
            {
                // Listeners are added only in Awake, so enemies added later are not counted.
                _enemyHealth[i].event_OnDead.AddListener(OnEnemyDeath);
            }
            _enemySight = GetComponentsInChildren<AISight>();
        }

        private void Update()
        {
            _alertedEnemiesCount = GetAlertedEnemiesCount();
            // Three or more alerted gives heavy combat, none gives stealth, and one or two give
            // light combat. The state is posted every frame, even when it has not changed.
            if (_alertedEnemiesCount >= 3)
            {
                AkSoundEngine.PostEvent("State_CombatHeavy", gameObject);
            }
            else if (_alertedEnemiesCount == 0)
            {
                AkSoundEngine.PostEvent("State_Stealth", gameObject);
            }
            else
            {
                AkSoundEngine.PostEvent("State_CombatLight", gameObject);
            }
        }

        public int GetAlertedEnemiesCount()
        {
            int count = 0;
            for (int i = 0; i < _enemySight.Length; i++)
            {
                // Dead enemies are left out even if their sight still reports alerted.
                if (_enemySight[i].IsAlerted && !_enemyHealth[i]._isDead)
                {
                    count++;
                }
            }
            return count;
        }

        void OnEnemyDeath()
        {
            DeadEnemyCount++;
            event_onEnemyDeath.Invoke();
        }
    }
}
