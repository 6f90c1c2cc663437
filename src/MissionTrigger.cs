/*
 * Player-only trigger zone that passes entry on to an ITriggerReciever, either at once when
 * _triggerStayTime is zero or after the player has stayed inside that long. Leaving before the
 * wait ends restarts it. Each exit is reported to the receiver and stops the timer sound.
 */
using DortaTix;
using UnityEngine;

namespace CommandoX
{
	/// <summary>
	/// Class controls the miision trigger configuration.
	/// </summary>
	[RequireComponent(typeof(Collider))]
	[AddComponentMenu("CommandoX/Mission/Mission Trigger")]
	public class MissionTrigger : MonoBehaviour
	{
		[SerializeField] private float _triggerStayTime;
		[HideInInspector] public ITriggerReciever triggerReceiver;

		private float _triggerTimer;

		private void Awake()
		{
			_triggerTimer = _triggerStayTime;
		}

		private void OnTriggerEnter(Collider other)
		{
			//Make sure its the player
			if (other.gameObject.tag != "Player")
			{
				return;
			}

			if (triggerReceiver != null)
			{
				// With a zero stay time, _triggerTimer starts at zero, so OnTriggerStay never
				// counts down and only this path fires, once per entry.
				if (_triggerStayTime == 0)
				{
					triggerReceiver.TriggerReceiverOnEnter(other, gameObject);
				}
			}
		}

		private void OnTriggerStay(Collider other)
		{
			//Make sure its the player
			if (other.gameObject.tag != "Player")
			{
				return;
			}

			if (_triggerTimer > 0)
			{
				_triggerTimer -= Time.deltaTime;

				if (triggerReceiver != null)
				{
					// Fires only on the frame the countdown crosses zero; later frames fail the
					// outer check, so one long stay notifies only once.
					if (_triggerTimer <= 0)
					{
						triggerReceiver.TriggerReceiverOnEnter(other, gameObject);
					}
				}
			}
		}

		private void OnTriggerExit(Collider other)
		{
			//Make sure its the player
			if (other.gameObject.tag != "Player")
			{
				return;
			}

			if (triggerReceiver != null)
			{
				if (_triggerTimer > 0)
				{
					_triggerTimer = _triggerStayTime;
				}

				triggerReceiver.TriggerReceiverOnExit(other, gameObject);

                AkSoundEngine.PostEvent("Stop_Timer", gameObject);
            }
		}
	}
}
