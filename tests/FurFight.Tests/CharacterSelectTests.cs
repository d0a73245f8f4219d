using Newtonsoft.Json.Linq;
using Xunit;

namespace FurFight.Tests
{
    /// <summary>
    /// J11: picking the character for a match.
    /// </summary>
    public sealed class CharacterSelectTests
    {
        private const string Toggle = "click Canvas/CharacterSelectWindow/charactersToggleGroup/ChooseCharacterToggle(Clone)#";
        private const string Confirm = "click Canvas/CharacterSelectWindow/confirmButton";

        /// <summary>
        /// Quick play opens character select on the owned Red Panda with its preview; confirming
        /// opens the lobby with that character.
        /// </summary>
        [Fact]
        public void QuickPlayPreviewsTheCharacterAndOpensTheLobby()
        {
            var run = new PlayerRun();
            string output = run.Run(Steps.SignUp("Nina", "tap MenuGUI.ToPlayWindow", "click Canvas/PlayWindow/quickPlayButton", "print",
                "click Canvas/CharacterSelectWindow/menuCharacterViewer/objectsToHide/RedPanda(Clone)",
                Confirm, "wait 1", "print", "click Canvas/PregameLobbyWindow/player1/characterViewer/objectsToHide/RedPanda(Clone)"));

            string[] screens = output.Split("== scene");
            Assert.DoesNotContain("command failed", output);
            Assert.Contains("windows: CharacterSelectWindow", screens[1]);
            Assert.Contains("characterInfoViewer/characterName: RedPanda", screens[1]);
            Assert.Contains("PregameLobbyWindow", screens[2]);
            Assert.Contains("player1/nameText: Nina", screens[2]);
        }

        /// <summary>
        /// The toggles run Red Panda, Lemur, Meerkat, Slow Loris. Once the Lemur is owned it can be
        /// picked; a tap on the Meerkat, not owned, changes nothing, so the Lemur goes to the lobby
        /// and stays equipped.
        /// </summary>
        [Fact]
        public void OnlyOwnedCharactersCanBePicked()
        {
            var run = new PlayerRun();
            run.Run(Steps.SignUp("Omar"));
            StoreTests.Grant(run, "Omar", "Lemur-Character");

            string output = run.Run(Steps.Start("tap MenuGUI.ToPlayWindow", "click Canvas/PlayWindow/quickPlayButton",
                Toggle + 2, Toggle + 3, Confirm, "wait 1", "click Canvas/PregameLobbyWindow/player1/characterViewer/objectsToHide/Lemur(Clone)"));

            Assert.DoesNotContain("command failed", output);
            JObject saved = JObject.Parse((string)JObject.Parse(run.PlayerPrefs())["UserEquipments"]);
            Assert.Equal("Lemur", (string)saved["Current"]["CharacterName"]);
        }

        /// <summary>
        /// Back home from the lobby, character select opens on the equipped Lemur, and confirming
        /// without a tap keeps it.
        /// </summary>
        [Fact]
        public void TheEquippedCharacterIsPickedFirst()
        {
            var run = new PlayerRun();
            run.Run(Steps.SignUp("Pia"));
            StoreTests.Grant(run, "Pia", "Lemur-Character");

            string output = run.Run(Steps.Start("tap MenuGUI.ToPlayWindow", "click Canvas/PlayWindow/quickPlayButton", Toggle + 2, Confirm,
                "wait 1", "tap PregameLobbyWindow.OnHomeButtonClicked", "wait 1", "tap MenuGUI.ToPlayWindow", "click Canvas/PlayWindow/quickPlayButton",
                "print", Confirm, "wait 1"));

            Assert.DoesNotContain("command failed", output);
            Assert.Contains("CharacterSelectWindow/characterInfoViewer/characterName: Lemur", output);
            JObject saved = JObject.Parse((string)JObject.Parse(run.PlayerPrefs())["UserEquipments"]);
            Assert.Equal("Lemur", (string)saved["Current"]["CharacterName"]);
        }
    }
}
