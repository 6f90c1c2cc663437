/*
 * Serializable store configuration: salary bonus packs, combo offers with their skins, weapons and
 * cash, premium mode add-ons, and timing values. StorePanel reads these by index, alongside the
 * purchasing product ids.
 */
using System;
using UnityEngine;

namespace CommandoX
{
  [Serializable]
  public class StorePanelData
  {
    [Serializable]
    public class SalaryBonus
    {
      public Sprite sprite;
      public float bonus;

      public string Name
      {
        get
        {
          // The name is the bonus amount as text, so 5000 gives "5000".
          return bonus.ToString();
        }
      }
    }

    [Serializable]
    public class Combo
    {
      public enum Type
      {
        SkinAndCash,
        SkinWeaponAndCash,
        WeaponsAndCash,
      }

      [Serializable]
      public class Skin
      {
        public string name;
        public int skinId;
      }

      [Serializable]
      public class Weapon
      {
        public string name;
        public int weaponId;
      }

      [TextArea]
      public string name;
      public Type type;
      /// <summary>
      /// Skins and weapons point by id into the saved skins and weapons arrays. StorePanel reads
      /// skins[0], weapons[0] or weapons[1] depending on the type, so each type needs those
      /// entries.
      /// </summary>
      public Skin[] skins;
      public Weapon[] weapons;
      public Sprite characterSprite;
      public Sprite cashSprite;
      public float cashAmount;
      public bool used;
    }

    public Combo.Skin[] premiumAddOnSkins;
    public Combo.Weapon[] premiumAddOnWeapons;
    public Sprite premiumAddOnCashSprite;
    public float premiumAddOnCash;
    public SalaryBonus[] salaryBonus;
    public Combo[] combos;
    public int comboTimeReset = 86400;
    public float watchADBonus = 1000.0f;
    public int watchADTimeReset = 3 * 60 * 60;
  }
}
