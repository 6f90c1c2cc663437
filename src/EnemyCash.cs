/*
 * Hides an enemy's cash pickup until the enemy dies, then shows it so it can be collected.
 */
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/General/Enemy Cash")]
    public class EnemyCash : MonoBehaviour
    {
        [SerializeField]
        private CashTrigger _cashTrigger;

        private void Awake()
        {
            if (!_cashTrigger)
            {
                // When none is assigned, the first CashTrigger on this object or its children is
                // used.
                _cashTrigger = GetComponentInChildren<CashTrigger>();
            }
            _cashTrigger.gameObject.SetActive(false);
        }

        void OnDead()
        {
            _cashTrigger.gameObject.SetActive(true);
        }
    }
}
