/*
 * Shows one shared HUD fill image over the door trigger the player is in, and hides it when that
 * trigger opens its doors or is left.
 */
using DortaTix;
using UnityEngine;
using Zenject;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/General/Door/Doors Manager")]
    public class DoorsManager : Singleton<DoorsManager>
    {
        [SerializeField]
        private HUDFilledImage _hUDFilledImage;
        /// <summary>
        /// Zenject injects the camera bound with id 3.
        /// </summary>
        [SerializeField, Inject(Id = 3)]
        private Camera _targetCamera;

        protected override void Awake()
        {
            base.Awake();

            // The HUD gets its camera first and stays hidden until a trigger reports progress.
            _hUDFilledImage.SetTargetCamera(_targetCamera);
            _hUDFilledImage.gameObject.SetActive(false);
        }

        public void OnDoorTriggerStay(Transform door, float timeRatio)
        {
            if (!_hUDFilledImage.gameObject.activeSelf)
            {
                _hUDFilledImage.gameObject.SetActive(true);
            }
            // The target is set on every call, so with two active triggers the HUD follows
            // whichever reported last. The ratio is clamped, so a final negative value shows as 0.
            _hUDFilledImage.SetTargetTransform(door);
            _hUDFilledImage.SetFillAmount(Mathf.Clamp01(timeRatio));
        }

        public void OnDoorTriggerActionComplete()
        {
            if (_hUDFilledImage.gameObject.activeSelf)
            {
                _hUDFilledImage.gameObject.SetActive(false);
            }
        }
    }
}
