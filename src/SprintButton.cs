/*
 * Toggles sprint through the injected input controller and shows the selected or normal sprite to
 * match the state that Sprint returns.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/Sprint Button")]
    [RequireComponent(typeof(Image))]
    public class SprintButton : MonoBehaviour
    {
        [Inject]
        [SerializeField]
        private InputController _inputController;
        [SerializeField]
        private Sprite _nonSelectedSprite;
        [SerializeField]
        private Sprite _selectedSprite;

        private Image _image;

        private void Awake()
        {
            _image = GetComponent<Image>();
        }

        public void Click()
        {
            if (_inputController)
            {
                // The sprite follows the value Sprint returns rather than a local toggle, so it
                // matches the controller's answer. If no controller is set, a click changes
                // nothing.
                if (_inputController.Sprint())
                {
                    _image.sprite = _selectedSprite;
                }
                else
                {
                    _image.sprite = _nonSelectedSprite;
                }
            }
        }
    }
}
