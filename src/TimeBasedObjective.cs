/*
 * Shows a HUD countdown of _time and completes the objective when the mission passes, if the
 * level's TimePassed has not gone over that limit.
 */
using DortaTix;
using UnityEngine;

namespace CommandoX
{
	[AddComponentMenu("CommandoX/Mission/Objective/Time Based Objective")]
	public class TimeBasedObjective : MissionObjective
	{
		[SerializeField] private float _time = 60f;

		protected override void Start()
		{
			base.Start();

			HUDTimer.Instance.SetTimer(_time);
			Level.ActiveLevel.event_BeforeMissionComplete.AddListener(BeforeMissionComplete);
		}

		private void OnDestroy()
		{
			if (Level.ActiveLevel)
			{
				Level.ActiveLevel.event_BeforeMissionComplete.RemoveListener(BeforeMissionComplete);
			}
		}

		private void BeforeMissionComplete(bool passed)
		{
			// TimePassed leaves out frames while the level is paused, so time spent in the revive
			// dialog does not count.
			if (passed && Level.ActiveLevel.TimePassed <= _time)
			{
				CompleteObjective();
			}
		}
	}
}
