/*
 * Checks that progress saved on focus loss survives a restart, that an old or foreign save is
 * dropped, and that quality and resolution defaults follow the reported device. StartMain builds
 * Main and steps once so the save is loaded. SaveAndRestart records the salary, sends the focus
 * loss that writes the save, clears the static weapon slots and restarts. StartWithQualityOption
 * adds four toggles that set quality levels 2 to 5.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using CommandoX.Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Lock = CommandoX.LevelSelectButton.ButtonStatus;

namespace CommandoX.Tests
{
    public class SaveAndSettingsTests : EngineTest
    {
        /// <summary>
        /// Derives from PlayerData, so a file holding it is of another type than the save the game
        /// writes.
        /// </summary>
        [Serializable]
        private class ForeignData : PlayerData
        {
        }

        private static UserData StartMain()
        {
            Engine.Build(() => Scenes.BuildMain());
            Engine.Step();
            return SavegameManager.Instance.userData;
        }

        private float SaveAndRestart()
        {
            float salary = GameData.Instance.Salary;
            Engine.SendApplicationFocus(false);
            // The equipped-weapon ids are static. Zeroing them before the restart means a later
            // match proves they came back from the save.
            WeaponSlots.slot1EquipedWeaponId = WeaponSlots.slot2EquipedWeaponId = 0;
            Restart();
            return salary;
        }

        [Fact]
        public void ProgressWrittenOnFocusLossComesBackOnTheNextStart()
        {
            UserData data = StartMain();
            var levels = data.missionSelectionData.environments[0].levels;
            Assert.Equal(0f, GameData.Instance.Salary);
            Assert.Equal(Lock.Locked, levels[1].lockStatus);

            levels[0].lockStatus = Lock.Gold;
            levels[0].objectivesCompleted[2] = true;
            levels[1].lockStatus = Lock.Unlocked;
            data.missionSelectionData.environments[0].activeLevel = 1;
            data.weaponData.weapons[1].locked = data.weaponData.weapons[2].locked = false;
            WeaponSlots.slot1EquipedWeaponId = 2;
            WeaponSlots.slot2EquipedWeaponId = 1;
            data.skinsData.skins[1].locked = false;
            data.skinsData.activeSkin = 1;
            data.storePanelData.combos[1].used = true;
            GameData.Instance.Salary += 12345.67f;
            float salary = SaveAndRestart();

            data = StartMain();
            levels = data.missionSelectionData.environments[0].levels;
            Assert.Equal(salary, GameData.Instance.Salary);
            Assert.Equal(new[] { Lock.Gold, Lock.Unlocked, Lock.Locked }, Array.ConvertAll(levels, l => l.lockStatus));
            Assert.Equal(new[] { false, false, true }, levels[0].objectivesCompleted);
            // One completed objective counts as one star.
            Assert.Equal(1, GameData.Instance.TotalStarsCollected);
            Assert.Equal(1, data.missionSelectionData.environments[0].activeLevel);
            // Weapon 0 was already unlocked and 1 and 2 were unlocked here, so only weapon 3 stays
            // locked.
            Assert.Equal(new[] { false, false, false, true }, Array.ConvertAll(data.weaponData.weapons, w => w.locked));
            Assert.Equal((2, 1), (WeaponSlots.slot1EquipedWeaponId, WeaponSlots.slot2EquipedWeaponId));
            Assert.False(data.skinsData.skins[1].locked);
            Assert.Equal(1, data.skinsData.activeSkin);
            Assert.Equal(new[] { false, true, false }, Array.ConvertAll(data.storePanelData.combos, c => c.used));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void OldSaveIsDeletedOnceAndAFileOfAnotherTypeIsRefused()
        {
            StartMain();
            GameData.Instance.Salary = 5000;
            // With DirtySaveData set, the next start drops the 5000 save and starts from 0. The
            // 700 saved afterwards survives, so the drop happens only once.
            PlayerPrefs.SetInt("DirtySaveData", 1);
            SaveAndRestart();
            StartMain();
            Assert.Equal(0f, GameData.Instance.Salary);
            GameData.Instance.Salary = 700;
            SaveAndRestart();
            StartMain();
            Assert.Equal(700f, GameData.Instance.Salary);
            Restart();

            var foreign = new ForeignData();
            foreign.Salary = 9999;
            foreign.weaponLocked = new bool[4];
            // The ForeignData object is written straight into Savegame0 with BinaryFormatter. The
            // next start refuses it, with salary 0 and weapon 1 still locked, and later saves work
            // again.
            using (Stream file = File.Create(Path.Combine(SaveFolder, "Savegame0")))
            {
                new BinaryFormatter().Serialize(file, foreign);
            }
            UserData data = StartMain();
            Assert.Equal(0f, GameData.Instance.Salary);
            Assert.True(data.weaponData.weapons[1].locked);
            GameData.Instance.Salary = 300;
            SaveAndRestart();
            StartMain();
            Assert.Equal(300f, GameData.Instance.Salary);
            Assert.Empty(Engine.Exceptions);
        }

        private static Toggle[] StartWithQualityOption()
        {
            var toggles = new Toggle[4];
            Engine.Build(() =>
            {
                Scenes.BuildMain();
                var option = new GameObject("QualityLevelOption").AddComponent<QualityLevelOption>();
                for (int i = 0; i < toggles.Length; i++)
                {
                    // Toggle i selects quality level 2 + i, so a quality level q is shown by
                    // toggles[q - 2].
                    int level = 2 + i;
                    toggles[i] = new GameObject("Toggle" + i).AddComponent<Toggle>();
                    toggles[i].onValueChanged.AddListener(on => { if (on) option.SetQualityLevel(level); });
                }
                Inspector.Set(option, "_qualityLevelToggle", toggles);
            });
            Engine.Step();
            return toggles;
        }

        [Fact]
        public void FirstRunStoresDeviceDefaultsAndAChosenLevelIsAppliedOnTheNextStart()
        {
            // On the first run, a handheld device with 3500 memory gets quality 3 and the largest
            // listed resolution, 2400x1080. On later runs the stored QualityLevel 5 holds, even
            // with less memory and no listed resolutions.
            SystemInfo.deviceType = DeviceType.Handheld;
            SystemInfo.systemMemorySize = 3500;
            Screen.resolutions = new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 2400, height = 1080 } };
            Toggle[] toggles = StartWithQualityOption();
            Assert.Equal(3, QualitySettings.GetQualityLevel());
            Assert.Equal((2400, 1080), (Screen.width, Screen.height));
            Assert.Equal(new[] { false, true, false, false }, Array.ConvertAll(toggles, t => t.isOn));

            toggles[3].isOn = true;
            Assert.Equal(5, QualitySettings.GetQualityLevel());
            Restart();
            SystemInfo.systemMemorySize = 1024;
            Screen.resolutions = new Resolution[0];
            PlayerPrefs.SetInt("ScreenResolutionLevel", 0);
            toggles = StartWithQualityOption();
            Assert.Equal(5, QualitySettings.GetQualityLevel());
            Assert.Equal((1440, 648), (Screen.width, Screen.height));
            Assert.True(toggles[3].isOn);
            Restart();
            // A stored QualityLevel of 0 turns on the first toggle.
            PlayerPrefs.SetInt("QualityLevel", 0);
            Assert.True(StartWithQualityOption()[0].isOn);
            Assert.Empty(Engine.Exceptions);
        }

        [Theory]
        [InlineData(DeviceType.Handheld, 4097, 0, 4, 1280)]
        [InlineData(DeviceType.Handheld, 2048, 0, 2, 1024)]
        [InlineData(DeviceType.Desktop, 0, 1025, 5, 1280)]
        [InlineData(DeviceType.Desktop, 0, 513, 4, 1280)]
        [InlineData(DeviceType.Desktop, 0, 257, 3, 1280)]
        [InlineData(DeviceType.Desktop, 0, 256, 2, 1280)]
        public void FirstRunQualityAndResolutionFollowTheDevice(DeviceType type, int memory, int graphics, int quality, int width)
        {
            // Handheld quality follows system memory: over 4096 gives 4, and 2048 gives 2 with
            // width 1024. Desktop quality follows graphics memory: over 1024, 512 and 256 give 5,
            // 4 and 3, and 256 gives 2. Height stays width * 9 / 16, so 1024 gives 576.
            SystemInfo.deviceType = type;
            SystemInfo.systemMemorySize = memory;
            SystemInfo.graphicsMemorySize = graphics;
            Screen.width = 1280;
            Screen.height = 720;
            Toggle[] toggles = StartWithQualityOption();
            Assert.Equal(quality, QualitySettings.GetQualityLevel());
            Assert.Equal((width, width * 9 / 16), (Screen.width, Screen.height));
            Assert.True(toggles[quality - 2].isOn);
        }
    }
}
