/*
 * Runs a single level: each frame it checks player health, the mission time limit, compulsory
 * objectives and checkpoint progress, and ends the mission as passed or failed. Awake publishes
 * the instance as ActiveLevel, reads the active environment and level from the save data, and
 * wires every checkpoint to report back here. Both endings raise event_BeforeMissionComplete first
 * so objective listeners can still finish, then show the game-over dialog, copy HUD objective
 * results into the save, send analytics, raise event_AfterMissionComplete and save. Passing also
 * pays the salary reward, awards a medal and advances progress.
 */
using System.Collections.Generic;
using CoverShooter;
using UnityEngine;
using UnityEngine.Analytics;
using DortaTix;
using Zenject;
using UnityEngine.Events;

namespace CommandoX
{
	/// <summary>
	/// Class controls the mission status, checkpoints and completion of a level
	/// </summary>
	/// 
	[AddComponentMenu("CommandoX/Mission/Level")]
	public class Level : MonoBehaviour, ITriggerReciever
	{
		//Dictates status of mission
		public enum Status
		{
			/// <summary>
			/// Update evaluates the mission only while Running; Paused is set while the revive
			/// dialog is open.
			/// </summary>
			Running,
			Paused,
			Passed,
			Failed
		}

		private const float checkpointChangeDistance = 5f;

		//Currently active level
		public static Level ActiveLevel = null;




		[Inject(Id = 5)]
		[SerializeField] private Transform _player;
		[SerializeField] private Transform _checkpointsContainer;

		/// <summary>
		/// Seconds of running time allowed; the default Infinity means no limit and no HUD timer.
		/// </summary>
		[SerializeField] private float _completionTime = Mathf.Infinity;
		/// <summary>
		/// When non-empty, passing depends on these objectives instead of on reaching every
		/// checkpoint.
		/// </summary>
		[SerializeField] private MissionObjective[] _compulsoryObjectives = new MissionObjective[0];
		private CharacterHealth _playerHealth;
		private MissionTrigger[] _checkpoints;
		/// <summary>
		/// Index of the checkpoint the player must reach next; it equals _checkpoints.Length once
		/// all are reached.
		/// </summary>
		private int _activeCheckpoint;
		/// <summary>
		/// Limits the revive offer to one per level load.
		/// </summary>
		private bool _adUsedToRevive;

		/// <summary>
		/// Raised with the pass flag before status and save data change, so objectives listening
		/// here can still complete and be counted in the results.
		/// </summary>
		public UnityEventBool event_BeforeMissionComplete = new UnityEventBool();
		/// <summary>
		/// Raised after the results are written, just before saving.
		/// </summary>
		public UnityEventBool event_AfterMissionComplete = new UnityEventBool();

		private Status _missionStatus;
		public Status MissionStatus { get { return _missionStatus; } private set { _missionStatus = value; } }
		public int EnvironmentId { get; private set; }
		public int LevelId { get; private set; }
		private Vector3 _playerSpawnPos;
		private Quaternion _playerSpawnRotation;
		private float _levelStartTime;

		private float _timePassed;
		/// <summary>
		/// Grows only on frames where the mission is running, unlike Time.time; TimeBasedObjective
		/// compares it with its own limit.
		/// </summary>
		public float TimePassed { get { return _timePassed; } set { _timePassed = value; } }



		private void Awake()
		{


			// Set in Awake so objectives can subscribe to this level in their Start.
			ActiveLevel = this;
			EnvironmentId = SavegameManager.Instance.userData.missionSelectionData.activeEnvironment;
			LevelId = SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.activeLevel;
			_playerHealth = _player.GetComponent<CharacterHealth>();
			// Checkpoints are visited in the order this call returns them, which follows the
			// hierarchy under the container.
			_checkpoints = _checkpointsContainer.GetComponentsInChildren<MissionTrigger>();

			foreach (var item in _checkpoints)
			{
				item.triggerReceiver = this;
				item.gameObject.SetActive(false);
			}

			// Only the first checkpoint starts active; the container needs at least one
			// MissionTrigger for this index.
			_checkpoints[0].gameObject.SetActive(true);

			_adUsedToRevive = false;
			_levelStartTime = Time.time;

            // Reports the level start together with the names of the weapons equipped in both
            // slots.
            string levelName = SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.name + " : " + SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.name;
            int activeLevel = SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.activeLevel;
            Dictionary<string, object> eventData = new Dictionary<string, object>();
            eventData.Add("Environment ID", SavegameManager.Instance.userData.missionSelectionData.activeEnvironment);
            eventData.Add("Level ID", SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.activeLevel);
            eventData.Add("Weapon used slot1", SavegameManager.Instance.userData.weaponData.weapons[WeaponSlots.slot1EquipedWeaponId].name);
            eventData.Add("Weapon used slot2", SavegameManager.Instance.userData.weaponData.weapons[WeaponSlots.slot2EquipedWeaponId].name);
            AnalyticsEvent.LevelStart(levelName, activeLevel, eventData);
        }

