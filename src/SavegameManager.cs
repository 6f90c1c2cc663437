/*
 * Writes and reads the player's PlayerData with BinaryFormatter in a file under
 * Application.persistentDataPath. Each save and load is announced through UnityEvents, so
 * listeners can copy data in before writing and spread it out after reading. Start loads once at
 * launch, and losing application focus triggers a save. UserData holds the live game data, and its
 * PlayerData member is the only part written to disk. Reading goes through SavegameBinder, which
 * resolves only PlayerData and the array types its fields use.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using DortaTix;
using UnityEngine;
using UnityEngine.Events;
using System;//Added this in my saves to make NonSerializedAttibute work
using System.Runtime.Serialization;

//I added a namespace to separate this code from other claseses names as PlayerData, UserData

namespace CommandoX
{
    // This script runs at Run-Time to manage savedata.
    // ref: http://answers.unity3d.com/questions/873893/the-new-versions-of-unity-data-is-not-being-saved.html
    // ref: https://www.youtube.com/watch?v=TWE4g8Yh9wU
    // ref: https://www.youtube.com/watch?v=u81VWi_05WY
    // ref: https://docs.unity3d.com/ScriptReference/Serialization.AnimationCurve.html
    // ref: https://www.youtube.com/watch?v=EPYe4n8X5oE
    // ref: http://answers.unity3d.com/questions/38971/how-to-save-animationcurves-to-disk.html
    // ref: http://answers.unity3d.com/questions/8771/calculate-value-of-animationcurve-in-c-at-timex.html
    // ref: http://answers.unity3d.com/questions/12555/save-animationcurves-runtime.html

    [AddComponentMenu("CommandoX/Savegame/Savegame Manager")]
    public class SavegameManager : Singleton<SavegameManager>
    {
        /// <summary>
        /// Other components share this as the single live copy. The playerData inside it is
        /// replaced on each successful load.
        /// </summary>
        public UserData userData = new UserData();

        public UnityEvent event_OnSave = new UnityEvent();
        public UnityEvent event_OnLoad = new UnityEvent();

        void Start()
        {
            // GetInt returns 0 for a missing key. On a first launch, or whenever the stored marker
            // is below 2, the save file is deleted once before loading, and the marker is then
            // raised so later launches keep their saves.
            if (PlayerPrefs.GetInt("DirtySaveData") < 2)
            {
                DeleteData();
                PlayerPrefs.SetInt("DirtySaveData", 2);
            }

            LoadData();
        }

        /// <summary>
        /// Saves to the default file name whenever the application loses focus.
        /// </summary>
        private void OnApplicationFocus(bool focus)
        {
            if (!focus)
            {
                SaveData();
            }
        }

        // Serializes the player data with the Binary Formatter into the given file
        public void SaveData(string fileName = "/Savegame0")
        {
            // Raised before the formatter runs so listeners such as GameData can copy live data
            // into playerData first.
            event_OnSave.Invoke();
            
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            // FileMode.Create truncates an existing file, so each save replaces the previous one
            // whole.
            Stream openFileStream = File.Open(Application.persistentDataPath + fileName, FileMode.Create);

            binaryFormatter.Serialize(openFileStream, userData.playerData);
            openFileStream.Close();
        }

        public void LoadData(string fileName = "/Savegame0")
        {
            // Deserializes the player data from the given file, if it exists
            if (File.Exists(Application.persistentDataPath + fileName))
            {
                try
                {
                    BinaryFormatter binaryFormatter = new BinaryFormatter();
                    // With this binder, any type outside its list makes Deserialize throw, and the
                    // catch below absorbs that.
                    binaryFormatter.Binder = new SavegameBinder();
                    using Stream openFileStream = File.Open(Application.persistentDataPath + fileName, FileMode.Open);
                    // Assigned only when deserialization succeeds. A missing file or any exception
                    // leaves the previous playerData in place, which on the first load is the
                    // constructor's empty one.
                    userData.playerData = (PlayerData) binaryFormatter.Deserialize(openFileStream);
                    openFileStream.Close();
                }

                catch
                {
                }
            }

            // Raised whether or not a file was read, so listeners always get a load pass at
            // startup.
            event_OnLoad.Invoke();
        }

        public void DeleteData(string fileName = "/Savegame0")
        {
            // File.Delete does not throw when the file is absent, so this can run on a first
            // launch.
            File.Delete(Application.persistentDataPath + fileName);
        }
    }

    // Only lets the savegame types through when reading a savegame file
    sealed class SavegameBinder : SerializationBinder
    {
        static readonly Type[] allowedTypes =
        {
            typeof(PlayerData), typeof(int[]), typeof(int[][]), typeof(bool[]), typeof(bool[][]), typeof(bool[][][])
        };

        /// <summary>
        /// Matches on the full type name alone and ignores the assembly name. For example,
        /// "System.Int32[]" maps to int[], while any name not in the list throws
        /// SerializationException.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            foreach (Type type in allowedTypes)
            {
                if (type.FullName == typeName)
                {
                    return type;
                }
            }

            throw new SerializationException("Unexpected type in savegame: " + typeName);
        }
    }

    [Serializable]
    public class PlayerData
    {
        public int activeEnvironment;
        public int[] activeLevels;
        public int[] environmentLockStatus;
        public int[][] levelLockStatus;
        public bool[][][] objectiveComplete;

        public bool[] weaponLocked;
        public bool[] skinLocked;
        public int activeSkin;

        public int slot1EquipedWeaponId;
        public int slot2EquipedWeaponId;
        public int activeCameraType;

        public int salaryLevel;

        private bool _premiumMode;
        public bool PremiumMode
        {
            get
            {
                return _premiumMode;
            }
            set
            {
                // Enabling premium turns both noADs and salary2XEverytime on, and disabling it
                // clears both, overriding whatever they held before.
                _premiumMode = value;

                if (_premiumMode)
                {
                    noADs = true;
                    salary2XEverytime = true;
                }
                else
                {
                    noADs = false;
                    salary2XEverytime = false;
                }
            }
        }

        /// <summary>
        /// The salary is kept shifted by a random offset instead of as the plain value. Both
        /// private fields are serialized with the object, so the offset survives a save and load.
        /// </summary>
        private float _encodedSalary;
        private float _encodedSalaryOffset;
        public float Salary
        {
            get
            {
                return _encodedSalary - _encodedSalaryOffset;
            }
            set
            {
                // The offset is drawn on the first assignment, while it is still zero, and reused
                // afterwards. For example, an offset of 250.5 with a salary of 100 stores 350.5,
                // and the getter returns 350.5 − 250.5 = 100.
                if (_encodedSalaryOffset == 0)
                {
                    _encodedSalaryOffset = UnityEngine.Random.Range(-1000f, 1000f);
                }
                _encodedSalary = value + _encodedSalaryOffset;
            }
        }

        // combos
        public int activeComboId = -1;
        public long storeNextWatchADTimeTicks;
        public bool[] comboUsed;
        public long storeNextComboTimeTicks;
        public bool noADs;
        public bool salary2XEverytime;

        public int dailyRewardActiveDay;
        public long dailyRewardStartTimeTicks;
        public bool todaysRewardCollected;
        public int dailyRewardDay5WeaponId;

        
        /// <summary>
        /// Arrays start empty rather than null, so the loops in GameData.OnGameLoad run zero times
        /// before any save exists.
        /// </summary>
        public PlayerData()
        {
            environmentLockStatus = new int[0];
            activeLevels = new int[0];
            levelLockStatus = new int[0][];
            objectiveComplete = new bool[0][][];

            weaponLocked = new bool[0];
            skinLocked = new bool[0];

            comboUsed = new bool[0];
        }
    }

    [Serializable]
    public class UserData
    {
        /// <summary>
        /// Skipped when UserData itself is serialized; SaveData writes this object on its own.
        /// </summary>
        [NonSerialized] public PlayerData playerData;
        public MissionSelectionData missionSelectionData;
        public WeaponData weaponData;
        public SkinsData skinsData;
        public StorePanelData storePanelData;
        public DailyRewardData dailyRewardData;

        public UserData()
        {
            // Created up front so accessors reaching through SavegameManager have an object before
            // the first load.
            playerData = new PlayerData();
        }
    }
}
