/*
 * Runs a countdown while the Player-tagged object stays inside this box trigger, sends progress to
 * the fill image manager each frame, and fires a completion event when the countdown ends. Leaving
 * early restarts the countdown and hides the image.
 */
using UnityEngine;
using DortaTix;
using UnityEngine.Events;

namespace CommandoX
{
	/// <summary>
	/// Class controls the miision trigger configuration.
	/// </summary>
	[RequireComponent(typeof(BoxCollider))]
	[AddComponentMenu("CommandoX/Mission/MissionFilledImageTrigger")]
	public class MissionFilledImageTrigger : MonoBehaviour
	{
		private float _timer;
		[SerializeField] private float _completionTime = 3f;
		[SerializeField] private UnityEvent event_OnComplete = new UnityEvent();

		private bool _timerSoundPending = true;

		private void Awake()
		{
			GetComponent<BoxCollider>().isTrigger = true;

			_timer = _completionTime;
		}

		private void OnTriggerStay(Collider other)
		{
			if (other.gameObject.tag == "Player")
			{
				if (_timer > 0)
				{
					_timer -= Time.deltaTime;

					// The ratio is remaining time over total, e.g. a 3 s total after 1 s inside
					// gives 2 / 3 ≈ 0.67, so the image empties as time runs out.
					Singleton<MissionFilledImageManager>.Instance.OnFilledImageTriggerStay(transform, _timer / _completionTime);

                    if (_timerSoundPending)
                    {
						AkSoundEngine.PostEvent("Play_Timer", gameObject);
						// Cleared after the first stay frame so the sound plays once per entry;
						// exit sets it again.
						_timerSoundPending = false;
                    }

					if (_timer <= 0)
					{
						Singleton<MissionFilledImageManager>.Instance.OnFilledImageTriggerActionComplete();
						event_OnComplete.Invoke();
						AkSoundEngine.PostEvent("Stop_Loudspeaker", gameObject);
					}
				}
			}
		}

		private void OnTriggerExit(Collider other)
		{
			if (other.gameObject.tag == "Player")
			{
				// After completion the timer stays at or below zero, so it is not reset and the
				// zone never runs again.
				if (_timer > 0)
				{
					_timer = _completionTime;

					Singleton<MissionFilledImageManager>.Instance.OnFilledImageTriggerActionComplete();
				}
				_timerSoundPending = true;
			}
		}
	}
}
