/*
 * Applies graphics quality and screen resolution from PlayerPrefs at startup. Awake writes
 * first-run defaults, chosen from device type and memory, and Start then reads them back, so the
 * defaults exist before they are loaded. The QualityLevel setter both applies the level and stores
 * it. Resolution levels 0 to 2 scale a full-screen size saved on the first run.
 */
using DortaTix;
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Managers/Settings")]
    public class Settings : Singleton<Settings>
    {
        /// <summary>
        /// Holds the last level set through QualityLevel; it stays 0 until Start loads the stored
        /// value.
        /// </summary>
        private int _qualityLevel;

        public int QualityLevel
        {
            get { return _qualityLevel; }
            set
            {
                _qualityLevel = value;
                SetQualityLevel(_qualityLevel);
            }
        }

        /// <summary>
        /// base.Awake runs first, then the first-run defaults are written; this must happen before
        /// Start reads them in LoadSettings.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            CheckFirstRun();
        }

        private void Start()
        {
            LoadSettings();
        }

        /// <summary>
        /// The level indexes the project's list of quality levels. It is also saved under
        /// QualityLevel so that LoadSettings restores it on the next run.
        /// </summary>
        public void SetQualityLevel(int level)
        {
            QualitySettings.SetQualityLevel(level);
            PlayerPrefs.SetInt("QualityLevel", level);
        }

        /// <summary>
        /// Scales the size saved on the first run, always in full screen. With 1920x1080 stored,
        /// level 0 gives 1152x648, level 1 gives 1536x864 and level 2 the full size; any other
        /// level leaves the resolution unchanged.
        /// </summary>
        public void SetScreenResolution(int level)
        {
            switch (level)
            {
                case 0:
                    Screen.SetResolution(Mathf.FloorToInt(PlayerPrefs.GetInt("ScreenWidth") * 0.6f), Mathf.FloorToInt(PlayerPrefs.GetInt("ScreenHeight") * 0.6f), true);
                    break;
                case 1:
                    Screen.SetResolution(Mathf.FloorToInt(PlayerPrefs.GetInt("ScreenWidth") * 0.8f), Mathf.FloorToInt(PlayerPrefs.GetInt("ScreenHeight") * 0.8f), true);
                    break;
                case 2:
                    Screen.SetResolution(PlayerPrefs.GetInt("ScreenWidth"), PlayerPrefs.GetInt("ScreenHeight"), true);
                    break;
                default:
                    break;
            }
        }
        
        private void LoadSettings()
        { 
            // Assigning through the property applies the level as well as storing it. Missing keys
            // read as 0, which gives quality 0 and the 60% resolution.
            QualityLevel = PlayerPrefs.GetInt("QualityLevel");
            SetScreenResolution(PlayerPrefs.GetInt("ScreenResolutionLevel"));
        }
        
        private void CheckFirstRun()
        {
            // PlayerPrefs returns 0 for an absent key, so the defaults are written only when
            // FirstRun has never been saved. After that the key holds 1 and is written back
            // unchanged on each launch.
            int firstRun = PlayerPrefs.GetInt("FirstRun");
            if(firstRun == 0)
            {
                // Takes the last entry of Screen.resolutions as the full-screen size and falls
                // back to the current screen size when the list is empty.
                Resolution[] resolutions = Screen.resolutions;
                if(resolutions.Length > 0)
                {
                    PlayerPrefs.SetInt("ScreenWidth", resolutions[resolutions.Length - 1].width);
                    PlayerPrefs.SetInt("ScreenHeight", resolutions[resolutions.Length - 1].height);
                }
                else
                {
                    PlayerPrefs.SetInt("ScreenWidth", Screen.width);
                    PlayerPrefs.SetInt("ScreenHeight", Screen.height);
                }
                
                LoadFirstRunUniversalSettings();
                
                if(SystemInfo.deviceType == DeviceType.Handheld)
                {
                    LoadFirstRunHandheldSettings();
                }
                else
                {
                    LoadFirstRunDesktopSettings();
                }

                firstRun++;
            }
            PlayerPrefs.SetInt("FirstRun", firstRun);
        }
        
        private void LoadFirstRunUniversalSettings()
        {
        }
        
        /// <summary>
        /// Phones and tablets are graded by system memory in MB. For example, 3584 MB gives quality
        /// 3 and full resolution, while 2048 MB or less gives quality 2 and the 80% level.
        /// </summary>
        private void LoadFirstRunHandheldSettings()
        {
            if(SystemInfo.systemMemorySize > 4096)
            {
                PlayerPrefs.SetInt("QualityLevel", 4);
            }
            else if(SystemInfo.systemMemorySize > 3072)
            {
                PlayerPrefs.SetInt("QualityLevel", 3);
            }
            else
            {
                PlayerPrefs.SetInt("QualityLevel", 2);
            }
            
            if(SystemInfo.systemMemorySize > 2048)
            {
                PlayerPrefs.SetInt("ScreenResolutionLevel", 2);
            }
            else
            {
                PlayerPrefs.SetInt("ScreenResolutionLevel", 1);
            }
        }
        
        /// <summary>
        /// Desktops are graded by graphics memory in MB; for example, 768 MB gives quality 4. The
        /// resolution level is always 2, the full stored size.
        /// </summary>
        private void LoadFirstRunDesktopSettings()
        {
            if(SystemInfo.graphicsMemorySize > 1024)
            {
                PlayerPrefs.SetInt("QualityLevel", 5);
            }
            else if(SystemInfo.graphicsMemorySize > 512)
            {
                PlayerPrefs.SetInt("QualityLevel", 4);
            }
            else if(SystemInfo.graphicsMemorySize > 256)
            {
                PlayerPrefs.SetInt("QualityLevel", 3);
            }
            else
            {
                PlayerPrefs.SetInt("QualityLevel", 2);
            }
            PlayerPrefs.SetInt("ScreenResolutionLevel", 2);
        }

        private void LoadFirstRunLanguageSetting()
        {
            switch(Application.systemLanguage)
            {
                case SystemLanguage.Arabic:
                    PlayerPrefs.SetInt("Language", 0);
                    break;
                case (SystemLanguage)47:
                    PlayerPrefs.SetInt("Language", 1);
                    break;
                case SystemLanguage.Dutch:
                    PlayerPrefs.SetInt("Language", 2);
                    break;
                case SystemLanguage.English:
                    PlayerPrefs.SetInt("Language", 3);
                    break;
                case SystemLanguage.French:
                    PlayerPrefs.SetInt("Language", 5);
                    break;
                case SystemLanguage.German:
                    PlayerPrefs.SetInt("Language", 6);
                    break;
                case SystemLanguage.Indonesian:
                    PlayerPrefs.SetInt("Language", 8);
                    break;
                case SystemLanguage.Italian:
                    PlayerPrefs.SetInt("Language", 9);
                    break;
                case SystemLanguage.Japanese:
                    PlayerPrefs.SetInt("Language", 10);
                    break;
                case SystemLanguage.Portuguese:
                    PlayerPrefs.SetInt("Language", 11);
                    break;
                case SystemLanguage.Russian:
                    PlayerPrefs.SetInt("Language", 12);
                    break;
                case SystemLanguage.Spanish:
                    PlayerPrefs.SetInt("Language", 13);
                    break;
                case SystemLanguage.Turkish:
                    PlayerPrefs.SetInt("Language", 14);
                    break;
                default:
                    PlayerPrefs.SetInt("Language", 3);
                    break;
            }
        }
    }
}
