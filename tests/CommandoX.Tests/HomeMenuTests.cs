/*
 * Exercises the Main scene's home menu. BuildHome adds two MPanel entries, an options dropdown, an
 * app-quit handler and an auto-scrolling credits view to the scene's MultiPanel. Tests then drive
 * these with panel calls, simulated Escape presses and mouse releases. Back presses Escape and
 * advances one frame, so each call is one back step. The tests check panel state, banner and
 * dropdown positions, dialog callbacks and Application.quitRequested, which they expect to turn
 * true only once nothing else is left to close.
 */
using System;
using System.Collections.Generic;
using CommandoX.Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CommandoX.Tests
{
    public class HomeMenuTests : EngineTest
    {
        private MultiPanel _menu;
        private MPanel[] _panels;
        private RectTransform _banner;
        private RectTransform _dropdown;
        private MenuOptionsButton _options;
        private CreditsAutoScroll _credits;

        // Main's home: the top menu with two panels, the options button, the app quit and credits.
        private void BuildHome()
        {
            Engine.Build(() =>
            {
                // Marks the second objective of the first level complete, which the home texts
                // show as a count of 1.
                Scenes.BuildMain().GetComponent<SavegameManager>().userData.missionSelectionData.environments[0].levels[0].objectivesCompleted[1] = true;
                _menu = UnityEngine.Object.FindObjectOfType<MultiPanel>();
                // Each panel gets its own Image and Panel children, so activating one can be told
                // apart from the other.
                _panels = new[] { new MPanel(), new MPanel() };
                foreach (MPanel panel in _panels)
                {
                    panel.myImage = Kid(_menu, "Image");
                    panel.myPanel = Kid(_menu, "Panel");
                }
                Inspector.Set(_menu, "_mPanels", _panels);
                _banner = (RectTransform)UnityEngine.Object.FindObjectOfType<SmallLevelImage>().transform;
                _options = Inspector.Fill(Kid(_menu, "Options").AddComponent<MenuOptionsButton>());
                _dropdown = (RectTransform)Inspector.Get(_options, "_optionDropdownTransform");
                Kid(_menu, "Quit").AddComponent<AppQuit>();
                var view = Kid(_menu, "Credits").AddComponent<ScrollRect>();
                view.content = (RectTransform)Kid(view, "Content").transform;
                // The credits content is 300 tall, pinned at its top edge, starts at y 120 and
                // scrolls up at 100 per second.
                view.content.sizeDelta = new Vector2(100f, 300f);
                view.content.pivot = new Vector2(0.5f, 1f);
                view.content.anchoredPosition = new Vector2(0f, 120f);
                _credits = view.gameObject.AddComponent<CreditsAutoScroll>();
                _credits.scrollRect = view;
                _credits.contentRectTransform = view.content;
                _credits.scrollSpeed = new Vector2(0f, 100f);
            });
            Engine.Step();
        }

        /// <summary>
        /// Creates a UI child with a RectTransform; passing false keeps its local values instead of
        /// its world position.
        /// </summary>
        private static GameObject Kid(Component parent, string name)
        {
            var kid = new GameObject(name, typeof(RectTransform));
            kid.transform.SetParent(parent.transform, false);
            return kid;
        }

        /// <summary>
        /// Presses Escape and advances one frame.
        /// </summary>
        private static void Back()
        {
            Input.SetKeyDown(KeyCode.Escape);
            Engine.Step();
        }

        [Fact]
        public void HomeMenuOpensAPanelTheBackKeyClosesItAndThenQuits()
        {
            BuildHome();
            GameData.Instance.Salary = 5000;
            // After 1.5 s the salary reads 5,000 and the banner has settled at y 50.
            Engine.Run(1.5f);
            Assert.Contains("5,000", Engine.ActiveTexts());
            Assert.Contains("1", Engine.ActiveTexts());
            Assert.Contains("Season 1: Basic Training", Engine.ActiveTexts());
            Assert.Equal(50f, _banner.anchoredPosition.y, 0.2f);

            // Opening panel 1 shows its panel and image, keeps panel 0 hidden and moves the banner
            // to y 0.
            _menu.SetActivePanel(1);
            Input.SetMouseButtonUp(0);
            Engine.Run(1f);
            Assert.True(_panels[1].myPanel.activeSelf && _panels[1].myImage.activeSelf);
            Assert.False(_panels[0].myPanel.activeSelf);
            Assert.Equal(0f, _banner.anchoredPosition.y, 0.2f);

            // The first back closes the open panel (ActivePanel −1) without quitting; the second,
            // with nothing open, requests quit.
            Back();
            Assert.Equal(-1, _menu.ActivePanel);
            Assert.False(_panels[1].myPanel.activeSelf);
            Assert.False(Application.quitRequested);
            Back();
            Assert.True(Application.quitRequested);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void BackKeyRunsTheLatestActionDropsThrowingOnesAndClosesTheOptions()
        {
            BuildHome();
            var ran = new List<string>();
            BackButtonManager.Instance.RegisterBackAction(() => ran.Add("first"));
            BackButtonManager.Instance.RegisterBackAction(() => throw new InvalidOperationException());
            // Selecting the open panel again closes it; switching between panels leaves only the
            // last one shown.
            _menu.SetActivePanel(0);
            _menu.SetActivePanel(0);
            Assert.Equal(-1, _menu.ActivePanel);
            Assert.False(_panels[0].myPanel.activeSelf);
            _menu.SetActivePanel(1);
            _menu.SetActivePanel(0);
            _menu.SetActivePanel(1);
            Assert.False(_panels[0].myPanel.activeSelf);
            // The open panel closes before any registered action runs. The next back reaches the
            // actions: the latest one throws and is dropped, only first has run, and the app does
            // not quit.
            Back();
            Assert.Equal(-1, _menu.ActivePanel);
            Assert.Empty(ran);
            Back();
            Assert.Equal(new[] { "first" }, ran);
            Assert.False(Application.quitRequested);

            // A mouse release in the same run as the click leaves the dropdown open, with y equal
            // to its height; a later release closes it to 0. When reopened, back closes it, and
            // the following back quits.
            _options.Click();
            Input.SetMouseButtonUp(0);
            Engine.Run(1f);
            Assert.Equal(_dropdown.sizeDelta.y, _dropdown.anchoredPosition.y, 0.2f);
            Input.SetMouseButtonUp(0);
            Engine.Run(1f);
            Assert.Equal(0f, _dropdown.anchoredPosition.y, 0.2f);
            _options.Click();
            Engine.Run(1f);
            Back();
            Engine.Run(1f);
            Assert.Equal(0f, _dropdown.anchoredPosition.y, 0.2f);
            Assert.False(Application.quitRequested);
            Back();
            Assert.True(Application.quitRequested);
        }

        [Fact]
        public void DialogsShowTheirTextCloseOnceAndCreditsScrollToTheEnd()
        {
            BuildHome();
            int closed = 0;
            // Back closes the popup because DialogBackButtonActions registered it. The callback
            // fires once even when CloseDialog is called again afterwards.
            DialogCanvas.Instance.ShowPopupTextDialog("Health Pack", "AD was skipped", () => closed++);
            Assert.Contains("Health Pack", Engine.ActiveTexts());
            Assert.Contains("AD was skipped", Engine.ActiveTexts());
            DortaTix.Dialog popup = DialogCanvas.Instance.PopupTextDialog.Dialog;
            popup.gameObject.AddComponent<DialogBackButtonActions>().RegisterBackButtonAction();
            Back();
            Assert.False(popup.gameObject.activeSelf);
            popup.CloseDialog();
            Assert.Equal(1, closed);
            Assert.False(Application.quitRequested);
            // Closing One runs its callback, which shows Two in the same popup, so the popup stays
            // active; closing Two counts a second close.
            DialogCanvas.Instance.ShowPopupTextDialog("One", "", () => DialogCanvas.Instance.ShowPopupTextDialog("Two", "", () => closed++));
            popup.CloseDialog();
            Assert.True(popup.gameObject.activeSelf);
            popup.CloseDialog();
            Assert.Equal(2, closed);

            // The rate button hides the dialog and opens the store page for
            // Application.identifier.
            DialogCanvas.Instance.OpenRateDialog();
            var rate = UnityEngine.Object.FindObjectOfType<RateDialog>();
            rate.ClickRateButton();
            Assert.False(rate.gameObject.activeSelf);
            Assert.Equal("market://details?id=" + Application.identifier, Application.lastOpenedURL);

            // After 3 s the credits have stopped: scroll is false, the content rests between 248
            // and 250, and it stays there a second later.
            Engine.Run(3f);
            Assert.False(_credits.scroll);
            float end = _credits.contentRectTransform.anchoredPosition.y;
            Assert.InRange(end, 248f, 250f);
            Engine.Run(1f);
            Assert.Equal(end, _credits.contentRectTransform.anchoredPosition.y);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
