/*
 * Drives the player's health bar fill and a red low-health overlay from the injected
 * CharacterHealth. The fill drops at once on damage but eases upward on healing. The overlay alpha
 * comes from the fraction of health missing, remapped and squared, plus a short flash after each
 * hit.
 */
using CoverShooter;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/Health Bar")]
    public class HealthBar : MonoBehaviour
    {
        [SerializeField] private Image _healthImageFill;
        [SerializeField] private Image _lowHealthRedOverlay;
        [SerializeField] private CharacterHealth _characterHealth;

        private float _fillAmount;
        private float _previousHealth;
        private float _deltaHealth;

        [Inject]
        public void Construct(CharacterHealth characterHealth)
        {
            _characterHealth = characterHealth;
        }

        private void Start()
        {
            _previousHealth = _characterHealth.Health;
        }

        private void Update()
        {
            if (_characterHealth == null)
                return;

            _fillAmount = _characterHealth.Health / _characterHealth.MaxHealth;

            if (_fillAmount > _healthImageFill.fillAmount)
            {
                _healthImageFill.fillAmount = Mathf.Lerp(_healthImageFill.fillAmount, _fillAmount, Time.deltaTime * 2f);
            }
            else
            {
                _healthImageFill.fillAmount = _fillAmount;
            }

            _fillAmount = 1f - _fillAmount;

            // A missing fraction under 0.4 gives no overlay and one above 0.7 gives full. Between
            // those, it is rescaled to 0..1, so 0.55 becomes 0.5 and is then squared to 0.25.
            if (_fillAmount > 0.7f)
            {
                _fillAmount = 1f;
            }
            else if (_fillAmount < 0.4f)
            {
                _fillAmount = 0f;
            }
            else
            {
                _fillAmount -= 0.4f;
                _fillAmount /= 0.3f;
            }

            _fillAmount = _fillAmount * _fillAmount;

            if (_characterHealth.Health != _previousHealth)
            {
                // Damage per hit is capped at 30, and healing gives 0. The value then decays at 40
                // per unscaled second and adds damage/10 to the alpha. For example, a hit of 20
                // adds 2 at once, which is clamped to 1.
                _deltaHealth = Mathf.Clamp(_previousHealth - _characterHealth.Health, 0f, 30f);
                _previousHealth = _characterHealth.Health;
            }

            if (_deltaHealth > 0)
            {
                _deltaHealth -= Time.unscaledDeltaTime * 40f;
                _fillAmount += _deltaHealth / 10f;
            }

            _lowHealthRedOverlay.color = new Color(1f, 1f, 1f, Mathf.Clamp01(_fillAmount));
        }
    }
}
