using CoverShooter;
using DortaTix;
using UnityEngine;

namespace CommandoX
{
    /// <summary>
    /// The cheat codes that CheatsManager applies.
    /// </summary>
    public static class Cheats
    {
        /// <summary>
        /// Works only where a Player is, in a level; elsewhere it does nothing.
        /// </summary>
        public static void TogglePlayerImortalStatus()
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player)
            {
                CharacterHealth playerHealth = player.GetComponent<CharacterHealth>();
                playerHealth.IsTakingDamage = !playerHealth.IsTakingDamage;
            }
        }

        public static void AddCurrency()
        {
            Singleton<GameData>.Instance.Salary += 10000;
        }

        /// <summary>
        /// One lakh is 100,000.
        /// </summary>
        public static void AddCurrencyLakh()
        {
            Singleton<GameData>.Instance.Salary += 100000;
        }
    }
}