		private void Start()
		{
			

			//Start Mission Timer
			if (_completionTime < 10000000000)
			{
				// Mathf.Infinity fails the comparison above, so the HUD timer appears only when a
				// finite limit was set in the inspector.
				HUDTimer.Instance.SetTimer(_completionTime);
			}
		}

		private void Update()
		{
			// Paused, Passed and Failed all stop the checks and the TimePassed count, so ending
			// the mission runs only once.
			if (MissionStatus != Status.Running)
			{
				return;
			}

			// Checks run in priority order and at most one fires per frame. E.g. with MaxHealth
			// 100, health 15 offers the revive dialog (15 < 20 and above 0) if the build allows it
			// and it is unused, while health 0 skips it and fails the mission.
			if (_playerHealth.Health < _playerHealth.MaxHealth * 0.2f
				&& _playerHealth.Health > 0
				&& ExtraBuildSettings.Instance.showADDialogToRevive
				&& !_adUsedToRevive)
			{
				HUDGeneralFunctions.Instance.ShowGameoverADDialog(ADReviveCallback);
				// Pausing stops these checks until ADReviveCallback resumes the mission.
				MissionStatus = Status.Paused;

				_adUsedToRevive = true;
			}
			else if (_playerHealth.Health <= 0)
			{
				FailMission();
			}
			else if (TimePassed > _completionTime)
			{
				FailMission();
			}
			else if (_compulsoryObjectives.Length > 0)
			{
				if (CompulsoryObjectivesCompleted())
				{
					PassMission();
				}
			}
			else if (_activeCheckpoint >= _checkpoints.Length)
			{
				// Reached once the last checkpoint is entered, because TriggerReceiverOnEnter
				// moves the index past the end.
				PassMission();
			}

			TimePassed += Time.deltaTime;
		}

