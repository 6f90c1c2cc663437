/*
 * Completes the objective once _kills of the listed targets have died, counting each death event
 * the targets raise after the listeners are added in Awake.
 */
using CoverShooter;
using UnityEngine;

namespace CommandoX
{
	[AddComponentMenu("CommandoX/Mission/Objective/Target Kill Objective")]
	public class TargetKillObjective : MissionObjective
	{
		[SerializeField] private CharacterHealth[] _targets;
		private int _deadCount;
		[SerializeField] private int _kills = 1;

		protected override void Awake()
		{
			base.Awake();

			foreach (var item in _targets)
			{
				item.event_OnDead.AddListener(OnTargetDeath);
			}
		}

		private void OnTargetDeath()
		{
			_deadCount++;

			// E.g. three targets with _kills 2 complete on the second death.
			if (_deadCount >= _kills)
			{
				CompleteObjective();
			}
		}
	}
}
