using Xunit;

namespace FurFight.Tests
{
    /// <summary>
    /// J35: the language chosen in the settings.
    /// </summary>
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
    }
}
