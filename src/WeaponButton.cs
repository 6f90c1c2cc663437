/*
 * Displays one weapon entry and forwards clicks. Setters fill the sprite, name, type and cost.
 * State lives in which serialized children are active: the lock icon for locked, the selection
 * image for selected, and the equip badge with its "E1" or "E2" text. The properties read that
 * state back, and Click passes a caller-given id to WeaponPanel.SetActiveWeapon.
 */
using UnityEngine;
using UnityEngine.UI;
using DortaTix;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Gears/Weapon Button")]
    [RequireComponent(typeof(Button))]
    public class WeaponButton : MonoBehaviour
    {
        [SerializeField]
        private Button _button;
        [SerializeField]
        private GameObject _selectionImage;
        [SerializeField]
        private Image _weaponImage;
        [SerializeField]
        private Text _nameText;
        [SerializeField]
        private Text _typeText;
        [SerializeField]
        private GameObject _costIcon;
        [SerializeField]
        private Text _costText;
        [SerializeField]
        private GameObject _lockIcon;
        [SerializeField]
        private GameObject _newIcon;
        [SerializeField]
        private GameObject _equipedIcon;
        [SerializeField]
        private Text _equipedText;
        [SerializeField]
        private GameObject _ownedText;

        public bool IsSelected
        {
            get
            {
                return _selectionImage.activeSelf;
            }
        }

        /// <summary>
        /// Locked is read from the lock icon, so it reflects the last SetLock call.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return _lockIcon.activeSelf;
            }
        }

        public string Equiped
        {
            get
            {
                // The badge text keeps its last value while hidden, so the icon's active state
                // decides whether it counts.
                if (_equipedIcon.activeSelf)
                {
                    return _equipedText.text;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public void SetSprite(Sprite sprite)
        {
            _weaponImage.sprite = sprite;
        }

        public void SetName(string name)
        {
            _nameText.text = name;
        }

        public void SetType(string type)
        {
            _typeText.text = type;
        }

        public void SetCost(float cost)
        {
            // A cost of 0 or less shows "--" rather than a number; e.g. 250 shows "250".
            if (cost > 0)
            {
                _costText.text = "" + cost;
            }
            else
            {
                _costText.text = "--";
            }
        }

        public void Click(int weaponId)
        {
            Singleton<WeaponPanel>.Instance.SetActiveWeapon(weaponId);
        }

        public void SetSelected(bool selected)
        {
            _selectionImage.SetActive(selected);
        }

        public void SetLock(bool locked)
        {
            _lockIcon.SetActive(locked);

            // The cost icon and text show only while locked and the owned text only while
            // unlocked, so the two never appear together.
            if (locked)
            {
                _costIcon.gameObject.SetActive(true);
                _costText.gameObject.SetActive(true);
                _ownedText.SetActive(false);
            }
            else
            {
                _costIcon.gameObject.SetActive(false);
                _costText.gameObject.SetActive(false);
                _ownedText.SetActive(true);
            }
        }

        public void SetNewIcon(bool newWeapon)
        {
            _newIcon.SetActive(newWeapon);
        }

        public void SetEquiped(int slot)
        {
            // Slots 1 and 2 get their badge text; any other value, such as the 0 WeaponPanel
            // passes to clear a badge, hides it.
            if (slot == 1)
            {
                _equipedText.text = "E1";
                _equipedIcon.SetActive(true);
            }
            else if (slot == 2)
            {
                _equipedText.text = "E2";
                _equipedIcon.SetActive(true);
            }
            else
            {
                _equipedIcon.SetActive(false);
            }
        }
    }
}
