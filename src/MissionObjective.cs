/*
 * Base for mission objectives. Subclasses call CompleteObjective when their condition is met; it
 * marks the HUD slot for _objectiveId, counts the completion, fires the inspector event and
 * destroys the objective object. Start shows a slot as done when the save already records it.
 */
using DortaTix;
using UnityEngine;
using UnityEngine.Events;

namespace CommandoX
{
	public abstract class MissionObjective : MonoBehaviour
	{
		[SerializeField] private int _objectiveId;
		[SerializeField] private bool _checkCompletionOnStart = true;
		[SerializeField] private UnityEvent _onObjectiveComplete = new UnityEvent();

		public static int ObjectivesCompleted { get; private set; }
		public bool ObjectiveCompleted { get; private set; }

		protected virtual void Awake()
		{
			ObjectivesCompleted = 0;
		}

		protected virtual void Start()
		{
			if (_checkCompletionOnStart)
			{
				// Only the HUD changes here, not ObjectiveCompleted, so Level copies the slot as
				// done while compulsory checks still wait for a completion in this run.
				if (SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.objectivesCompleted[_objectiveId])
				{
					HUDObjectivePanel.Instance.SetObjectiveStatus(_objectiveId, true);
				}
			}
		}

		protected void CompleteObjective()
		{
			if (!ObjectiveCompleted)
			{
				HUDObjectivePanel.Instance.SetObjectiveStatus(_objectiveId, true);
				ObjectiveCompleted = true;
				ObjectivesCompleted++;

				_onObjectiveComplete.Invoke();

				// Destroying the object runs the subclasses' OnDestroy, which removes their event
				// listeners.
				Destroy(gameObject);
			}
		}
	}
}
