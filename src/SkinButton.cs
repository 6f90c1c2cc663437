/*
 * Displays one skin entry and reports clicks. Setters write name, images, star requirement and
 * cost into serialized UI children, while the lock and selection state live only in which child
 * objects are active, which IsLocked and IsSelected read back. Clicks pass a caller-given id to
 * the SkinsPanel instance.
 */
using UnityEngine;
using UnityEngine.UI;
using DortaTix;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Gears/SkinButton")]
    public class SkinButton : MonoBehaviour
    {

        [SerializeField]
        private Image _selectionImage;
        [SerializeField]
        private Image _skinImage;
        [SerializeField]
        private Image _characterImage;
        [SerializeField]
        private Text _skinNameText;
        [SerializeField]
        private Text _starsRequiredText;
        [SerializeField]
        private Image _buyCashImage;
        [SerializeField]
        private Text _buyCostText;
        [SerializeField]
        private GameObject _newIcon;
        [SerializeField]
        private GameObject _ownedIcon;

        public bool IsLocked
        {
            get
            {
                // Locked means the owned icon is hidden, so this tracks the last SetLocked call.
                return !_ownedIcon.activeSelf;
            }
        }

        public bool IsSelected
        {
            get
            {
                return _selectionImage.gameObject.activeSelf;
            }
        }

        public void Click(int buttonId)
        {
            Singleton<SkinsPanel>.Instance.OnSkinButtonClick(buttonId);
        }

        public void SetSelected(bool selection)
        {
            _selectionImage.gameObject.SetActive(selection);
        }

        public void SetSkinImage(Sprite skin)
        {
            _skinImage.sprite = skin;
        }

        public void SetSkinName(string name)
        {
            _skinNameText.text = name;
        }

        public void SetCharacterImage(Sprite sprite)
        {
            _characterImage.sprite = sprite;
        }

        public void SetRequiredStars(int stars)
        {
            _starsRequiredText.text = stars.ToString();
        }

        public void SetBuyCost(float cost)
        {
            // Drops the fraction and groups thousands, so 12500.7 becomes "12,500" in a culture
            // using commas; under "#,#" a cost of 0 comes out as an empty string.
            _buyCostText.text = Mathf.FloorToInt(cost).ToString("#,#");
        }

        /// <summary>
        /// The two branches are exact opposites, so the cost widgets and the owned icon are never
        /// shown together.
        /// </summary>
        public void SetLocked(bool locked)
        {
            if (locked)
            {
                _buyCashImage.gameObject.SetActive(true);
                _buyCostText.gameObject.SetActive(true);
                _ownedIcon.SetActive(false);
            }
            else
            {
                _buyCashImage.gameObject.SetActive(false);
                _buyCostText.gameObject.SetActive(false);
                _ownedIcon.SetActive(true);
            }
        }

        public void SetAsNew(bool newSkin)
        {
            _newIcon.SetActive(newSkin);
        }
    }
}
