/*
 * Checks the boot path out of InitScene by running the game through PlayerRun with short command
 * scripts, then reading its output, its saved server state, its player prefs and its log. Each
 * test starts a fresh PlayerRun, and two of them seed the server's title data before running. The
 * returning-player test runs twice on the same data.
 */
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FurFight.Tests
{
    /// <summary>
    /// J01: InitScene signs in, checks the title data, loads the profile and opens the menu.
    /// </summary>
    public sealed class BootTests
    {
        [Fact]
        public void ANewPlayerIsSignedInAndReachesTheMainMenu()
        {
            var run = new PlayerRun();
            string output = run.Run("until MainMenu 30", "print", "quit");

            Assert.Contains("== scene MainMenu", output);
            JObject state = JObject.Parse(run.ServerState());
            // The server state is JSON, and one entry under Accounts shows that sign-in made
            // exactly one account.
            Assert.Single(state["Accounts"].Children());
            Assert.Contains("\"HasPlayed\"", run.PlayerPrefs());
        }

        [Fact]
        public void AReturningPlayerKeepsTheAccountAndTheSettings()
        {
            var run = new PlayerRun();
            run.Run("until MainMenu 30", "quit");
            string prefs = Path.Combine(run.DataPath, "PlayerPrefs.json");
            // Dropping HasPlayed between the runs shows whether the second boot writes it back;
            // the last assert expects it not to, since only the new player's run records it.
            JObject saved = JObject.Parse(File.ReadAllText(prefs));
            saved.Remove("HasPlayed");
            File.WriteAllText(prefs, saved.ToString());

            string output = run.Run("until MainMenu 30", "quit");

            Assert.DoesNotContain("still in", output);
            JObject state = JObject.Parse(run.ServerState());
            // There is still one account, so the second boot reused the first run's account
            // instead of creating another.
            Assert.Single(state["Accounts"].Children());
            Assert.DoesNotContain("\"HasPlayed\"", run.PlayerPrefs());
        }

        [Fact]
        public void ATitleVersionAboveTheGameAsksForAnUpdate()
        {
            var run = new PlayerRun();
            // As the test's name says, a VersionAndroid of 23 is taken to be above the game's own
            // version, so boot must stay in InitScene and open the store page.
            run.WriteServerState("{\"TitleData\":{\"VersionAndroid\":\"23\"}}");

            string output = run.Run("until MainMenu 5", "print", "quit");

            Assert.Contains("[OpenURL] market://details?id=com.pelderex.furfight", output);
            Assert.Contains("still in InitScene", output);
            Assert.Contains("connectionStatusText: Please update Fur Fight", output);
        }

        [Fact]
        public void AClosedBetaKeepsThePlayerOut()
        {
            var run = new PlayerRun();
            // With BetaAndroid at 0, the title data is rejected as invalid, so unlike the update
            // case no store link is opened.
            run.WriteServerState("{\"TitleData\":{\"BetaAndroid\":\"0\"}}");

            string output = run.Run("until MainMenu 5", "print", "quit");

            Assert.Contains("still in InitScene", output);
            Assert.DoesNotContain("[OpenURL]", output);
            Assert.Contains("GetTitleData command error: invalid data", run.Log);
            Assert.Contains("connectionStatusText: Fur Fight beta is currently closed", output);
        }
    }
}
