using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using FurFight.Framework.Helpers;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FurFight.Tests
{
    /// <summary>
    /// A quick-play round that three other accounts' clients join in the lobby, one leaving during
    /// the countdown, one during the round and one staying, played to the podium and a cheater
    /// report: J12, J13, J18, J19, J23-J26.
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
                "wait 8", "join Bob F00D000000000001 Lemur", "join Carol F00D000000000002 Meerkat", "join Dave F00D000000000003 SlowLoris", "wait 0.5", "print",
                "tap PregameLobbyWindow.OnPlayButtonClicked", "until Canyon|JungleRiver 5", "wait 2.5", "leave Carol", "print",
                "wait 3", "leave Dave", "wait 0.5", "print",
                "touch 1 273 133", "wait 0.5", "touch 1 up", "print",
                "touch 1 190 35", "wait 4", "touch 1 up", "print",
                "until FinalScore 200", "wait 1", "print",
                "tap PodiumGUI.OnReportCheatersButtonClicked", "click Canvas/cheaterReportViewer/panel/players/player2/reportButton", "wait 1",
                "click Canvas/cheaterReportViewer/panel/players/player2/reportButton", "wait 1", "print",
                "click Canvas/PodiumGUI/chestsButton", "until MainMenu 5", "wait 3", "print"));

            Screens = Steps.Screens(output);
            Log = alice.Log;
            Server = JObject.Parse(alice.ServerState());
            Alice = Steps.Account(Server, "Alice");
        }

        public static float X(string screen, string character, int axis = 1)
        {
            return float.Parse(Regex.Match(screen, "character " + Regex.Escape(character) + @" team \d at \((-?[\d.]+), (-?[\d.]+)\)").Groups[axis].Value, System.Globalization.CultureInfo.InvariantCulture);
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

        /// <summary>
        /// The stick moves the character, up to the arena's walls (the south wall's face is at z = -10.5).
        /// </summary>
        [Fact]
        public void TheStickMovesTheCharacter()
        {
            Assert.True(QuickPlayRound.X(round.Screens[4], "_RedPanda(Clone)") > QuickPlayRound.X(round.Screens[3], "_RedPanda(Clone)") + 1);
            Assert.InRange(QuickPlayRound.X(round.Screens[5], "_RedPanda(Clone)", 2), -10.5f, -9f);
        }

        /// <summary>
        /// The friend who stays has a character; bots fill the places that players leaving during
        /// the countdown and the round free, and no more (J13, J23).
        /// </summary>
        [Fact]
        public void BotsFillTheRoomAndMove()
        {
            Assert.Equal(4, Regex.Matches(round.Screens[3], @"character _\w+\(Clone\)").Count);
            Assert.Contains("character _Lemur(Clone) team", round.Screens[3]);
            string bot = Regex.Match(round.Screens[3], @"character (_\w+Bot\(Clone\))").Groups[1].Value;
            Assert.Equal(2, Regex.Matches(round.Screens[3], @"character _\w+Bot\(Clone\)").Count);
            Assert.DoesNotContain("ScoreboardViewer", round.Log);
            Assert.DoesNotContain("CombatLogsViewer", round.Log);
            Assert.NotEqual(QuickPlayRound.X(round.Screens[3], bot), QuickPlayRound.X(round.Screens[4], bot));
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

        /// <summary>
        /// The friend who stayed is ranked with the others; nothing in the round or on the podium
        /// logged a NullReferenceException (J20, J25).
        /// </summary>
        [Fact]
        public void ThePodiumRanksFourPlayers()
        {
            string podium = round.Screens[6];
            Assert.Contains("== scene FinalScore", "== scene" + podium);
            foreach (string place in new[] { "1st", "2nd", "3rd", "4th" })
            {
                Assert.Contains("/place: " + place, podium);
            }

            Assert.Contains("name: Alice", podium);
            Assert.Contains("name: Bob", podium);
            Assert.Matches(@"currencyReward\(Clone\)/Text: \+\d+", podium);
            Assert.DoesNotContain("NullReferenceException", round.Log);
        }

        [Fact]
        public void ThePlayerWhoLeftCanBeReportedOnce()
        {
            Assert.Contains("player2/userName: Dave", round.Screens[7]);
            JToken report = round.Server["CheaterReports"].Single();
            Assert.Equal("F00D000000000003", (string)report["CheaterId"]);
            Assert.Equal((string)round.Alice["PlayFabId"], (string)report["ReporterId"]);
        }

        /// <summary>
        /// The podium's Chests exit opens the menu on the chest store (J25).
        /// </summary>
        [Fact]
        public void ThePodiumsChestsExitOpensTheChestStore()
        {
            Assert.Contains("windows: ChestStoreWindow", round.Screens[8]);
        }
    }

    /// <summary>
    /// A round fought with the basic ability, the powerup button pressed with each attack so that a
    /// powerup box walked into is used, printed after each attack: J20-J22.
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
            for (int i = 0; i < 60; i++)
            {
                commands.AddRange(new[] { "touch 2 900 100", "touch 2 up", "touch 4 1147 493", "touch 4 up", "wait 0.9", "print" });
            }

            Screens = Steps.Screens(new PlayerRun().Run(Steps.SignUp("Alice", commands.ToArray())));
        }

        public int FirstKill
        {
            get { return Array.FindIndex(Screens, s => s.Contains("line1/shown/firstPlayerNameText: Alice")); }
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
            Assert.True(round.FirstKill > 0);
        }

        /// <summary>
        /// A kill scores for the killer's team and is logged; the dead character comes back (J22).
        /// </summary>
        [Fact]
        public void AKillScoresAndTheDeadRespawn()
        {
            string kill = round.Screens[round.FirstKill];
            string victim = Regex.Match(kill, "line1/shown/secondPlayerNameText: (\\w+)").Groups[1].Value;
            Assert.Contains("blueTeamScore: 1", kill);
            Assert.Matches("character _" + victim + @"Bot\(Clone\) team \d at \([^)]*\) health 0", kill);
            Assert.Contains(round.Screens.Skip(round.FirstKill), s => Regex.IsMatch(s, "character _" + victim + @"Bot\(Clone\) team \d at \([^)]*\) health 100"));
        }

        /// <summary>
        /// A powerup held by the living character is gone two presses later: it was used (J21).
        /// </summary>
        [Fact]
        public void APickedUpPowerupIsUsed()
        {
            int held = Array.FindIndex(round.Screens, s => Regex.IsMatch(s, @"_RedPanda\(Clone\) [^\n]* health [1-9]\d* powerup \w+"));
            Assert.True(held > 0);
            Assert.DoesNotMatch(@"_RedPanda\(Clone\) [^\n]* powerup", round.Screens[held + 2]);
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

    public sealed class NextMatchTests
    {
        /// <summary>
        /// A friend leaving the lobby of the match after a finished round brings no bot into the
        /// menu: the finished round's manager no longer answers (J12, J13).
        /// </summary>
        [Fact]
        public void AFriendLeavingTheNextLobbyBringsNoBot()
        {
            string[] play = { "click Canvas/MainMenu/playButton", "click Canvas/PlayWindow/quickPlayButton", "click Canvas/CharacterSelectWindow/confirmButton" };
            string[] screens = Steps.Screens(new PlayerRun().Run(Steps.SignUp("Quinn", play.Concat(new[] { "until FinalScore 200", "wait 1",
                "click Canvas/PodiumGUI/okButton", "until MainMenu 5", "wait 3" }).Concat(play).Concat(new[] {
                "wait 6", "join Bob F00D000000000001 Lemur", "wait 1", "leave Bob", "wait 1", "print" }).ToArray())));

            Assert.Contains("windows: PregameLobbyWindow", screens[1]);
            Assert.DoesNotContain("character ", screens[1]);
        }
    }

    /// <summary>
    /// The lobby's bots are drawn from all four classes (J13).
    /// </summary>
    [Collection(InProcess.Name)]
    public sealed class BotClassTests
    {
        [Fact]
        public void EveryClassIsDrawnForTheLobbysBots()
        {
            string[] classes = Enumerable.Range(0, 200).Select(i => AiHelper.GetRandomClass()).Distinct().OrderBy(c => c).ToArray();

            Assert.Equal(new[] { "Lemur", "Meerkat", "RedPanda", "SlowLoris" }, classes);
        }
    }
}
