/*
 * Drives the tutorial level as one coroutine started from Start, taking the player through popups,
 * camera fly-throughs and practice tasks in a fixed order. Each step shows text through
 * ShowBottomPopupText and toggles input and hint animations. It then polls every frame until a
 * condition holds: a stick or swipe past a threshold, a MissionObjective completing, the door
 * opening, health recovering, or a destroyed object turning null. Update runs alongside and turns
 * off IsTakingDamage when health gets low. After the last step the coroutine passes the mission,
 * stores a PlayerPrefs marker and sets MenuAssistant.continueMenuTutorial.
 */
using System.Collections;
using CoverShooter;
using UnityEngine;
using Zenject;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Mission/Tutorial Asssistant")]
    public class TutorialAssistant : MonoBehaviour
    {
        public CharacterHealth playerHealth;
        public GameObject movementJoystick;
        public GameObject aimJoystick;
        public MissionObjective[] missionObjectives;
        
        [Inject] public CameraManager cameraManager;
        [Inject] public InputController inputController;
        public Transform[] camTargets;
        public ReverseMaskTarget[] maskTargets;

        public Transform[] cameraLookAtTargets;

        public DoorTrigger door;

        public CharacterHealth enemyHealth;

        public CharacterHealth barrel;
        public GameObject barrelArrow;

        public CashTrigger cashBox;

        
        public GameObject movementJoystickAnimation;
        public GameObject aimJoystickAnimation;
        public GameObject cameraSwipeAnimation;
        public GameObject aimSwipeAnimation;

        public Transform cutSceneNodesContainer1;
        public Transform cutSceneNodesContainer2;

        public GameObject homeClickLadyDialog;
        
        public float bottomPopupBlankTime = 0.4f;
        

        void Awake()
        {
            // Set in Awake so the flag is already in place before any Start method runs.
            DortaTix.Singleton<LevelStartData>.Instance.hasHealthPack = true;
        }

        // Use this for initialization
        void Start()
        {
            StartCoroutine(Tutorial());
        }

        void Update()
        {
            // Checked every frame for the whole tutorial. With a MaxHealth of 100, IsTakingDamage
            // is switched off once Health falls under 35.
            if (playerHealth.IsTakingDamage && playerHealth.Health < playerHealth.MaxHealth * 0.35f)
            {
                playerHealth.IsTakingDamage = false;
            }
        }
        
        void SetCameraToPos(Transform transform)
        {
        }

        IEnumerator Tutorial()
        {
            // Waiting one frame lets every other Start in the scene run before the objectives are
            // hidden.
            yield return null;
            missionObjectives[0].gameObject.SetActive(false);
            missionObjectives[1].gameObject.SetActive(false);
            // The third objective is optional. Unity's object null check skips it when the slot is
            // empty or destroyed, and the same check guards the enemy step later on.
            if (missionObjectives[2])
            {
                missionObjectives[2].gameObject.SetActive(false);
            }

            inputController.DisableInput();

            movementJoystick.SetActive(true);
            aimJoystick.SetActive(false);

            movementJoystickAnimation.SetActive(false);
            aimJoystickAnimation.SetActive(false);
            cameraSwipeAnimation.SetActive(false);
            aimSwipeAnimation.SetActive(false);

            barrel.IsTakingDamage = false;
            barrelArrow.SetActive(false);
            // Starting at 45.5% of max keeps the player under the 50% mark that the health-pack
            // step waits for. With a MaxHealth of 100 this gives 45.5 here and 42.5 after the
            // door, and that step cannot finish until Health is back to 50 or more.
            playerHealth.Health = playerHealth.MaxHealth * 0.455f;
            homeClickLadyDialog.SetActive(false);

            // Start
            yield return null;
            DortaTix.Singleton<HUDGeneralFunctions>.Instance.RunningPanel.ShowHUDAndDialogPanel(false);
            cameraManager.MoveCameraVia(cutSceneNodesContainer1.GetComponentsInChildren<CutSceneNode>(), false);
            // Each fly-through is awaited by polling IsMovingVia, so the next text appears only
            // after the camera stops.
            while (cameraManager.IsMovingVia)
            {
                yield return null;
            }

            yield return new WaitForSeconds(0.25f);

            // The blank time leaves an empty popup up for 0.4 seconds by default before the next
            // message.
            yield return StartCoroutine(ShowBottomPopupText("Welcome back Ace. Its time for you to rejoin the fight for your nation.", bottomPopupBlankTime));
            yield return StartCoroutine(ShowBottomPopupText("This is basic training, follow the instructions to show you are battle ready."));

            // Objectives
            DortaTix.Singleton<HUDGeneralFunctions>.Instance.RunningPanel.ShowHUDAndDialogPanel(false);
            
            yield return new WaitForSeconds(0.5f);
            
            cameraManager.MoveCameraVia(cutSceneNodesContainer2.GetComponentsInChildren<CutSceneNode>(), false);
            while (cameraManager.IsMovingVia)
            {
                yield return null;
            }

            yield return null;
            // The camera type comes from activeCameraType in the saved player data, so each return
            // to the character uses that stored view.
            cameraManager.SetCameraToCharacter(false, (CameraController.CharacterCameraType)DortaTix.Singleton<SavegameManager>.Instance.userData.playerData.activeCameraType);

            DortaTix.Singleton<HUDGeneralFunctions>.Instance.RunningPanel.ShowHUDPanel(true);
            
            yield return new WaitForSeconds(0.5f);
            
            DortaTix.Singleton<HUDObjectivePanel>.Instance.OpenPanel();
            
            yield return new WaitForSeconds(0.5f);
            
            // Masks are shown before their popup and hidden after it closes, so the highlight
            // stays up while the text is read.
            DortaTix.Singleton<TutorialCanvas>.Instance.ReverseMask.ShowMask(maskTargets[0]);

            // Objectives
            yield return StartCoroutine(ShowBottomPopupText(
                "Those are the objectives of a level. Complete the objectives to unlock rewards.", 0f, false));
            
            yield return new WaitForSeconds(0.25f);
            DortaTix.Singleton<TutorialCanvas>.Instance.ReverseMask.HideMask();
            
            yield return new WaitForSeconds(0.5f);
            DortaTix.Singleton<TutorialCanvas>.Instance.ReverseMask.ShowMask(maskTargets[1]);

            // Movement
            yield return StartCoroutine(ShowBottomPopupText("Next movement. Use the left joystick to move to target location.", 0f, false));

            // The first objective is activated only after its instructions, so it cannot complete
            // during the intro.
            missionObjectives[0].gameObject.SetActive(true);
            inputController.EnableInput();
            
            movementJoystickAnimation.SetActive(true);

            // The stick must be pushed at least halfway, a magnitude of 0.5, before the hint
            // animation is removed.
            while (inputController.MovementInput.magnitude < 0.5f)
            {
                yield return null;
            }

            movementJoystickAnimation.SetActive(false);

            DortaTix.Singleton<TutorialCanvas>.Instance.ReverseMask.HideMask();

            while (!missionObjectives[0].ObjectiveCompleted)
            {
                yield return null;
            }

            // Input stays on until the movement objective completes. It is then disabled and reset
            // so a held stick does not carry into the next step.
            inputController.DisableInput();

            inputController.ResetInput();
            movementJoystick.SetActive(false);

            yield return new WaitForSeconds(1.5f);
            
            // Target Practice
            yield return StartCoroutine(ShowBottomPopupText("Next task is target practice. Destroy 3 targets.", bottomPopupBlankTime, false));

            // Aim
            yield return StartCoroutine(ShowBottomPopupText("Let's start with aiming. Swipe in bottom to aim.", 0f, false));

            yield return new WaitForSeconds(1f);
            inputController.EnableInput();
            inputController.ResetInput();
            
            DortaTix.Singleton<TutorialCanvas>.Instance.ReverseMask.ShowMask(maskTargets[3]);
            
            aimSwipeAnimation.SetActive(true);

            // A horizontal look of 0.1 or more in either direction counts, since the absolute
            // value is tested.
            while (Mathf.Abs(inputController.LookHorizontal) < 0.1f)
            {
                yield return null;
            }

            yield return new WaitForSeconds(0.25f);

            aimSwipeAnimation.SetActive(false);
            
            DortaTix.Singleton<TutorialCanvas>.Instance.ReverseMask.HideMask();
            
            yield return new WaitForSeconds(1.5f);

            missionObjectives[1].gameObject.SetActive(true);

            aimJoystick.SetActive(true);

            // Shoot
            yield return new WaitForSeconds(0.25f);
            
            DortaTix.Singleton<TutorialCanvas>.Instance.ReverseMask.ShowMask(maskTargets[4]);

            yield return StartCoroutine(ShowBottomPopupText("To shoot, aim and drag the right joystick", 0f, false));
            
            aimJoystickAnimation.SetActive(true);

            // Uses the same halfway threshold as movement, applied to the aim stick.
            while (inputController.AimInput.magnitude < 0.5f)
            {
                yield return null;
            }

            aimJoystickAnimation.SetActive(false);

            DortaTix.Singleton<TutorialCanvas>.Instance.ReverseMask.HideMask();

            while (!missionObjectives[1].ObjectiveCompleted)
            {
                yield return null;
            }

            inputController.DisableInput();

            aimJoystick.SetActive(true);

           
            yield return new WaitForSeconds(1.5f);
            
            // Camera Look
            inputController.EnableInput();
            inputController.ResetInput();
            // Not yielded, so the popup stays up while the loop below waits for the swipe;
            // HideBottomPopupText closes it afterwards.
            StartCoroutine(ShowBottomPopupText("Swipe to look around.", 0f, false, false));

            cameraSwipeAnimation.SetActive(true);

            // sqrMagnitude avoids a square root; a threshold of 0.1 here equals a swipe length of
            // about 0.316.
            while (inputController.SwipeDelta.sqrMagnitude < 0.1f)
            {
                yield return null;
            }
            
            cameraSwipeAnimation.SetActive(false);
            
            yield return new WaitForSeconds(0.25f);
            
            HideBottomPopupText();
            
            yield return new WaitForSeconds(1f);

            // Locked Gate
            inputController.DisableInput();
            inputController.ResetInput();

            // Each scripted look follows the same order: disable and reset input, point the
            // camera, wait for the popup to close, then return the camera to the character and
            // re-enable input.
            cameraManager.SetCameraLookAt(cameraLookAtTargets[1].position, 10f, 1f);
            yield return StartCoroutine(ShowBottomPopupText(
                "Interactable objects are marked with the blue glow. Move to the target and open the gate.", 0f, true
                ));
            cameraManager.SetCameraToCharacter(false, (CameraController.CharacterCameraType)DortaTix.Singleton<SavegameManager>.Instance.userData.playerData.activeCameraType);

            inputController.EnableInput();
            inputController.ResetInput();
            movementJoystick.SetActive(true);

            while (!door.IsDoorOpen)
            {
                yield return null;
            }

            // Removes 3% of max health, for example 3 out of 100, which keeps health below the
            // half mark checked in the next step.
            playerHealth.Health -= playerHealth.MaxHealth * 0.03f;


            // Mobility Enemy
            inputController.DisableInput();
            inputController.ResetInput();

            cameraManager.SetCameraLookAt(cameraLookAtTargets[2].position + Vector3.up * 1.5f, 25f, 1f);
            yield return StartCoroutine(ShowBottomPopupText(
                "Over there is real enemy, the closer they get to you the more damage they do."
                , 0f, true
            ));
            cameraManager.SetCameraToCharacter(false, (CameraController.CharacterCameraType)DortaTix.Singleton<SavegameManager>.Instance.userData.playerData.activeCameraType);

            yield return new WaitForSeconds(0.5f);
            
            inputController.ResetInput();
            inputController.EnableInput();
            
            yield return new WaitForSeconds(0.5f);
            
            DortaTix.Singleton<TutorialCanvas>.Instance.ReverseMask.ShowMask(maskTargets[5]);

            // Recorded now so that, after the health step, the code can tell whether the player
            // has moved.
            Vector3 playerPos = playerHealth.transform.position;
            // Runs concurrently like the swipe prompt. The loop below waits until Health reaches
            // half of MaxHealth, and only then are the mask and text removed.
            StartCoroutine(ShowBottomPopupText(
                "When on low health, Tap on Healthpack button to fill Health.", 0f, false, false
            ));

            while (playerHealth.Health < playerHealth.MaxHealth * 0.5f)
            {
                yield return null;
            }
            
            DortaTix.Singleton<TutorialCanvas>.Instance.ReverseMask.HideMask();
            
            HideBottomPopupText();
            
            yield return new WaitForSeconds(4f);
            
            

            if (missionObjectives[2])
            {
                missionObjectives[2].gameObject.SetActive(true);
                inputController.ResetInput();

                // Less than 0.25 units of movement since the health step counts as staying put, so
                // an extra prompt is shown before the enemy objective.
                if ((playerHealth.transform.position - playerPos).magnitude < 0.25f)
                {
                    yield return StartCoroutine(ShowBottomPopupText("Go forward and kill the enemy. ", 0f, false));
                }

                while (!missionObjectives[2].ObjectiveCompleted)
                {
                    // While the enemy objective is open, IsTakingDamage is cleared whenever health
                    // is below half, a higher cut-off than the 35% used in Update.
                    if (playerHealth.Health < playerHealth.MaxHealth * 0.5f)
                    {
                        playerHealth.IsTakingDamage = false;
                    }

                    yield return null;
                }

                inputController.ResetInput();
            }

            // Expl + Shotgun
            yield return new WaitForSeconds(0.25f);
            inputController.ResetInput();

            barrelArrow.SetActive(true);
            cameraManager.SetCameraLookAt(barrel.transform.position + Vector3.up * 1f, 14f, 1f);
            yield return StartCoroutine(ShowBottomPopupText(
                "Some objects in the environment can be exploded. Shoot the barrel to open the way."
                , 0f, true
            ));
            cameraManager.SetCameraToCharacter(false, (CameraController.CharacterCameraType)DortaTix.Singleton<SavegameManager>.Instance.userData.playerData.activeCameraType);

            // Damage was switched off at the start of the coroutine, so earlier shots cannot
            // destroy the barrel before this step.
            barrel.IsTakingDamage = true;

            // A destroyed Unity object compares as false, so this loop ends once the barrel is
            // destroyed. The cash box loop below works the same way.
            while (barrel)
            {
                yield return null;
            }

            inputController.ResetInput();

            yield return new WaitForSeconds(0.25f);
            inputController.ResetInput();

            cameraManager.SetCameraLookAt(cashBox.transform.position, 25f, 1f);
            yield return StartCoroutine(ShowBottomPopupText(
                "There are many lootboxes in different levels. Collect the cash to unlock better equipment."
                , 0f, true
            ));

            cameraManager.SetCameraToCharacter(false, (CameraController.CharacterCameraType)DortaTix.Singleton<SavegameManager>.Instance.userData.playerData.activeCameraType);

            while (cashBox)
            {
                yield return null;
            }
            
            inputController.DisableInput();
            inputController.ResetInput();
            
            yield return StartCoroutine(ShowBottomPopupText(
                "Congratulations Ace, you have completed your training. You can now join your first mission."
                , 0f, true
            ));
            
            // Runs only after the final popup has been closed.
            Level.ActiveLevel.PassMission();
            
            PlayerPrefs.SetInt("TutorialFirstRun", 1);

            MenuAssistant.continueMenuTutorial = true;
            // Realtime waits ignore Time.timeScale, so the closing mask and dialog still appear if
            // time is slowed or stopped after the mission passes.
            yield return new WaitForSecondsRealtime(3.5f);
            
            DortaTix.Singleton<TutorialCanvas>.Instance.ReverseMask.ShowMask(maskTargets[6]);
            
            yield return new WaitForSecondsRealtime(0.5f);

            homeClickLadyDialog.SetActive(true);
        }

        /// <summary>
        /// Shows the text, then waits until the popup is no longer visible, which is decided
        /// outside this method. With a waitTime above zero it then shows empty text with the same
        /// flags for that many seconds and hides the popup. With zero it returns as soon as the
        /// popup closes.
        /// </summary>
        IEnumerator ShowBottomPopupText(string text, float waitTime = 0f, bool hideHUD = true, bool blockRaycast = true)
        {
            DortaTix.Singleton<HUDGeneralFunctions>.Instance.ShowBottomPopupText(text, hideHUD, blockRaycast);
            while (DortaTix.Singleton<HUDGeneralFunctions>.Instance.BottomPopupText.IsVisible)
            {
                yield return null;
            }

            if (waitTime > 0)
            {
                DortaTix.Singleton<HUDGeneralFunctions>.Instance.ShowBottomPopupText(string.Empty, hideHUD, blockRaycast);
                yield return new WaitForSeconds(waitTime);

                DortaTix.Singleton<HUDGeneralFunctions>.Instance.HideBottomPopupText();
            }
        }

        /// <summary>
        /// Closes the prompts that were started without being yielded.
        /// </summary>
        void HideBottomPopupText()
        {
            DortaTix.Singleton<HUDGeneralFunctions>.Instance.HideBottomPopupText();
        }
    }
}
