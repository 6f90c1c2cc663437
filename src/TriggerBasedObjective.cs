/*
 * Completes the objective once every MissionTrigger below it has been entered. Awake makes this
 * object the receiver for all of them and counts them, and each entry takes one off the count.
 */
using UnityEngine;
using DortaTix;

namespace CommandoX
{
	/// <summary>
	/// Completes the objective when all child mission triggers have been entered
	/// </summary>
	[AddComponentMenu("CommandoX/Mission/Objective/Trigger Based Objective")]
	public class TriggerBasedObjective : MissionObjective, ITriggerReciever
	{
		private MissionTrigger[] _objectiveTriggers;
		private int _triggersLeft;

		protected override void Awake()
		{
			base.Awake();

			_objectiveTriggers = GetComponentsInChildren<MissionTrigger>();
			foreach (var item in _objectiveTriggers)
			{
				item.triggerReceiver = this;
			}

			_triggersLeft = _objectiveTriggers.Length;
		}

		public void TriggerReceiverOnEnter(Collider other, GameObject invoker)
		{
			// Disabling the trigger that fired means entering it again cannot lower the count a
			// second time.
			invoker.SetActive(false);
			_triggersLeft--;

			if (_triggersLeft == 0)
			{
				CompleteObjective();
			}
		}

		public void TriggerReceiverOnExit(Collider other, GameObject invoker)
		{

		}
	}
}
