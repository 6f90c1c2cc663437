/*
 * Checks pausing and the revive offer in a level started by MissionTests.Play. Shown reads a
 * private GameStateUI panel field by name and reports whether it is active. Paused counts a
 * timeScale under 0.001 as paused, and the tests expect the pause panel and the revive panel to
 * freeze time that way.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace CommandoX.Tests
{
    public class PauseTests : EngineTest
    {
        private static bool Shown(string panel)
        {
            return ((Component)Inspector.Get(GameStateUI.Instance, panel)).gameObject.activeSelf;
        }

        private static bool Paused()
        {
            return Time.timeScale < 0.001f;
        }

        [Fact]
        public void PauseStopsGameTimeUntilResumeAndMenuLeavesWithTimeRunning()
        {
            PauseButton pause = null;
            LevelScene level = MissionTests.Play(1, s => pause = MissionTests.Add<PauseButton>(s.Hud.GetComponent<HUDGeneralFunctions>().RunningPanel));
            pause.Click();
            Engine.Run(1f);
            // Play already ran 0.5 s, so TimePassed under 0.6 s shows that the further second
            // after the click barely advanced the level clock.
            Assert.True(Shown("_pausePanel") && Paused() && level.Level.TimePassed < 0.6f);
            HUDGeneralFunctions.Instance.ResumeGame();
            Assert.False(Shown("_pausePanel") || Paused());
            Input.SetKeyDown(KeyCode.Escape);
            Engine.Step();
            Assert.True(Shown("_pausePanel") && Paused());

            HUDGeneralFunctions.Instance.LoadMenu();
            Engine.Step();
            Assert.True(SceneManager.GetActiveScene().name == "Main" && !Paused());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void BelowAFifthOfHealthTheReviveIsOfferedOnceAndAFinishedAdRefillsHealth()
        {
            LevelScene level = MissionTests.Play();
            // 80 of 100 health leaves exactly a fifth, and no offer appears. Five more leave 15,
            // below a fifth, so the offer opens, pauses the game and marks the mission Paused.
            level.Health.Deal(80f);
            Engine.Step();
            Assert.False(Shown("_gameoverADPanel"));
            level.Health.Deal(5f);
            Engine.Run(0.5f);
            Assert.True(Shown("_gameoverADPanel") && Paused());
            Assert.Equal(Level.Status.Paused, level.Level.MissionStatus);

            HUDGeneralFunctions.Instance.GameoverADDialogWatchAD();
            Engine.Step();
            Assert.Equal(100f, level.Health.Health);
            Assert.False(Shown("_gameoverADPanel") || Paused());
            // After the refill to 100, dropping to 15 again brings no second offer. The last 15
            // damage kill the player, and the mission fails.
            level.Health.Deal(85f);
            Engine.Step();
            Assert.False(Shown("_gameoverADPanel"));
            level.Health.Deal(15f);
            Engine.Run(4f);
            Assert.Contains("MISSION   FAILED", Engine.ActiveTexts());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AFailedAdOrClosingTheOfferGoesOnWithoutRevive()
        {
            // The two runs share a fresh start. Run 0 tries an ad that fails and closes its popup,
            // and run 1 closes the offer. Both must resume running with health left at 15.
            for (int run = 0; run < 2; run++)
            {
                Restart();
                LevelScene level = MissionTests.Play();
                ADsManager.Instance.Result = ADShowResult.Failed;
                level.Health.Deal(85f);
                Engine.Step();
                if (run == 0)
                {
                    HUDGeneralFunctions.Instance.GameoverADDialogWatchAD();
                    Assert.Contains("AD failed to show", Engine.ActiveTexts());
                    Assert.True(Paused());
                    DialogCanvas.Instance.PopupTextDialog.Dialog.CloseDialog();
                }
                else
                {
                    HUDGeneralFunctions.Instance.GameoverADDialogClose();
                }
                Engine.Step();
                Assert.False(Shown("_gameoverADPanel") || Paused());
                Assert.Equal(Level.Status.Running, level.Level.MissionStatus);
                Assert.Equal(15f, level.Health.Health);
            }
            Assert.Empty(Engine.Exceptions);
        }
    }
}
