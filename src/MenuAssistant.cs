/*
 * Runs the home menu tutorial, which walks the player through buying and equipping a weapon, or
 * opens the missions panel, depending on static flags set before the scene loads. The tutorial
 * coroutine repeats one pattern: hide every mask and hint, wait a second, point the reverse mask
 * at the next target with its hint, then poll each frame until the player does the expected
 * action.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DortaTix;

namespace CommandoX {
    [AddComponentMenu("CommandoX/GUI/Home/Menu Assistant")]
    public class MenuAssistant : MonoBehaviour {

        /// <summary>
        /// Indexed 0 to 5 in step order alongside maskHintPanels, so both arrays need at least six
        /// entries.
        /// </summary>
        public ReverseMaskTarget[] maskTargets;
        public GameObject[] maskHintPanels;

        public MultiPanel menuMultiPanel;
        public WeaponPanel weaponPanel;
        public GameObject weaponSlotPanel;

        /// <summary>
        /// Read once in Start and then cleared; the tutorial takes priority if both flags are set.
        /// </summary>
        public static bool continueMenuTutorial = false;
        public static bool openMissionsMenuOnStart = false;

        private void Start() {
            if (continueMenuTutorial) {
                StartTutorial();
                continueMenuTutorial = false;
            } else if(openMissionsMenuOnStart) {
                OpenMissionsMenu();
                openMissionsMenuOnStart = false;
            }
        }

        public void StartTutorial() {
            StartCoroutine(TutorialCoroutine());
        }

        private IEnumerator TutorialCoroutine() {

            // Buy Weapons ***********************
            HideMasks();
            // These are scaled seconds, so the pauses do not advance while the time scale is zero.
            yield return new WaitForSeconds(1);
            TutorialCanvas.Instance.ReverseMask.ShowMask(maskTargets[0], null);
            maskHintPanels[0].SetActive(true);

            while (menuMultiPanel.ActivePanel != 1) yield return null;
            // Reached once the menu shows panel 1.
            HideMasks();
            yield return new WaitForSeconds(1);
            TutorialCanvas.Instance.ReverseMask.ShowMask(maskTargets[1], null);
            maskHintPanels[1].SetActive(true);

            while (weaponPanel.ActiveWeaponId != 1) yield return null;
            // Reached once weapon 1 is the selected weapon.
            HideMasks();
            yield return new WaitForSeconds(1);
            TutorialCanvas.Instance.ReverseMask.ShowMask(maskTargets[2], null);
            maskHintPanels[2].SetActive(true);

            while (weaponSlotPanel.activeSelf == false) yield return null;

            // Reached once the weapon slot panel is active.
            HideMasks();
            yield return new WaitForSeconds(1);
            TutorialCanvas.Instance.ReverseMask.ShowMask(maskTargets[3], null);
            maskHintPanels[3].SetActive(true);

            while (WeaponSlots.slot1EquipedWeaponId != 1 && WeaponSlots.slot2EquipedWeaponId != 1) yield return null;

            // The loop above runs while neither slot holds weapon 1, so equipping it in either
            // slot moves on.
            HideMasks();
            yield return new WaitForSeconds(1);
            TutorialCanvas.Instance.ReverseMask.ShowMask(maskTargets[4], null);
            maskHintPanels[4].SetActive(true);

            while (menuMultiPanel.ActivePanel == 1) yield return null;

            // Reached once the menu leaves panel 1.
            HideMasks();
            yield return new WaitForSeconds(1);
            // The last step shows mask 5 and its hint, then the coroutine ends and leaves both
            // visible.
            TutorialCanvas.Instance.ReverseMask.ShowMask(maskTargets[5], null);
            maskHintPanels[5].SetActive(true);
        }

        private void HideMasks() {
            TutorialCanvas.Instance.ReverseMask.HideMask();

            // Hides every hint, not only the current one, so no step leaves an earlier hint on
            // screen.
            for (int i = 0; i < maskHintPanels.Length; i++) {
                maskHintPanels[i].SetActive(false);
            }
        }

        private void OpenMissionsMenu() {
            menuMultiPanel.SetActivePanel(0);
        }
    }
}
