/*
 * Checks the comic story against a hand-built two-page comic that RegisterStory registers as
 * Story01. It is watched frame by frame through the texts Engine reports as shown, with Comic
 * keeping only the panel and dialogue labels. One test follows the story from Main on to Level01;
 * the other plays it without a loading screen, both to its end and when skipped with Escape.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace CommandoX.Tests
{
    public class ComicTests : EngineTest
    {
        /// <summary>
        /// Registers "Story01": a comic of two pages, each with panels "P1a", "P1b" and dialogues
        /// "D1a", "D1b" (page 2 alike), and a skip button.
        /// </summary>
        private static void RegisterStory()
        {
            Engine.RegisterScene("Story01", () =>
            {
                var comic = Inspector.Fill(new GameObject("Story").AddComponent<ComicAnimator>());
                comic.gameObject.AddComponent<SkipStoryButton>();
                for (int page = 1; page <= 2; page++)
                {
                    var panels = Child(comic.comicPagesContainer, typeof(ComicPage));
                    var dialogues = Child(comic.comicPageDialogusContainer, typeof(ComicPageDialogues));
                    foreach (string letter in new[] { "a", "b" })
                    {
                        Child(panels, typeof(CanvasGroup), typeof(ComicPagePanel), typeof(Text)).GetComponent<Text>().text = "P" + page + letter;
                        var dialogue = Child(dialogues, typeof(ComicPageDialoguesPanel), typeof(Text));
                        dialogue.GetComponent<Text>().text = "D" + page + letter;
                        dialogue.GetComponent<ComicPageDialoguesPanel>().time = 1f;
                    }
                }
            });
        }

        /// <summary>
        /// Adds the child under parent keeping its local layout. Any ComicPagePanel on it gets a
        /// time of 0.5, against the dialogues' 1.
        /// </summary>
        private static Transform Child(Transform parent, params System.Type[] components)
        {
            var child = new GameObject("Child", components);
            child.transform.SetParent(parent, false);
            if (child.GetComponent<ComicPagePanel>())
            {
                child.GetComponent<ComicPagePanel>().time = 0.5f;
            }
            return child.transform;
        }

        /// <summary>
        /// Keeps shown texts of three characters beginning with P or D, which all the story's
        /// labels are.
        /// </summary>
        private static List<string> Comic() => Engine.ActiveTexts().Where(t => t.Length == 3 && "PD".Contains(t[0])).ToList();

        [Fact]
        public void StoryPlaysPagePanelsAndDialoguesInTurnThenHandsBackToTheLoadingScreen()
        {
            LoadingTests.Register("Level01");
            RegisterStory();
            Engine.LoadScene("Main");
            Engine.Run(1f);
            Assert.Equal("Story01", SceneManager.GetActiveScene().name);
            var comic = Object.FindObjectOfType<ComicAnimator>();
            Assert.Equal(1f, comic.blackImage.color.a);

            // order keeps each label's first appearance, and overlaps keeps each frame's sorted
            // set of labels shown together. minAlpha tracks how far the black cover fades, and the
            // 60-second limit ends the loop if the story never leaves.
            var order = new List<string>();
            var overlaps = new HashSet<string>();
            float minAlpha = 1f;
            while (SceneManager.GetActiveScene().name == "Story01" && Time.time < 60f)
            {
                Engine.Step();
                var shown = Comic();
                order.AddRange(shown.Except(order));
                overlaps.Add(string.Join(" ", shown.OrderBy(t => t)));
                minAlpha = System.Math.Min(minAlpha, comic.blackImage.color.a);
            }
            // Panels and dialogues must appear alternately, page by page. A page's panels may
            // share the screen, but two dialogues, or labels of both pages, never may, and the
            // cover must become fully transparent.
            Assert.Equal(new[] { "P1a", "D1a", "P1b", "D1b", "P2a", "D2a", "P2b", "D2b" }, order);
            Assert.Contains(overlaps, s => s.Contains("P1a P1b"));
            Assert.Contains("P1b", overlaps);
            Assert.Equal(0f, minAlpha);
            Assert.DoesNotContain(overlaps, s => s.Contains("D1a D1b") || s.Contains("1") && s.Contains("2"));

            Engine.Run(5f);
            Assert.Equal("Level01", SceneManager.GetActiveScene().name);
            Assert.False(LoadingScreen.Instance);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void WithoutALoadingScreenTheStoryEndsInMainAndTheBackKeySkipsItAtOnce()
        {
            // The plain pass is still in the story at 9 seconds and reaches Main 5 seconds later.
            // The skipping pass presses Escape at 3 seconds and expects Main one sixtieth of a
            // second later.
            foreach (bool skip in new[] { false, true })
            {
                Restart();
                LoadingTests.Register();
                RegisterStory();
                PlayerPrefs.SetInt("TutorialFirstRun", 1);
                Engine.LoadScene("Main");
                SceneManager.LoadScene("Story01");
                Engine.Run(skip ? 3f : 9f);
                Assert.Equal("Story01", SceneManager.GetActiveScene().name);
                if (skip)
                {
                    Input.SetKeyDown(KeyCode.Escape);
                }
                Engine.Run(skip ? 1f / 60f : 5f);
                Assert.Equal("Main", SceneManager.GetActiveScene().name);
                Assert.Empty(Engine.Exceptions);
            }
        }
    }
}
