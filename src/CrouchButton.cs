/*
 * Toggles crouch through the injected input controller on click and swaps this object's Image
 * sprite to show the result.
 */
using Zenject;
using UnityEngine;
using UnityEngine.UI;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/Crouch Button"), RequireComponent(typeof(Image))]
    public class CrouchButton : MonoBehaviour
    {
        [SerializeField, Inject] private InputController _inputController;
        [SerializeField] private Sprite _nonSelectedSprite;
        [SerializeField] private Sprite _selectedSprite;

        private Image _image;

        private void Awake()
        {
            // RequireComponent guarantees the Image, and it is cached once here for Click.
            _image = GetComponent<Image>();
        }

        public void Click()
        {
            if (_inputController)
            {
                // Crouch's return value picks the sprite: true shows the selected sprite and false
                // the non-selected one. Without a controller, nothing changes.
                if (_inputController.Crouch())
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
