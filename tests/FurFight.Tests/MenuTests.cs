using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FurFight.Tests
{
    /// <summary>
    /// J02-J05: the display name, the menu's session start and reconnect, navigation and balances.
    /// </summary>
    public sealed class MenuTests
    {
        private const string NameField = "type Canvas/LoginWindow/loginInputPanel/loginNameField ";
        private const string LoginButton = "click Canvas/LoginWindow/loginInputPanel/loginButton";

        /// <summary>
        /// A first start asks for a name; a good one is saved and leads through the connecting
        /// window to the main window with the account's balances (J02, J03, J05).
        /// </summary>
        [Fact]
        public void AFirstStartAsksForANameThenOpensTheMainWindow()
        {
            var run = new PlayerRun();
            string output = run.Run("until MainMenu 30", "wait 0.5", "print", NameField + "Alice", LoginButton, "print", "wait 3", "print", "quit");

            string[] screens = output.Split("== scene");
            Assert.Contains("windows: LoginWindow", screens[1]);
            Assert.Contains("windows: ConnectingWindow", screens[2]);
            Assert.Contains("windows: MainWindow", screens[3]);
            Assert.Contains("coinsViewer/costText: 500", screens[3]);
            Assert.Contains("diamondsViewer/costText: 100", screens[3]);
            Assert.Contains("powerupUpgradesViewer/costText: 2", screens[3]);
            Assert.Equal("Alice", (string)JObject.Parse(run.ServerState())["Accounts"]["F00D000000000001"]["DisplayName"]);
        }

        [Fact]
        public void AnEmptyNameIsRefused()
        {
            var run = new PlayerRun();
            string output = run.Run("until MainMenu 30", "wait 0.5", LoginButton, "wait 1", "print", "quit");

            Assert.Contains("Canvas/LoginWindow/loginStatusText: Please, enter a name", output);
            Assert.Contains("windows: LoginWindow", output);
        }

        /// <summary>
        /// A too-short name is invalid, not taken, and the next start asks for a name again (J02).
        /// </summary>
        [Fact]
        public void AShortNameIsInvalidAndTheNextStartAsksAgain()
        {
            var run = new PlayerRun();
            string output = run.Run("until MainMenu 30", "wait 0.5", NameField + "Jo", LoginButton, "wait 1", "print", "quit");
            string later = run.Run("until MainMenu 30", "wait 0.5", "print", "quit");

            Assert.Contains("loginStatusText: Invalid parameters", output);
            Assert.Contains("windows: LoginWindow", later);
        }

        [Fact]
        public void ATakenNameIsRefusedAndCanBeChanged()
        {
            var run = new PlayerRun();
            run.WriteServerState("{\"Accounts\":{\"T1\":{\"PlayFabId\":\"T1\",\"DisplayName\":\"Bob\"}}}");
            string output = run.Run("until MainMenu 30", "wait 0.5", NameField + "Bob", LoginButton, "wait 1", "print",
                NameField + "Carol", LoginButton, "wait 3", "print", "quit");

            string[] screens = output.Split("== scene");
            Assert.Contains("loginStatusText: Sorry, the name is taken", screens[1]);
            Assert.Contains("windows: LoginWindow", screens[1]);
            Assert.Contains("windows: MainWindow", screens[2]);
        }

        /// <summary>
        /// A returning player goes straight on; a dropped connection shows the connecting window
        /// and the game reconnects by itself (J03).
        /// </summary>
        [Fact]
        public void ADroppedConnectionIsRestored()
        {
            var run = new PlayerRun();
            run.Run("until MainMenu 30", NameField + "Dana", LoginButton, "wait 3", "quit");
            string output = run.Run("until MainMenu 30", "wait 1", "print", "drop", "print", "wait 1", "print", "quit");

            string[] screens = output.Split("== scene");
            Assert.Contains("windows: MainWindow", screens[1]);
            Assert.Contains("windows: ConnectingWindow", screens[2]);
            Assert.Contains("windows: MainWindow", screens[3]);
        }

        /// <summary>
        /// A connection dropped in the lobby, after its room was joined, shows the connecting
        /// window again (J03).
        /// </summary>
        [Fact]
        public void ADropInTheLobbyShowsTheConnectingWindow()
        {
            var run = new PlayerRun();
            string output = run.Run(Steps.SignUp("Gus", Steps.QuickPlay.Concat(new[] { "wait 4", "print", "drop", "print" }).ToArray()));

            string[] screens = output.Split("== scene");
            Assert.Contains("PregameLobbyWindow", screens[1]);
            Assert.DoesNotContain("ConnectingWindow", screens[1]);
            Assert.Contains("ConnectingWindow", screens[2]);
        }

        /// <summary>
        /// A new player's start stores the start rating; a later start keeps the rating the server
        /// holds (J03).
        /// </summary>
        [Fact]
        public void TheStartKeepsTheStoredRating()
        {
            var run = new PlayerRun();
            run.Run("until MainMenu 30", NameField + "Gail", LoginButton, "wait 3", "quit");
            string stored = (string)JObject.Parse(run.ServerState())["Accounts"]["F00D000000000001"]["Data"]["userRating"]["Value"];
            Steps.EditServer(run, state => state["Accounts"]["F00D000000000001"]["Data"]["userRating"]["Value"] = "1500");
            run.Run("until MainMenu 30", "wait 1", "quit");

            Assert.Equal("1000", stored);
            Assert.Equal("1500", (string)JObject.Parse(run.ServerState())["Accounts"]["F00D000000000001"]["Data"]["userRating"]["Value"]);
        }

        /// <summary>
        /// The menu's callbacks open their windows and panels (J04).
        /// </summary>
        [Fact]
        public void TheMenuCallbacksOpenTheirWindows()
        {
            var run = new PlayerRun();
            string output = run.Run("until MainMenu 30", NameField + "Erin", LoginButton, "wait 3",
                "tap MenuGUI.ToStoreWindow", "print",
                "tap MenuGUI.ToChestStoreWindow", "print",
                "tap MenuGUI.ToPlayWindow", "print",
                "tap MenuGUI.ToFeedBackWindow", "print",
                "tap MenuGUI.ToMainWindow", "tap MainWindow.OnCreditsButtonClicked", "print", "quit");

            string[] screens = output.Split("== scene");
            Assert.Contains("windows: StoreWindow", screens[1]);
            Assert.Contains("windows: ChestStoreWindow", screens[2]);
            Assert.Contains("windows: PlayWindow", screens[3]);
            Assert.Contains("windows: FeedbackWindow", screens[4]);
            Assert.Contains("windows: MainWindow", screens[5]);
            Assert.Contains("CreditsViewer", screens[5]);
        }

        /// <summary>
        /// The counters show what the server holds for the account (J05).
        /// </summary>
        [Fact]
        public void TheBalancesFollowTheServer()
        {
            var run = new PlayerRun();
            run.Run("until MainMenu 30", NameField + "Finn", LoginButton, "wait 3", "quit");
            JObject state = JObject.Parse(run.ServerState());
            JObject currencies = (JObject)state["Accounts"]["F00D000000000001"]["Currencies"];
            currencies["CO"] = 750;
            currencies["CH"] = 3;
            run.WriteServerState(state.ToString());

            string output = run.Run("until MainMenu 30", "wait 1", "print", "tap MenuGUI.ToChestStoreWindow", "print", "quit");

            string[] screens = output.Split("== scene");
            Assert.Contains("coinsViewer/costText: 750", screens[1]);
            Assert.Contains(": 3", screens[2]);
        }
    }
}