		/// <summary>
		/// Returns false at the first objective that is not completed; Update calls it only when
		/// the array is non-empty.
		/// </summary>
		private bool CompulsoryObjectivesCompleted()
		{
			for (int i = 0; i < _compulsoryObjectives.Length; i++)
			{
				if (!_compulsoryObjectives[i].ObjectiveCompleted)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Called by the dialog. Declining leaves health as it is, and because _adUsedToRevive
		/// stays true no second offer follows.
		/// </summary>
		private void ADReviveCallback(bool revive)
		{
			if (revive)
			{
				_playerHealth.Health = _playerHealth.MaxHealth;
			}

			MissionStatus = Status.Running;
		}



		/// <summary>
		/// Called by the active checkpoint once the player enters it or stays long enough. Stores
		/// the player's current position and rotation, then hands over to the next checkpoint.
		/// </summary>
		public void TriggerReceiverOnEnter(Collider other, GameObject invoker)
		{
			_playerSpawnPos = _player.position;
			_playerSpawnRotation = _player.rotation;

			_checkpoints[_activeCheckpoint].gameObject.SetActive(false);
			_activeCheckpoint++;

			// There is no next checkpoint after the last one; Update then sees the index at the
			// end.
			if (_activeCheckpoint < _checkpoints.Length)
			{
				_checkpoints[_activeCheckpoint].gameObject.SetActive(true);
			}
		}

		public void TriggerReceiverOnExit(Collider other, GameObject invoker)
		{

		}



		/// <summary>
		/// Zeroes the start reference, so later Time Spent values equal Time.time.
		/// </summary>
		public void ResetLevelTimer()
		{
			_levelStartTime = 0;
		}

		public void FailMission()
		{
			// Invoked with false, so the pass-only health and time objectives do not complete.
			event_BeforeMissionComplete.Invoke(false);
			MissionStatus = Status.Failed;

			InputController.Instance.ResetInput();
			// The dialog receives the level's objectives and the current HUD status of slots 0 to
			// 2.
			HUDGeneralFunctions.Instance.ShowGameoverDialog(false, SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.objectives, new bool[] { HUDObjectivePanel.Instance.GetObjectiveStatus(0), HUDObjectivePanel.Instance.GetObjectiveStatus(1), HUDObjectivePanel.Instance.GetObjectiveStatus(2) });

			// Flags are only ever set to true, so objectives earned in earlier runs stay recorded
			// even when this run fails.
			for (int i = 0; i < 3; i++)
			{
				if (HUDObjectivePanel.Instance.GetObjectiveStatus(i))
				{
					SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.objectivesCompleted[i] = true;
				}
			}


            string levelName = SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.name + " : " + SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.name;
            int activeLevel = SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.activeLevel;
            Dictionary<string, object> eventData = new Dictionary<string, object>();
            eventData.Add("Environment ID", SavegameManager.Instance.userData.missionSelectionData.activeEnvironment);
            eventData.Add("Level ID", SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.activeLevel);
            eventData.Add("Total Kills", EnemyHolder.Instance.DeadEnemyCount);
            eventData.Add("Objective 1 Completed", HUDObjectivePanel.Instance.GetObjectiveStatus(0));
            eventData.Add("Objective 2 Completed", HUDObjectivePanel.Instance.GetObjectiveStatus(1));
            eventData.Add("Objective 3 Completed", HUDObjectivePanel.Instance.GetObjectiveStatus(2));
            // Seconds since _levelStartTime, including paused time, unlike TimePassed.
            eventData.Add("Time Spent", Time.time - _levelStartTime);
            AnalyticsEvent.LevelFail(levelName, activeLevel, eventData);


            event_AfterMissionComplete.Invoke(false);
			SavegameManager.Instance.SaveData("/Savegame0");
		}

		public void PassMission()
		{
			// Must come before the HUD statuses are read, so objectives that complete on pass are
			// shown and saved.
			event_BeforeMissionComplete.Invoke(true);
			MissionStatus = Status.Passed;

			InputController.Instance.ResetInput();
			HUDGeneralFunctions.Instance.ShowGameoverDialog(true, SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.objectives, new bool[] { HUDObjectivePanel.Instance.GetObjectiveStatus(0), HUDObjectivePanel.Instance.GetObjectiveStatus(1), HUDObjectivePanel.Instance.GetObjectiveStatus(2) });
			AkSoundEngine.PostEvent("Play_LevelWin", gameObject);
			AkSoundEngine.PostEvent("Player_LevelClear", gameObject);
			//Increase salary
			GameData.Instance.Salary += SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.rewardSalary;

			for (int i = 0; i < 3; i++)
			{
				if (HUDObjectivePanel.Instance.GetObjectiveStatus(i))
				{
					SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.objectivesCompleted[i] = true;
				}
			}

			// The medal follows the saved total, e.g. 2 completed gives Silver; a total of 0
			// leaves lockStatus unchanged.
			switch (SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.TotalObjectivesCompleted)
			{
				case 1: SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.lockStatus = LevelSelectButton.ButtonStatus.Bronze; break;
				case 2: SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.lockStatus = LevelSelectButton.ButtonStatus.Silver; break;
				case 3: SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.lockStatus = LevelSelectButton.ButtonStatus.Gold; break;
			}


            string levelName = SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.name + " : " + SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.name;
            int activeLevel = SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.activeLevel;
            Dictionary<string, object> eventData = new Dictionary<string, object>();
            eventData.Add("Environment ID", SavegameManager.Instance.userData.missionSelectionData.activeEnvironment);
            eventData.Add("Level ID", SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.activeLevel);
            eventData.Add("Total Kills", EnemyHolder.Instance.DeadEnemyCount);
            eventData.Add("Objective 1 Completed", HUDObjectivePanel.Instance.GetObjectiveStatus(0));
            eventData.Add("Objective 2 Completed", HUDObjectivePanel.Instance.GetObjectiveStatus(1));
            eventData.Add("Objective 3 Completed", HUDObjectivePanel.Instance.GetObjectiveStatus(2));
            eventData.Add("Time Spent", Time.time - _levelStartTime);
            AnalyticsEvent.LevelComplete(levelName, activeLevel, eventData);


            //Update active level id
            if (SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.activeLevel < SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.levels.Length - 1)
			{
				// Moves to the next level in the same environment when this was not its last one.
				SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.activeLevel++;
			}
			//Update active environment data
			else if (SavegameManager.Instance.userData.missionSelectionData.activeEnvironment < SavegameManager.Instance.userData.missionSelectionData.TotalEnvironements - 1)
			{
				// Moving to the next environment needs enough total stars; otherwise progress
				// stays on this level and LoadMissionMenuOnContinue is set instead.
				if (GameData.Instance.TotalStarsCollected >= SavegameManager.Instance.userData.missionSelectionData.environments[SavegameManager.Instance.userData.missionSelectionData.activeEnvironment + 1].requiredStars)
				{
					SavegameManager.Instance.userData.missionSelectionData.activeEnvironment++;
					SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.activeLevel = 0;
				}
				else
				{
					HUDGeneralFunctions.Instance.LoadMissionMenuOnContinue = true;
				}
			}
			else
			{
				// After the last level of the last environment, progress wraps to the first level
				// of the first environment.
				SavegameManager.Instance.userData.missionSelectionData.activeEnvironment = 0;
				SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.activeLevel = 0;
			}

			// Unlocks whichever level is now active, so a newly reached level becomes Unlocked
			// before saving.
			if (SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.lockStatus == LevelSelectButton.ButtonStatus.Locked)
			{
				SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.lockStatus = LevelSelectButton.ButtonStatus.Unlocked;
			}

			event_AfterMissionComplete.Invoke(true);
			SavegameManager.Instance.SaveData("/Savegame0");
		}
	}
}
