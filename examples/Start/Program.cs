// The start: does Unity's part for the first two scenes and no more. It registers "Splash" and
// "Main" with the stand-in engine, loads "Splash", steps frames until "Main" has run a second and
// prints what the screen shows (the active Texts).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace CommandoX.Start
{
    public static class Scenes
    {
        /// <summary>Registers the scenes "Splash" and "Main" as the build settings list them.</summary>
        public static void Register()
        {
            Engine.RegisterScene("Splash", () => new GameObject("Splash").AddComponent<Splash>());
            Engine.RegisterScene("Main", () => BuildMain());
        }

        /// <summary>
        /// The Main scene's game-wide managers, holding the game data (Data/UserData.json), and the
        /// home menu bar with the season and level banner. Returns the managers' object.
        /// </summary>
        public static GameObject BuildMain()
        {
            var managers = new GameObject("Managers");
            var savegame = managers.AddComponent<SavegameManager>();
            string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "UserData.json"));
            JsonUtility.FromJsonOverwrite(json, savegame);
            foreach (WeaponData.Weapon weapon in savegame.userData.weaponData.weapons)
            {
                // The weapon's art, which the scene holds: a blank sprite and preview mesh.
                weapon.sprite = new Sprite();
                weapon.mesh = Engine.Prefab(weapon.name, root => { });
            }
            Inspector.Set(savegame, "_dontDestroyOnLoad", true);
            Keep(managers.AddComponent<GameData>());
            Keep(managers.AddComponent<Settings>());
            Keep(managers.AddComponent<BackButtonManager>());
            Keep(managers.AddComponent<LevelStartData>());
            Keep(managers.AddComponent<ExtraBuildSettings>());
            Keep(managers.AddComponent<ComboManager>());
            Keep(managers.AddComponent<DailyRewardManager>());
            Keep(managers.AddComponent<WatchADForCash>());
            Keep(Inspector.Fill(managers.AddComponent<SpriteManager>()));
            var colors = Keep(managers.AddComponent<ColorManager>());
            Inspector.Set(colors, "_normalObjectiveColor", Color.white);
            Inspector.Set(colors, "_completeObjectiveColor", Color.green);
            managers.AddComponent<ADsManager>();
            managers.AddComponent<IAPManager>();

            var dialogs = Keep(new GameObject("DialogCanvas", typeof(RectTransform)).AddComponent<DialogCanvas>());
            Inspector.Set(dialogs, "_popupTextDialog", Dialog<PopupTextDialog>(dialogs.transform));
            Inspector.Set(dialogs, "_rateDialog", Dialog<RateDialog>(dialogs.transform));
            Inspector.Fill(dialogs).transform.GetChild(2).gameObject.SetActive(false);

            var home = new GameObject("Home", typeof(RectTransform));
            Inspector.Fill(home.AddComponent<MenuBar>());
            var topMenu = Inspector.Set(Inspector.Fill(home.AddComponent<MultiPanel>()), "_mPanels", new MPanel[0]);
            var banner = new GameObject("LevelBanner", typeof(RectTransform));
            banner.transform.SetParent(home.transform, false);
            var levelImage = Inspector.Set(banner.AddComponent<SmallLevelImage>(), "_topMenuMultiPanel", topMenu);
            Inspector.Fill(Inspector.Set(levelImage, "_rectTransform", banner.transform));
            return managers;
        }

        /// <summary>
        /// A closed dialog as the scenes hold them: the script and its Dialog on one object, its
        /// other references filled with children.
        /// </summary>
        public static T Dialog<T>(Transform parent) where T : Component
        {
            var dialog = new GameObject(typeof(T).Name, typeof(RectTransform));
            dialog.transform.SetParent(parent, false);
            var script = dialog.AddComponent<T>();
            Inspector.Set(script, "_dialog", dialog.GetComponent<DortaTix.Dialog>() ?? dialog.AddComponent<DortaTix.Dialog>());
            dialog.SetActive(false);
            return Inspector.Fill(script);
        }

        /// <summary>Marks a game-wide manager to live on across scene loads.</summary>
        private static T Keep<T>(T manager) where T : Component
        {
            return Inspector.Set(manager, "_dontDestroyOnLoad", true);
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "savedata");
            bool firstRun = !File.Exists(Path.Combine(Application.persistentDataPath, "Savegame0"));
            Console.WriteLine(firstRun ? "First run: no save yet" : "Save found: settings and progress reused");
            Scenes.Register();
            Engine.LoadScene("Splash");
            while (SceneManager.GetActiveScene().name != "Main")
            {
                Engine.Step();
            }
            Engine.Run(1f);
            Engine.SendApplicationFocus(false);

            Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
            Console.WriteLine("Quality level " + PlayerPrefs.GetInt("QualityLevel") + ", screen " + Screen.width + "x" + Screen.height);
            foreach (string text in Engine.ActiveTexts())
            {
                Console.WriteLine(text);
            }
        }
    }
}
