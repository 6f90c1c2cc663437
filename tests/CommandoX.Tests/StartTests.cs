/*
 * Checks startup. Splash is still shown at 4.9 s and has moved on to Main by 6.9 s, where the menu
 * bar shows the salary formatted "#,0" and the star count. Raising the salary by 1234 and losing
 * focus saves it. After a restart, Main shows the new sum and a season label. For example, "1,000"
 * parses to 1000 and is expected back as "2,234".
 */
using System.Linq;
using CommandoX.Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace CommandoX.Tests
{
    public class StartTests : EngineTest
    {
        [Fact]
        public void SplashLoadsMainWhoseMenuBarShowsTheSavedSalaryAndStars()
        {
            Scenes.Register();
            Engine.LoadScene("Splash");
            Engine.Run(4.9f);
            Assert.Equal("Splash", SceneManager.GetActiveScene().name);

            Engine.Run(2f);
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            Assert.NotNull(SavegameManager.Instance);
            Assert.Empty(Engine.Exceptions);
            string salary = GameData.Instance.Salary.ToString("#,0");
            Assert.Contains(salary, Engine.ActiveTexts());
            Assert.Contains(GameData.Instance.TotalStarsCollected.ToString(), Engine.ActiveTexts());

            GameData.Instance.Salary += 1234;
            Engine.SendApplicationFocus(false);
            Restart();
            Scenes.Register();
            Engine.LoadScene("Main");
            Engine.Run(3f);
            Assert.Contains((float.Parse(salary.Replace(",", "")) + 1234).ToString("#,0"), Engine.ActiveTexts());
            Assert.Contains(Engine.ActiveTexts(), t => t.StartsWith("Season 1: "));
        }
    }
}
