// Stands in for the Cover Shooter asset's CharacterHealth: health that Deal lowers while the
// character takes damage; at 0 the character is dead, gets the "OnDead" message and raises event_OnDead.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace CoverShooter
{
    public class CharacterHealth : MonoBehaviour
    {
        [SerializeField] private float _maxHealth = 100f;
        [SerializeField] private bool _isTakingDamage = true;

        public bool _isDead;
        public UnityEvent event_OnDead = new UnityEvent();

        // Unset until first written, so Health starts at MaxHealth.
        private float? _health;

        public float Health
        {
            get { return _health ?? _maxHealth; }
            set { _health = value; }
        }

        public float MaxHealth
        {
            get { return _maxHealth; }
        }

        public bool IsTakingDamage
        {
            get { return _isTakingDamage; }
            set { _isTakingDamage = value; }
        }

        public void Deal(float amount)
        {
            if (!_isTakingDamage || _isDead)
            {
                return;
            }

            Health = Math.Max(0f, Health - amount);

            if (Health <= 0f)
            {
                _isDead = true;
                gameObject.SendMessage("OnDead");
                event_OnDead.Invoke();
            }
        }
    }
}
