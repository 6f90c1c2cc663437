/*
 * A one-use health pack button. Start shows the pack filled or empty from the level start data.
 * Clicking a filled pack restores full health; clicking an empty one plays a rewarded video that
 * restores full health only if it finishes. After use the pack becomes Unavailable and both pack
 * objects are hidden. Each frame, a glow object shows while health is below the glow ratio of max
 * health, in Empty and Filled status alike.
 */
using CoverShooter;
using DortaTix;
using UnityEngine;
using Zenject;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/Health Pack")]
    public class HealthPack : MonoBehaviour
    {
        public enum Status { Unavailable, Empty, Filled }

        [SerializeField] private GameObject _emptyPackObject;
        [SerializeField] private GameObject _filledPackObject;
        [SerializeField] private GameObject _filledPackGlowObject;
        [SerializeField] private CharacterHealth _characterHealth;
        /// <summary>
        /// This is the fraction of max health below which the glow shows. With 100 max health and
        /// 0.45, any health under 45 lights it.
        /// </summary>
        [SerializeField, Range(0,1)]private float _glowRatio = 0.45f;

        private Status _currentStatus;

        [Inject]
        public void Construct(CharacterHealth characterHealth)
        {
            _characterHealth = characterHealth;
        }

        private void Start()
        {
            if (Singleton<LevelStartData>.Instance.hasHealthPack)
            {
                SetStatus(Status.Filled);
            }
            else
            {
                SetStatus(Status.Empty);
            }
        }

        private void Update()
        {
            // Unavailable hides the glow, so the glow stops once the pack is used.
            if (_currentStatus == Status.Empty || _currentStatus == Status.Filled)
            {
                if (_characterHealth.Health < (_characterHealth.MaxHealth * _glowRatio))
                {
                    // Checks activeSelf first, so SetActive is called only when the state actually
                    // changes.
                    if(!_filledPackGlowObject.activeSelf)
                    _filledPackGlowObject.SetActive(true);
                }
                else
                {
                    if(_filledPackGlowObject.activeSelf)
                    _filledPackGlowObject.SetActive(false);
                }
            }
            else
            {
                if(_filledPackGlowObject.activeSelf)
                _filledPackGlowObject.SetActive(false);
            }
        }

        public void ClickButton()
        {
            // In Unavailable status, clicks do nothing.
            if (_currentStatus == Status.Empty)
            {
                Singleton<ADsManager>.Instance.ShowRewardedVideo(WatchADCallback);
            }
            else if(_currentStatus == Status.Filled)
            {
                _characterHealth.Health = _characterHealth.MaxHealth;
                SetStatus(Status.Unavailable);
            }
        }

        private void WatchADCallback(ADShowResult result)
        {
            if (result == ADShowResult.Finished)
            {
                _characterHealth.Health = _characterHealth.MaxHealth;
                SetStatus(Status.Unavailable);
            }
            else if (result == ADShowResult.Skipped)
            {
                Singleton<DialogCanvas>.Instance.ShowPopupTextDialog("Health Pack", "AD was skipped");
                // A skipped or failed video keeps the pack Empty so the player can try again.
                SetStatus(Status.Empty);
            }
            else
            {
                Singleton<DialogCanvas>.Instance.ShowPopupTextDialog("Health Pack", "AD failed to load");
                SetStatus(Status.Empty);
            }
        }

        /// <summary>
        /// Only the two pack objects are set here; Update handles the glow.
        /// </summary>
        public void SetStatus(Status status)
        {
            _currentStatus = status;

            switch (status)
            {
                case Status.Unavailable:
                    _emptyPackObject.SetActive(false);
                    _filledPackObject.SetActive(false);
                    break;
                case Status.Empty:
                    _emptyPackObject.SetActive(true); 
                    _filledPackObject.SetActive(false);
                    break;
                case Status.Filled:
                    _emptyPackObject.SetActive(false);
                    _filledPackObject.SetActive(true);
                    break;
            }
        }
    }
}
