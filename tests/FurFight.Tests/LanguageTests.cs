using System.Linq;
using FurFight.Framework.Localization;
using UnityEngine;
using Xunit;

namespace FurFight.Tests
{
    /// <summary>
    /// J35: the language chosen in the settings, and the localization it rests on.
    /// </summary>
    [Collection(InProcess.Name)]
    public sealed class LanguageTests
    {
        /// <summary>
        /// The settings' language list holds English and German (LocalizationCSV); choosing the
        /// second relabels the translated texts, and the choice is kept for the next start.
        /// </summary>
        [Fact]
        public void ChoosingGermanRelabelsTheMenu()
        {
            var run = new PlayerRun();
            string output = run.Run(Steps.SignUp("Pia", "tap MenuGUI.ToChestStoreWindow", "print", "tap MenuGUI.ToMainWindow",
                "click Canvas/MainMenu/settingsButton", "tap LanguageViewer.OnValueChanged 1", "tap MenuGUI.ToChestStoreWindow", "print"));

            string[] screens = output.Split("== scene");
            Assert.Contains("chestsCurrencyViewer/chestsText: Chest", screens[1]);
            Assert.Contains("chestsCurrencyViewer/chestsText: Truhe", screens[2]);

            output = run.Run(Steps.Start("tap MenuGUI.ToStoreWindow", "print"));

            Assert.Contains("itemDescriptionPanelViewer/itemTitleText: Roter Panda", output);
            Assert.Contains("\"en\": \"German\"", run.PlayerPrefs());
        }

        /// <summary>
        /// The table reads the same with Windows line endings; a translation replaces whole words
        /// only, and a word that cannot be fetched is kept, so the text still comes back.
        /// </summary>
        [Fact]
        public void TranslationsReadAndReplaceWholeWords()
        {
            using (new InProcess())
            {
                Assert.Equal("Play now", CSVUtility.ParseTable("TextId\tEnglish\r\nPlay\tPlay now\r\n").Single().translate["English"]);

                string text = null;
                var helper = new TranslateHelper("cat category");
                helper.Translated += t => text = t;
                helper.ChangeWord("cat", "Katze");
                helper.ChangeWord("category", "Kategorie");
                Assert.Equal("Katze Kategorie", text);

                text = null;
                new GameObject("translate").AddComponent<Translate>().TranslateText("Hello", "en", "de", t => text = t);
                Engine.Run(1f);
                Assert.Equal("Hello", text);
            }
        }
    }
}
