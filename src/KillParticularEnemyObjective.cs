/*
 * Completes the objective when one assigned enemy dies, by listening to that enemy's death event
 * from Start and removing the listener on destroy while the enemy still exists.
 */
using CoverShooter;
using UnityEngine;

namespace CommandoX
{
	/// <summary>
	/// Completes the objective when killing a particular enemy
	/// </summary>
	[AddComponentMenu("CommandoX/Mission/Objective/Kill Particular Enemy Objective")]
	public class KillParticularEnemyObjective : MissionObjective
	{
		[SerializeField] private CharacterHealth _enemy = null;

		protected override void Awake()
		{
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();

			_enemy.event_OnDead.AddListener(OnEnemyDeath);
		}

		private void OnDestroy()
		{
			// Unity's object check skips the removal when the enemy object has already been
			// destroyed.
			if (_enemy)
			{
				_enemy.event_OnDead.RemoveListener(OnEnemyDeath);
			}
		}

		private void OnEnemyDeath()
		{
			CompleteObjective();
		}
	}
}
