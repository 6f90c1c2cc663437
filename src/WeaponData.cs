/*
 * Serializable weapon catalog: per-weapon display data, stats, model prefab and lock flag, plus
 * the maximum stats that scale the stat bars, and colours and text anchors for a purchase look and
 * an equip look.
 */
using UnityEngine;

namespace CommandoX
{
    [System.Serializable]
    public class WeaponData
    {
        [System.Serializable]
        public class Weapon
        {
            public string name;
            public Sprite sprite;
            public string type;
            public int cost;
            public float damage;
            public int clipSize;
            public int fireRate;
            public GameObject mesh;
            /// <summary>
            /// Weapons start locked unless the serialized data says otherwise.
            /// </summary>
            public bool locked = true;
        }
        
        public float maxDamage;
        public int maxClipSize;
        public int maxFireRate;
        public Weapon[] weapons;
        public Color purchaseButtonColor = Color.white;
        public Color purchaseCostTextColor = Color.yellow;
        public TextAnchor purchaseTextAlignment = TextAnchor.LowerRight;

        public Color equipButtonColor = Color.green;
        public Color equipTextColor = Color.green;
        public TextAnchor equipTextAlignment = TextAnchor.LowerCenter;

        public int TotalWeapons
        {
            get
            {
                // Throws if weapons is null; WeaponPanel sizes its button array from this count.
                return weapons.Length;
            }
        }
    }
}
