/*
 * Awards this objective when the mission passes with the player still holding enough health. Awake
 * turns the serialized fraction into an absolute health value, and a listener on the active
 * level's before-completion event compares current health with it.
 */
using CoverShooter;
using UnityEngine;
using Zenject;

namespace CommandoX
{
	[AddComponentMenu("CommandoX/Mission/Objective/Health Based Objective")]
	public class HealthBasedObjective : MissionObjective
	{
		[Inject] private CharacterHealth _playerHealth;
		[Range(0, 1)]
		[SerializeField] private float _requiredHealth = 0.5f;

		protected override void Awake()
		{
			base.Awake();

			// Converts the 0 to 1 fraction in place into health points, e.g. 0.5 of a MaxHealth of
			// 200 becomes 100.
			_requiredHealth = _playerHealth.MaxHealth * _requiredHealth;
		}

		protected override void Start()
		{
			base.Start();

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
			if (passed && _playerHealth.Health >= _requiredHealth)
			{
				CompleteObjective();
			}
		}
	}
}
