/*
 * Scene-wide singleton that owns one HUD fill image for timed trigger zones. Awake binds the image
 * to the injected camera and hides it. Each stay call shows it over the given transform with the
 * given fill, and the completion call hides it again.
 */
using DortaTix;
using UnityEngine;
using Zenject;

namespace CommandoX
{
	[AddComponentMenu("CommandoX/Mission/MissionFilledImageManager")]
	public class MissionFilledImageManager : Singleton<MissionFilledImageManager>
	{
		[SerializeField] private HUDFilledImage _hUDFilledImage;
		[Inject(Id = 3)]
		[SerializeField] private Camera _targetCamera;

		protected override void Awake()
		{
			base.Awake();

			_hUDFilledImage.SetTargetCamera(_targetCamera);
			_hUDFilledImage.gameObject.SetActive(false);
		}

		public void OnFilledImageTriggerStay(Transform targetTransform, float fillRatio)
		{
			if (!_hUDFilledImage.gameObject.activeSelf)
			{
				_hUDFilledImage.gameObject.SetActive(true);
			}

			_hUDFilledImage.SetTargetTransform(targetTransform);
			// Clamping keeps ratios outside 0 to 1, such as a countdown that dropped below zero,
			// within the fill range.
			_hUDFilledImage.SetFillAmount(Mathf.Clamp01(fillRatio));
		}

		public void OnFilledImageTriggerActionComplete()
		{
			if (_hUDFilledImage.gameObject.activeSelf)
			{
				_hUDFilledImage.gameObject.SetActive(false);
			}
		}
	}
}
