using DortaTix;
using UnityEngine;

namespace CommandoX
{
	/// <summary>
	/// Keeps a track of how many enemies have been killed by the player since the level started and 
	/// completes the objective when _kills is reached.
	/// </summary>
	[AddComponentMenu("CommandoX/Mission/Objective/Kill Enemy Based Objective")]
	public class KillEnemyBasedObjective : MissionObjective
	{
		[SerializeField] private int _kills = 1;

		protected override void Awake()
		{
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();

			EnemyHolder.Instance.event_onEnemyDeath.AddListener(OnEnemyDeath);
		}

		private void OnDestroy()
		{
			if (EnemyHolder.Instance)
			{
				EnemyHolder.Instance.event_onEnemyDeath.RemoveListener(OnEnemyDeath);
			}
		}

		private void OnEnemyDeath()
		{
			// DeadEnemyCount is EnemyHolder's total, so deaths before this objective subscribed
			// also count.
			if (EnemyHolder.Instance.DeadEnemyCount >= _kills)
			{
				CompleteObjective();
			}
		}
	}
}
