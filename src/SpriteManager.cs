/*
 * Holds a fixed set of UI sprites assigned in the Inspector and exposes each one through a
 * read-only property on a singleton. Other UI code can then fetch medal, level button, weapon
 * button and objective images from one shared instance. The properties only return the serialized
 * fields and do not load, swap or check them, so an unassigned field gives the caller null.
 */
using DortaTix;
using UnityEngine;

namespace CommandoX
{
  [AddComponentMenu("CommandoX/GUI/Sprite Manager")]
  public class SpriteManager : Singleton<SpriteManager>
  {
    public Sprite LockedMedal
    {
      get { return _lockedMedal; }
    }

    public Sprite BronzeMedal
    {
      get { return _bronzeMedal; }
    }

    public Sprite SilverMedal
    {
      get { return _silverMedal; }
    }

    public Sprite GoldMedal
    {
      get { return _goldMedal; }
    }

    public Sprite LevelButtonNormal
    {
      get { return _levelButtonNormal; }
    }

    public Sprite LevelButtonSelected
    {
      get { return _levelButtonSelected; }
    }

    public Sprite WeaponButtonNormal
    {
      get { return _weaponButtonNormal; }
    }

    public Sprite WeaponButtonSelected
    {
      get { return _weaponButtonSelected; }
    }

    public Sprite ObjectiveNormal
    {
      get { return _objectiveNormal; }
    }

    public Sprite ObjectiveCompleted
    {
      get { return _objectiveCompleted; }
    }

    /// <summary>
    /// The backing fields are private and serialized, so only the Inspector sets them; code reads
    /// them through the properties above.
    /// </summary>
    [SerializeField]
    private Sprite _lockedMedal;
    [SerializeField]
    private Sprite _bronzeMedal;
    [SerializeField]
    private Sprite _silverMedal;
    [SerializeField]
    private Sprite _goldMedal;
    [SerializeField]
    private Sprite _levelButtonNormal;
    [SerializeField]
    private Sprite _levelButtonSelected;
    [SerializeField]
    private Sprite _weaponButtonNormal;
    [SerializeField]
    private Sprite _weaponButtonSelected;
    [SerializeField]
    private Sprite _objectiveNormal;
    [SerializeField]
    private Sprite _objectiveCompleted;
  }
}
