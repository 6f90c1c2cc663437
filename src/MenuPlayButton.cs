/*
 * Plays a sound and spawns a loading prefab when the button is clicked; on Start, while the
 * "TutorialFirstRun" preference reads 0, it selects environment 0, level 0 and clicks itself.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using DortaTix;

namespace CommandoX
{
    [RequireComponent(typeof(Button))]
    [AddComponentMenu("CommandoX/GUI/Home/Menu Play Button")]
    public class MenuPlayButton : MonoBehaviour
    {
        [SerializeField] private GameObject _loadingPrefab;

        private void Start ()
        {
            // GetInt returns 0 for a missing key, so a fresh install counts as a first run.
            if (PlayerPrefs.GetInt("TutorialFirstRun") == 0)
            {
                Singleton<SavegameManager>.Instance.userData.missionSelectionData.activeEnvironment = 0;
                Singleton<SavegameManager>.Instance.userData.missionSelectionData.ActiveEnvironementData.activeLevel = 0;
                Click();
            }
        }

        private void StartBlaBla()
        {
            if (PlayerPrefs.GetInt("TutorialFirstRun") == 0)
            {
                // Setting the flag to 1 stops later Start calls from auto-clicking.
                PlayerPrefs.SetInt("TutorialFirstRun", 1);
                Singleton<SavegameManager>.Instance.userData.missionSelectionData.activeEnvironment = 1;
                Singleton<SavegameManager>.Instance.userData.missionSelectionData.ActiveEnvironementData.activeLevel = 0;
            }


        }


        public void Click()
        {
            AkSoundEngine.PostEvent("Play_PlayButton", gameObject);
            // Each call creates a new instance of the assigned prefab.
            Instantiate(_loadingPrefab);
        }
    }
}
