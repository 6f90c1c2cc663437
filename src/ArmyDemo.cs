/*
 * Prepares a demo run. It points the saved mission selection at the last environment and that
 * environment's last level, equips the two configured weapons, plays a button sound and spawns the
 * loading prefab.
 */
using DortaTix;
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/ArmyDemo")]
    public class ArmyDemo : MonoBehaviour
    {
        public GameObject loadingPrefab;
        public int slot01ActiveWeapon;
        public int slot02ActiveWeapon = 1;

        private void Awake()
        {
            // Writes 10 to the TutorialFirstRun key every time this component wakes, before any
            // demo can start.
            PlayerPrefs.SetInt("TutorialFirstRun", 10);
        }

        public void StartDemo()
        {
            // The index is the count minus one, so with 4 environments index 3 becomes active. The
            // next line reads ActiveEnvironementData, so this assignment must come first.
            Singleton<SavegameManager>.Instance.userData.missionSelectionData.activeEnvironment = Singleton<SavegameManager>.Instance.userData.missionSelectionData.TotalEnvironements - 1;
            Singleton<SavegameManager>.Instance.userData.missionSelectionData.ActiveEnvironementData.activeLevel
                = Singleton<SavegameManager>.Instance.userData.missionSelectionData.ActiveEnvironementData.levels.Length - 1;
            WeaponSlots.slot1EquipedWeaponId = slot01ActiveWeapon;
            WeaponSlots.slot2EquipedWeaponId = slot02ActiveWeapon;
            AkSoundEngine.PostEvent("Play_PlayButton", gameObject);
            Instantiate(loadingPrefab);
        }
    }
}
