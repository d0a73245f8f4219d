using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FurFight.Tests
{
    /// <summary>
    /// A quick-play round that two other accounts' clients join in the lobby, one leaving during
    /// the countdown and one during the round, played to the podium and a cheater report: J12,
    /// J18, J19, J23-J26.
    /// </summary>
    public sealed class QuickPlayRound
    {
        public readonly string[] Screens;
        public readonly string Log;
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
            alice.Settings["FURFIGHT_LOG"] = "1";
            string output = alice.Run(Steps.SignUp("Alice",
                "click Canvas/MainMenu/playButton", "click Canvas/PlayWindow/quickPlayButton", "click Canvas/CharacterSelectWindow/confirmButton",
                "wait 8", "join Bob F00D000000000001 Lemur", "join Carol F00D000000000002 Meerkat", "wait 0.5", "print",
                "tap PregameLobbyWindow.OnPlayButtonClicked", "until Canyon|JungleRiver 5", "wait 2.5", "leave Carol", "print",
                "wait 3", "leave Bob", "wait 0.5", "print",
                "touch 1 273 133", "wait 0.5", "touch 1 up", "print",
                "until FinalScore 200", "wait 1", "print",
                "tap PodiumGUI.OnReportCheatersButtonClicked", "click Canvas/cheaterReportViewer/panel/players/player1/reportButton", "wait 1",
                "click Canvas/cheaterReportViewer/panel/players/player1/reportButton", "wait 1", "print",
                "click Canvas/PodiumGUI/chestsButton", "until MainMenu 5", "wait 3", "print"));

            Screens = Steps.Screens(output);
            Log = alice.Log;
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
            Assert.Matches(@"character _RedPanda\(Clone\) team \d", round.Screens[3]);
        }

        [Fact]
        public void TheStickMovesTheCharacter()
        {
            Assert.True(QuickPlayRound.X(round.Screens[4], "_RedPanda(Clone)") > QuickPlayRound.X(round.Screens[3], "_RedPanda(Clone)") + 1);
        }

        /// <summary>
        /// Bots fill the places of the missing players, also those that players leaving during the
        /// countdown and the round free, and no more (J23).
        /// </summary>
        [Fact]
        public void BotsFillTheRoomAndMove()
        {
            Assert.Equal(4, Regex.Matches(round.Screens[3], @"character _\w+\(Clone\)").Count);
            Assert.Equal(3, Regex.Matches(round.Screens[3], @"character _\w+Bot\(Clone\)").Count);
            Assert.DoesNotContain("ScoreboardViewer", round.Log);
            Assert.DoesNotContain("CombatLogsViewer", round.Log);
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

        /// <summary>
        /// The podium's Chests exit opens the menu on the chest store (J25).
        /// </summary>
        [Fact]
        public void ThePodiumsChestsExitOpensTheChestStore()
        {
            Assert.Contains("windows: ChestStoreWindow", round.Screens[7]);
        }
    }

    /// <summary>
    /// A round fought with the basic ability, then a powerup box walked into and used: J20-J22.
    /// </summary>
    public sealed class FoughtRound
    {
        public readonly string[] Screens;

        public FoughtRound()
        {
            var commands = new System.Collections.Generic.List<string>
            {
                "click Canvas/MainMenu/playButton", "wait 1", "click Canvas/PlayWindow/quickPlayButton", "wait 1",
                "click Canvas/CharacterSelectWindow/confirmButton", "until Canyon|JungleRiver 60", "wait 2.5", "print", "wait 3"
            };
            for (int i = 0; i < 30; i++)
            {
                commands.AddRange(new[] { "touch 2 900 100", "touch 2 up", "wait 0.6" });
            }

            commands.AddRange(new[] { "print", "print", "touch 1 190 35", "wait 0.6", "touch 1 up", "print", "wait 4.5", "print",
                "touch 4 1147 493", "touch 4 up", "wait 0.5", "print" });
            Screens = Steps.Screens(new PlayerRun().Run(Steps.SignUp("Alice", commands.ToArray())));
        }
    }

    public sealed class CombatTests : IClassFixture<FoughtRound>
    {
        private readonly FoughtRound round;

        public CombatTests(FoughtRound round)
        {
            this.round = round;
        }

        [Fact]
        public void TheBasicAbilityHitsAndKills()
        {
            Assert.Contains("line1/shown/firstPlayerNameText: Alice", round.Screens[2]);
        }

        /// <summary>
        /// A kill scores for the killer's team and is logged; the dead character comes back (J22).
        /// </summary>
        [Fact]
        public void AKillScoresAndTheDeadRespawn()
        {
            string victim = Regex.Match(round.Screens[2], "line1/shown/secondPlayerNameText: (\\w+)").Groups[1].Value;
            Assert.Contains("blueTeamScore: 1", round.Screens[2]);
            Assert.Matches("character _" + victim + @"Bot\(Clone\) team \d at \([^)]*\) health 0", round.Screens[2]);
            Assert.Matches("character _" + victim + @"Bot\(Clone\) team \d at \([^)]*\) health 100", round.Screens[5]);
        }

        [Fact]
        public void APickedUpPowerupIsUsed()
        {
            Assert.Matches(@"_RedPanda\(Clone\) [^\n]* powerup \w+", round.Screens[5]);
            Assert.Matches(@"_RedPanda\(Clone\) [^\n]* health \d+ (damage-buff|shield)", round.Screens[6]);
        }
    }

    public sealed class QuitTests
    {
        /// <summary>
        /// Quit asks first; No keeps the round, Yes leaves it for the menu with no reward (J27).
        /// The room left behind with another player in it does not stop the next quick play (J12).
        /// </summary>
        [Fact]
        public void QuittingARoundReturnsToTheMenu()
        {
            var run = new PlayerRun();
            string[] screens = Steps.Screens(run.Run(Steps.SignUp("Quinn",
                "click Canvas/MainMenu/playButton", "click Canvas/PlayWindow/quickPlayButton", "click Canvas/CharacterSelectWindow/confirmButton",
                "wait 6", "join Bob F00D000000000001 Lemur", "until Canyon|JungleRiver 30", "wait 6",
                "click Canvas/GameGUI/quitButton", "print", "click Canvas/GameGUI/QuitRoundViewer/Panel/denyButton", "wait 1", "print",
                "click Canvas/GameGUI/quitButton", "click Canvas/GameGUI/QuitRoundViewer/Panel/acceptButton", "until MainMenu 5", "wait 2", "print",
                "click Canvas/MainMenu/playButton", "click Canvas/PlayWindow/quickPlayButton", "click Canvas/CharacterSelectWindow/confirmButton",
                "until Canyon|JungleRiver 30", "print")));

            Assert.Contains("QuitRoundViewer", screens[1]);
            Assert.Matches("== scene (Canyon|JungleRiver)", "== scene" + screens[2]);
            Assert.DoesNotContain("QuitRoundViewer", screens[2]);
            Assert.Contains("windows: MainWindow", screens[3]);
            Assert.Contains("coinsViewer/costText: 500", screens[3]);
            Assert.Matches("== scene (Canyon|JungleRiver)", "== scene" + screens[4]);
        }
    }
}
