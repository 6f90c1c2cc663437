/*
 * Bridges the savegame's PlayerData record and the live game data kept in
 * SavegameManager.userData, which the rest of the game reads. Its public properties forward
 * straight to whichever PlayerData is current. On each load and save event from SavegameManager it
 * copies values one way. OnGameLoad spreads the saved arrays into mission, weapon, skin and combo
 * data, and OnGameSave rebuilds those arrays from that data just before the file is written. The
 * subscriptions made in Awake tie it to that cycle, so both singletons must exist for either path
 * to run.
 */
using DortaTix;
using UnityEngine;
using UnityEngine.Events;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Savegame/Game Data")]
    public class GameData : Singleton<GameData>
    {
        /// <summary>
        /// Listeners get no arguments and must read Salary themselves.
        /// </summary>
        public UnityEvent event_OnSalaryChange = new UnityEvent();
        
        public bool PremiumMode
        {
            get
            {
                return PlayerData.PremiumMode;
            }
            set
            {
                PlayerData.PremiumMode = value;
            }
        }

        public float Salary
        {
            get
            {
                return PlayerData.Salary;
            }
            set
            {
                PlayerData.Salary = value;
                
                // Raised after the value is stored, so a listener reading Salary sees the new
                // amount.
                event_OnSalaryChange.Invoke();
            }
        }


        public int TotalStarsCollected
        {
            get
            {
                // Read from the mission selection data rather than from PlayerData, so it reflects
                // objective flags only after OnGameLoad has copied them in.
                return SavegameManager.Instance.userData.missionSelectionData.TotalObjectivesCompleted;
            }
        }
        
        public int SalaryLevel
        {
            get
            {
                return PlayerData.salaryLevel;
            }
            set
            {
                PlayerData.salaryLevel = value;
            }
        }
        
        /// <summary>
        /// Looked up through SavegameManager on every access instead of being cached. When LoadData
        /// swaps in a freshly deserialized PlayerData, every property here reads and writes the new
        /// object at once.
        /// </summary>
        private PlayerData PlayerData
        {
            get
            {
                return SavegameManager.Instance.userData.playerData;
            }
            set
            {
                SavegameManager.Instance.userData.playerData = value;
            }
        }
        
        protected override void Awake()
        {
            base.Awake();
            // Subscribing in Awake puts the handlers in place before SavegameManager's Start calls
            // LoadData, as long as both objects are active when the scene loads. A later
            // subscription would miss that first load.
            SavegameManager.Instance.event_OnLoad.AddListener(OnGameLoad);
            SavegameManager.Instance.event_OnSave.AddListener(OnGameSave);
        }

        void OnDestroy()
        {
            // Unhooks both handlers so SavegameManager stops calling into this component once it
            // is destroyed.
            SavegameManager.Instance.event_OnLoad.RemoveListener(OnGameLoad);
            SavegameManager.Instance.event_OnSave.RemoveListener(OnGameSave);
        }

        void OnGameLoad()
        {
            // Handle Level Unlock
            SavegameManager.Instance.userData.missionSelectionData.activeEnvironment = PlayerData.activeEnvironment;

            // Each loop is bounded by the saved array, not by the scene list. With a fresh
            // PlayerData, whose constructor makes every array zero length, these loops do nothing
            // and the scene's default levels, locks and objectives stay as they are.
            for (int i = 0; i < PlayerData.activeLevels.Length; i++)
            {
                SavegameManager.Instance.userData.missionSelectionData.environments[i].activeLevel =
                    PlayerData.activeLevels[i];
            }

            for (int i = 0; i < PlayerData.environmentLockStatus.Length; i++)
            {
                // Lock states are stored as plain ints and cast back to the enums here. OnGameSave
                // does the reverse cast, so both sides rely on the enum members keeping their
                // numeric values.
                SavegameManager.Instance.userData.missionSelectionData.environments[i].lockStatus =
                    (EnvironmentLock.LockStatus) PlayerData.environmentLockStatus[i];
            }
            
            for (int i = 0; i < PlayerData.levelLockStatus.Length; i++)
            {
                for (int j = 0; j < PlayerData.levelLockStatus[i].Length; j++)
                {
                    SavegameManager.Instance.userData.missionSelectionData.environments[i].levels[j]
                        .lockStatus = (LevelSelectButton.ButtonStatus) PlayerData.levelLockStatus[i][j];
                }
            }

            // Indexed as environment, then level, then objective. Files written by OnGameSave hold
            // three objectives per level, so k runs from 0 to 2.
            for (int i = 0; i < PlayerData.objectiveComplete.Length; i++)
            {
                for (int j = 0; j < PlayerData.objectiveComplete[i].Length; j++)
                {
                    for (int k = 0; k < PlayerData.objectiveComplete[i][j].Length; k++)
                    {
                        SavegameManager.Instance.userData.missionSelectionData.environments[i].levels[j]
                            .objectivesCompleted[k] = PlayerData.objectiveComplete[i][j][k];
                    }
                }
            }

            // Handle Skins And Weapon Collection
            WeaponSlots.slot1EquipedWeaponId = PlayerData.slot1EquipedWeaponId;
            // WeaponSlots is accessed statically, so equipped weapon ids go into shared static
            // state rather than into userData.
            WeaponSlots.slot2EquipedWeaponId = PlayerData.slot2EquipedWeaponId;
            for (int i = 0; i < PlayerData.weaponLocked.Length; i++)
            {
                SavegameManager.Instance.userData.weaponData.weapons[i].locked = PlayerData.weaponLocked[i];
            }

            for (int i = 0; i < PlayerData.skinLocked.Length; i++)
            {
                SavegameManager.Instance.userData.skinsData.skins[i].locked = PlayerData.skinLocked[i];
            }
            SavegameManager.Instance.userData.skinsData.activeSkin = PlayerData.activeSkin;

            // Handle Combos

            for (int i = 0; i < PlayerData.comboUsed.Length; i++)
            {
                SavegameManager.Instance.userData.storePanelData.combos[i].used =
                    PlayerData.comboUsed[i];
            }

            // No salary is assigned during a load, so the event is raised by hand to let listeners
            // pick up the loaded figure.
            event_OnSalaryChange.Invoke();
        }

        void OnGameSave()
        {
            // Runs from event_OnSave, which SaveData raises before serializing, so whatever is
            // copied here is what reaches the file.
            PlayerData.activeEnvironment =
                SavegameManager.Instance.userData.missionSelectionData.activeEnvironment;
            // Each array is replaced with a new one sized from the current scene data, so the
            // saved shape matches the live lists whatever shape the loaded file had. For example,
            // two environments holding 4 and 5 levels give activeLevels of length 2 and
            // levelLockStatus rows of length 4 and 5. They also give an objectiveComplete of 2 by
            // (4 or 5) by 3 bools.
            PlayerData.activeLevels =
                new int[SavegameManager.Instance.userData.missionSelectionData.TotalEnvironements];
            for (int i = 0; i < PlayerData.activeLevels.Length; i++)
            {
                PlayerData.activeLevels[i] = SavegameManager.Instance.userData.missionSelectionData
                    .environments[i].activeLevel;
            }

            PlayerData.environmentLockStatus =
                new int[SavegameManager.Instance.userData.missionSelectionData.TotalEnvironements];
            for (int i = 0; i < PlayerData.environmentLockStatus.Length; i++)
            {
                PlayerData.environmentLockStatus[i] = (int) SavegameManager.Instance.userData
                    .missionSelectionData.environments[i].lockStatus;
            }

            PlayerData.levelLockStatus =
                new int[SavegameManager.Instance.userData.missionSelectionData.TotalEnvironements][];
            for (int i = 0; i < PlayerData.levelLockStatus.Length; i++)
            {
                PlayerData.levelLockStatus[i] = new int[SavegameManager.Instance.userData
                    .missionSelectionData.environments[i].levels.Length];
                for (int j = 0; j < PlayerData.levelLockStatus[i].Length; j++)
                {
                    PlayerData.levelLockStatus[i][j] = (int) SavegameManager.Instance.userData
                        .missionSelectionData.environments[i].levels[j].lockStatus;
                }
            }

            PlayerData.objectiveComplete =
                new bool[SavegameManager.Instance.userData.missionSelectionData.TotalEnvironements][][];
            for (int i = 0; i < PlayerData.objectiveComplete.Length; i++)
            {
                PlayerData.objectiveComplete[i] = new bool[SavegameManager.Instance.userData
                    .missionSelectionData.environments[i].levels.Length][];
                for (int j = 0; j < PlayerData.objectiveComplete[i].Length; j++)
                {
                    // Fixed at three flags per level. Only the first three entries of
                    // objectivesCompleted are saved, and each level needs at least three.
                    PlayerData.objectiveComplete[i][j] = new bool[3];
                    for (int k = 0; k < PlayerData.objectiveComplete[i][j].Length; k++)
                    {
                        PlayerData.objectiveComplete[i][j][k] = SavegameManager.Instance.userData
                            .missionSelectionData.environments[i].levels[j].objectivesCompleted[k];
                    }
                }
            }

            // Equipped ids are read back from the static WeaponSlots fields, mirroring the restore
            // in OnGameLoad.
            PlayerData.slot1EquipedWeaponId = WeaponSlots.slot1EquipedWeaponId;
            PlayerData.slot2EquipedWeaponId = WeaponSlots.slot2EquipedWeaponId;
            PlayerData.weaponLocked =
                new bool[SavegameManager.Instance.userData.weaponData.weapons.Length];
            for (int i = 0; i < PlayerData.weaponLocked.Length; i++)
            {
                PlayerData.weaponLocked[i] = SavegameManager.Instance.userData.weaponData.weapons[i].locked;
            }

            PlayerData.skinLocked = new bool[SavegameManager.Instance.userData.skinsData.skins.Length];
            for (int i = 0; i < PlayerData.skinLocked.Length; i++)
            {
                PlayerData.skinLocked[i] = SavegameManager.Instance.userData.skinsData.skins[i].locked;
            }
            PlayerData.activeSkin = SavegameManager.Instance.userData.skinsData.activeSkin;


            // Handle Combos
            PlayerData.comboUsed = new bool[SavegameManager.Instance.userData.storePanelData.combos.Length];
            for (int i = 0; i < PlayerData.comboUsed.Length; i++)
            {
                PlayerData.comboUsed[i] =
                    SavegameManager.Instance.userData.storePanelData.combos[i].used;
            }
        }
    }
}
