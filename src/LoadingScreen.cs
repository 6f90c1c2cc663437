/*
 * Shows a persistent loading screen with the active level's three objectives, plays an optional
 * story scene before the first level, then loads the level's main scene and an optional second
 * scene while filling a progress bar. One coroutine started in Start drives the whole flow. The
 * button handlers and the ad callback only set shared flags (_storyOnGoing, _loadLevelNow,
 * _adProcessed), which the coroutine polls once per frame. Whether the player starts with a health
 * pack is written into LevelStartData before the level loads. The object outlives scene changes
 * and destroys itself once loading and any loading ad have finished.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Loading Screen")]
    public class LoadingScreen : DortaTix.Singleton<LoadingScreen>
    {
        [SerializeField]
        GameObject _loadingPanel;
        [SerializeField]
        GameObject _preloadPanel;
        [SerializeField]
        Image _loadingBar;
        [SerializeField]
        Image[] _objectiveImage;
        [SerializeField]
        Text[] _objectiveText;

        [SerializeField]
        Text _watchADButtonText;

        Coroutine _loadingCoroutine;

        bool _adProcessed;
        bool _storyOnGoing;
        bool _loadLevelNow;

        protected override void Awake()
        {
            base.Awake();
            // The coroutine replaces the current scene with a single-mode LoadSceneAsync, so
            // without this the component and its running coroutine would be destroyed partway
            // through loading.
            DontDestroyOnLoad(gameObject);

            // Reset here so the pack can only be granted by ClickWatchADButton or WatchADCallback
            // during this loading screen.
            LevelStartData.Instance.hasHealthPack = false;

            // Expects the active level to have at least three objectives and completion flags, and
            // both serialized arrays to hold at least three entries; fewer throws an index
            // exception.
            for(int i = 0; i < 3; i++)
            {
                _objectiveText[i].text = SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.objectives[i];
                if (SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.objectivesCompleted[i])
                {
                    _objectiveImage[i].sprite = SpriteManager.Instance.ObjectiveCompleted;
                    _objectiveText[i].color = ColorManager.Instance.CompleteObjectiveColor;
                }
                else
                {
                    _objectiveImage[i].sprite = SpriteManager.Instance.ObjectiveNormal;
                    _objectiveText[i].color = ColorManager.Instance.NormalObjectiveColor;
                }
            }

            // Premium players get the pack without an ad, matching the shortcut in
            // ClickWatchADButton.
            if (SavegameManager.Instance.userData.playerData.PremiumMode)
            {
                _watchADButtonText.text = "Free!";
            }
            else
            {
                _watchADButtonText.text = "Watch AD!";
            }
        }

        void Start()
        {
            _loadingCoroutine = StartCoroutine(LoadLevelCoroutine());
        }

        public void ClickWatchADButton()
        {
            if (SavegameManager.Instance.userData.playerData.PremiumMode)
            {
                LevelStartData.Instance.hasHealthPack = true;
                LoadLevel();
                return;
            }

            // For non-premium players the pack is decided later in WatchADCallback, once the
            // rewarded video reports its result.
            ADsManager.Instance.ShowRewardedVideo(WatchADCallback);
        }

        void WatchADCallback(ADShowResult result)
        {
            if (result == ADShowResult.Finished)
            {
                LevelStartData.Instance.hasHealthPack = true;
                LoadLevel();
            }
            else if (result == ADShowResult.Skipped)
            {
                // A skipped or failed ad still continues to the level, but only after the player
                // closes the popup. The listener is registered before the dialog is shown.
                DialogCanvas.Instance.PopupTextDialog.Dialog.event_OnClose.AddListener(OnADFailedPopupDialogClose);
                DialogCanvas.Instance.ShowPopupTextDialog("Health Pack", "AD was skipped", null);
            }
            else
            {
                DialogCanvas.Instance.PopupTextDialog.Dialog.event_OnClose.AddListener(OnADFailedPopupDialogClose);
                DialogCanvas.Instance.ShowPopupTextDialog("Health Pack", "AD failed to load", null);
            }
        }

        void OnADFailedPopupDialogClose()
        {
            LoadLevel();
        }

        public void ClickNextButton()
        {
            LoadLevel();
        }

        public void SkipStory()
        {
            // This only ends the story wait loop in LoadLevelCoroutine; loading then carries on
            // from the preload step.
            _storyOnGoing = false;
        }

        public void LoadLevel()
        {
            // This only sets a flag that the coroutine polls. When the level has a second scene,
            // the coroutine sets it back to false at the preload step, so a call made before that
            // point is overwritten.
            _loadLevelNow = true;
        }

        void SetActiveScreen(ActiveScreen activeScreen)
        {
            switch (activeScreen)
            {
                case ActiveScreen.None:
                    _preloadPanel.SetActive(false);
                    _loadingPanel.SetActive(false);
                    break;
                case ActiveScreen.Loading:
                    _preloadPanel.SetActive(false);
                    _loadingPanel.SetActive(true);
                    break;
                case ActiveScreen.Preload:
                    _preloadPanel.SetActive(true);
                    _loadingPanel.SetActive(false);
                    break;
            }
        }

        IEnumerator LoadLevelCoroutine()
        {
            string scene1 = SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.sceneName;
            string scene2 = SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.sceneName2;

            int activeLevel = SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.activeLevel;
            int totalLevel = SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.levels.Length;

            // The optional beforeStoryScene plays only before the first level of the environment
            // (index 0).
            if (activeLevel == 0)
            {
                string beforeStoryScene = SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.beforeStoryScene;

                if (!string.IsNullOrEmpty(beforeStoryScene))
                {
                    _loadingBar.fillAmount = 0;
                    SetActiveScreen(ActiveScreen.Loading);

                    //wait to clear screen
                    yield return null;

                    var stat = SceneManager.LoadSceneAsync(beforeStoryScene);

                    // Keeps the loading panel up for at least half a second, even for a fast load.
                    yield return new WaitForSecondsRealtime(0.5f);

                    _loadingBar.fillAmount = stat.progress;

                    while (!stat.isDone)
                    {
                        _loadingBar.fillAmount = stat.progress;
                        yield return null;
                    }

                    yield return new WaitForSecondsRealtime(1f);

                    SetActiveScreen(ActiveScreen.None);

                    // Both panels are hidden so the story scene is visible, and the coroutine
                    // waits until SkipStory is called.
                    _storyOnGoing = true;

                    while (_storyOnGoing)
                    {
                        yield return null;
                    }
                }
            }

            // The preload panel, where the player chooses whether to watch an ad, appears only for
            // two-scene levels; single-scene levels go straight to loading.
            if (!string.IsNullOrEmpty(scene2))
            {
                SetActiveScreen(ActiveScreen.Preload);
                _loadLevelNow = false;
            }
            else
            {
                _loadLevelNow = true;
            }

            while (!_loadLevelNow)
            {
                yield return null;
            }

            _loadingBar.fillAmount = 0;
            SetActiveScreen(ActiveScreen.Loading);

            //wait to clear screen
            yield return null;

            //Load level part1
            {
                AsyncOperation stat = SceneManager.LoadSceneAsync(scene1);
                while (!stat.isDone)
                {
                    // The first scene fills the bar from 0 to 0.5; for example, progress 0.9 shows
                    // as 0.45.
                    _loadingBar.fillAmount = stat.progress * 0.5f;
                    yield return null;
                }
            }

            // Defaults to true so that levels without a loading ad never block at the wait below.
            _adProcessed = true;
            //Load level part2
            if (!string.IsNullOrEmpty(scene2))
            {
                if (ExtraBuildSettings.Instance.showLoadingAD)
                {
                    _adProcessed = false;
                    ADsManager.Instance.ShowRewardedVideo((result) =>
                    {
                        // Any ad result counts as processed; the reward outcome is ignored here.
                        _adProcessed = true;
                    });
                }

                // Additive mode keeps scene1 loaded. The bar runs from 0.5 to 1; for example,
                // progress 0.6 shows as 0.8.
                AsyncOperation stat = SceneManager.LoadSceneAsync(scene2, LoadSceneMode.Additive);
                while (!stat.isDone)
                {
                    _loadingBar.fillAmount = 0.5f + stat.progress * 0.5f;
                    yield return null;
                }
            }

            _loadingBar.fillAmount = 1;

            yield return new WaitForSecondsRealtime(1f);

            // Keeps the screen up until the loading ad has reported back.
            while (!_adProcessed)
            {
                yield return null;
            }

            yield return new WaitForSecondsRealtime(1.5f);

            // Destroying the object removes the screen and ends this coroutine.
            Destroy(gameObject);
        }

        /// <summary>
        /// SetActiveScreen maps each value to panel visibility; None hides both panels.
        /// </summary>
        public enum ActiveScreen
        {
            None,
            Loading,
            Preload
        }
    }
}
