using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FurFight.Tests
{
    /// <summary>
    /// A quick-play round that another account's client joins in the lobby and leaves during the
    /// round, played to the podium and a cheater report: J12, J18, J19, J23-J26.
    /// </summary>
    public sealed class QuickPlayRound
    {
        public readonly string[] Screens;
        public readonly JObject Server;
        public readonly JObject Alice;

        public QuickPlayRound()
        {
            var bob = new PlayerRun { DeviceId = "device-b" };
            string server = Path.Combine(bob.DataPath, "server.json");
            bob.Settings["FURFIGHT_SERVER"] = server;
            bob.Run(Steps.SignUp("Bob"));

            var alice = new PlayerRun { DeviceId = "device-a" };
            alice.Settings["FURFIGHT_SERVER"] = server;
            string output = alice.Run(Steps.SignUp("Alice",
                "click Canvas/MainMenu/playButton", "click Canvas/PlayWindow/quickPlayButton", "click Canvas/CharacterSelectWindow/confirmButton",
                "wait 8", "join Bob F00D000000000001 Lemur", "wait 0.5", "print",
                "tap PregameLobbyWindow.OnPlayButtonClicked", "until Canyon|JungleRiver 5", "wait 2.5", "print",
                "wait 3", "leave Bob", "wait 0.5", "print",
                "touch 1 273 133", "wait 0.5", "touch 1 up", "print",
                "until FinalScore 200", "wait 1", "print",
                "tap PodiumGUI.OnReportCheatersButtonClicked", "click Canvas/cheaterReportViewer/panel/players/player1/reportButton", "wait 1",
                "click Canvas/cheaterReportViewer/panel/players/player1/reportButton", "wait 1", "print"));

            Screens = Steps.Screens(output);
            Server = JObject.Parse(alice.ServerState());
            Alice = Steps.Account(Server, "Alice");
        }

        public static float X(string screen, string character)
        {
            return float.Parse(Regex.Match(screen, "character " + Regex.Escape(character) + @" team \d at \((-?[\d.]+),").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public sealed class QuickPlayTests : IClassFixture<QuickPlayRound>
    {
        private readonly QuickPlayRound round;

        public QuickPlayTests(QuickPlayRound round)
        {
            this.round = round;
        }

        [Fact]
        public void TheLobbyCountsDownAndTheMastersPlayLoadsAnArena()
        {
            string lobby = round.Screens[1];
            Assert.Contains("windows: PregameLobbyWindow", lobby);
            Assert.Contains("player1/nameText: Alice", lobby);
            Assert.Contains("player2/nameText: Bob", lobby);
            Assert.Matches("statusText: Game starting in \\d+", lobby);
            Assert.Matches("== scene (Canyon|JungleRiver)", "== scene" + round.Screens[2]);
        }

        [Fact]
        public void TheRoundCountsDownThenTheTimerRunsWithTheCharactersInPlay()
        {
            Assert.Contains("countdownText: 3", round.Screens[2]);
            Assert.Contains("timeText: 1:59", round.Screens[3]);
            Assert.Contains("character _RedPanda(Clone) team 1", round.Screens[3]);
        }

        [Fact]
        public void TheStickMovesTheCharacter()
        {
            Assert.True(QuickPlayRound.X(round.Screens[4], "_RedPanda(Clone)") > QuickPlayRound.X(round.Screens[3], "_RedPanda(Clone)") + 1);
        }

        /// <summary>
        /// Bots fill the places of the missing players, also the one a leaving player frees (J23).
        /// </summary>
        [Fact]
        public void BotsFillTheRoomAndMove()
        {
            Assert.Equal(3, Regex.Matches(round.Screens[3], @"character _\w+Bot\(Clone\)").Count);
            Assert.NotEqual(QuickPlayRound.X(round.Screens[3], "_LemurBot(Clone)"), QuickPlayRound.X(round.Screens[4], "_LemurBot(Clone)"));
        }

        /// <summary>
        /// The server's reward, rating and match count for the round (J24).
        /// </summary>
        [Fact]
        public void TheRoundEndRewardsAndCountsTheMatch()
        {
            Assert.True((int)round.Alice["Currencies"]["CO"] > 500);
            Assert.NotNull(round.Alice["Statistics"]["Fur Fight Leaderboard"]);
            Assert.Equal("1", (string)round.Alice["Data"]["matchesCounter"]["Value"]);
        }

        [Fact]
        public void ThePodiumRanksFourPlayers()
        {
            string podium = round.Screens[5];
            Assert.Contains("== scene FinalScore", "== scene" + podium);
            foreach (string place in new[] { "1st", "2nd", "3rd", "4th" })
            {
                Assert.Contains("/place: " + place, podium);
            }

            Assert.Contains("name: Alice", podium);
            Assert.Matches(@"currencyReward\(Clone\)/Text: \+\d+", podium);
        }

        [Fact]
        public void ThePlayerWhoLeftCanBeReportedOnce()
        {
            Assert.Contains("player1/userName: Bob", round.Screens[6]);
            JToken report = round.Server["CheaterReports"].Single();
            Assert.Equal("F00D000000000001", (string)report["CheaterId"]);
            Assert.Equal((string)round.Alice["PlayFabId"], (string)report["ReporterId"]);
        }
    }
}
