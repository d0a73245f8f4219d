using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FurFight.Tests
{
    /// <summary>
    /// J28-J31: daily quests, achievements, leaderboards and the rate-us prompt.
    /// </summary>
    public sealed class ProgressTests
    {
        private const string Quests = "click Canvas/MainMenu/achievementsMenuButton/achievementsButton";
        private const string Rows = "Canvas/MainMenu/achievementViewer/gridVertical/";

        /// <summary>
        /// The menu badge counts the finished quest; the panel shows each quest's progress and the
        /// time to the next set; collecting pays the reward (J28).
        /// </summary>
        [Fact]
        public void AFinishedQuestIsCollectedForItsReward()
        {
            var run = new PlayerRun();
            run.Run(Steps.SignUp("Gina"));
            SetQuests(run, DateTime.UtcNow.Date, 3, 1);
            string[] screens = Steps.Screens(run.Run(Steps.Start("print", Quests, "wait 1", "print",
                "click " + Rows + "QuestViewer(Clone)/collectButton/button", "wait 1", "print")));

            Assert.Contains("achievementsMenuButton/_pendingNumberText: 1", screens[1]);
            Assert.Contains("QuestViewer(Clone)/description: Play 3 matches", screens[2]);
            Assert.Contains("QuestViewer(Clone)/progressText: 100 %", screens[2]);
            Assert.Contains("QuestViewer(Clone)/progressText: 50 %", screens[2]);
            Assert.Matches(@"achievementViewer/timerText: \d\d:\d\d:\d\d", screens[2]);
            Assert.Contains("QuestViewer(Clone)/collectButton/collectText: Collected", screens[3]);
            Assert.Contains("coinsViewer/costText: 600", screens[3]);
            Assert.DoesNotContain("_pendingNumberText", screens[3]);
        }

        /// <summary>
        /// A collect that fails on the server leaves the reward to collect at the next start (J28).
        /// </summary>
        [Fact]
        public void AFailedCollectKeepsTheReward()
        {
            var run = new PlayerRun();
            run.Run(Steps.SignUp("Gus"));
            SetQuests(run, DateTime.UtcNow.Date, 3, 1);
            string state = run.ServerState();
            run.Start();
            run.Step("until MainMenu 30", "wait 0.5", Quests, "wait 1");
            Steps.EditServer(run, s => Steps.Account(s, "Gus").Parent.Remove());
            run.Step("click " + Rows + "QuestViewer(Clone)/collectButton/button", "wait 1");
            run.Finish();
            run.WriteServerState(state);

            Assert.Contains("achievementsMenuButton/_pendingNumberText: 1", run.Run(Steps.Start("print")));
        }

        /// <summary>
        /// A quest set older than a day is replaced by a new one at the next start (J28).
        /// </summary>
        [Fact]
        public void AnOldQuestSetIsReplaced()
        {
            var run = new PlayerRun();
            run.Run(Steps.SignUp("Hugo"));
            SetQuests(run, DateTime.UtcNow.Date.AddDays(-2), 3, 2);
            string output = run.Run(Steps.Start("print", Quests, "wait 1", "print"));

            Assert.DoesNotContain("_pendingNumberText", output);
            Assert.DoesNotContain("progressText: 100 %", output);
            Assert.Equal(3, output.Split("QuestViewer(Clone)/progressText: 0 %").Length - 1);
        }

        /// <summary>
        /// A set of two quests that runs out while the game is open is replaced by a set of three
        /// when the panel is opened again (J28).
        /// </summary>
        [Fact]
        public void ASetThatRunsOutWhileOpenIsReplacedInThePanel()
        {
            var run = new PlayerRun();
            run.Run(Steps.SignUp("Ines"));
            DateTime created = DateTime.UtcNow.AddDays(-1).AddSeconds(40);
            SetQuests(run, created, 0, 0, 2);
            run.Start();
            string first = run.Step("until MainMenu 30", "wait 0.5", Quests, "wait 1");
            while (DateTime.UtcNow < created.AddDays(1).AddSeconds(1))
            {
                System.Threading.Thread.Sleep(100);
            }

            string later = run.Step("click Canvas/MainMenu/achievementViewer/backButton", Quests, "wait 1");
            run.Finish();

            Assert.Equal(2, first.Split("QuestViewer(Clone)/progressText: 0 %").Length - 1);
            Assert.Equal(3, later.Split("QuestViewer(Clone)/progressText: 0 %").Length - 1);
        }

        /// <summary>
        /// The same panel lists the Play Games achievements with the player's progress; a finished
        /// one's reward is collected (J29).
        /// </summary>
        [Fact]
        public void TheAchievementsAreListedAndAFinishedOneIsCollected()
        {
            var run = new PlayerRun();
            File.WriteAllText(Path.Combine(run.DataPath, "PlayGames.json"),
                "{\"g00236883702292022029\":{\"ACHIEVEMENT_ID_GAMER\":50,\"ACHIEVEMENT_ID_FUR_FIGHTER\":100}}");
            string[] screens = Steps.Screens(run.Run(Steps.SignUp("Ivan", Quests, "wait 1", "print",
                "click " + Rows + "AchievementViewer(Clone)#1/collectButton/button", "wait 1", "print")));

            Assert.Contains(Rows + "AchievementViewer(Clone)/achievementDescription: Fur Fighter", screens[1]);
            Assert.Contains(Rows + "AchievementViewer(Clone)/achievementDescription: Gamer", screens[1]);
            Assert.Contains(Rows + "AchievementViewer(Clone)/progressText: 50 %", screens[1]);
            Assert.Contains(Rows + "AchievementViewer(Clone)/collectButton/collectText: 10", screens[1]);
            Assert.Contains("diamondsViewer/costText: 110", screens[2]);
        }

        /// <summary>
        /// Global, local (same country) and friends boards rank the players by rating, the
        /// player's own row filling the summary; a nameless player keeps a place but is not shown (J30).
        /// </summary>
        [Fact]
        public void TheLeaderboardsRankThePlayersWithTheOwnRow()
        {
            const string board = "Canvas/MainMenu/leaderboardViewer/";
            var run = new PlayerRun();
            run.WriteServerState("{\"Accounts\":{" + Player("Z1", "Zed", 1300, "US") + "," + Player("Y1", "Yan", 1100, "DE") + "," + Player("N1", "", 1200, "US") + "}}");
            run.Run(Steps.SignUp("Kim", Steps.AddFriend("Yan")));
            Steps.EditServer(run, state => Steps.Account(state, "Kim")["Statistics"] = new JObject { ["Fur Fight Leaderboard"] = 1000 });
            string[] screens = Steps.Screens(run.Run(Steps.Start("click Canvas/MainMenu/leaderboardButton", "wait 1", "print",
                "click " + board + "localToggle", "wait 1", "print", "click " + board + "friendsToggle", "wait 1", "print")));

            Assert.Contains("globalLeaderboard/scroll/content/LeaderboardItemViewer(Clone)/positionAndNameText: 1. Zed", screens[1]);
            Assert.Contains("globalLeaderboard/currentUserPlaceAndNameText: 4. Kim", screens[1]);
            Assert.Contains("globalLeaderboard/currentUserRatingText: 1000", screens[1]);
            Assert.DoesNotContain("positionAndNameText: 2.", screens[1]);
            Assert.Contains("localLeaderboard/currentUserPlaceAndNameText: 3. Kim", screens[2]);
            Assert.DoesNotContain("Yan", screens[2]);
            Assert.Contains("friendsLeaderboard/scroll/content/LeaderboardItemViewer(Clone)/positionAndNameText: 1. Yan", screens[3]);
            Assert.Contains("friendsLeaderboard/currentUserPlaceAndNameText: 2. Kim", screens[3]);
        }

        /// <summary>
        /// After the third match the game asks for a rating; a good one offers the store page,
        /// which opens and pays the reward (J31).
        /// </summary>
        [Fact]
        public void AGoodRatingAfterTheThirdMatchOpensTheStoreAndPays()
        {
            var run = new PlayerRun();
            run.Run(Steps.SignUp("Lena"));
            ThirdMatchPlayed(run, "Lena");
            string[] screens = Steps.Screens(run.Run(Steps.Start("print", "click Canvas/RateViewer/startWindow/goodButton",
                "click Canvas/RateViewer/rateNowWindow/rateNowButton", "wait 1", "print")));

            Assert.Contains("RateViewer", screens[1]);
            Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=com.pelderex.furfight", screens[1]);
            Assert.DoesNotContain("RateViewer", screens[2]);
            Assert.Contains("diamondsViewer/costText: 110", screens[2]);
            Assert.DoesNotContain("command failed", screens[1]);
        }

        internal static void ThirdMatchPlayed(PlayerRun run, string name)
        {
            Steps.EditServer(run, state => Steps.Account(state, name)["Data"]["matchesCounter"] = new JObject { ["Value"] = "3" });
        }

        /// <summary>
        /// A quest set as the game keeps it: play 3 matches, finish last in 2, open a chest (the
        /// first count of them).
        /// </summary>
        private static void SetQuests(PlayerRun run, DateTime created, int played, int last, int count = 3)
        {
            string quest = "{{\"QuestId\":\"{0}\",\"TargetSendAmount\":{1},\"CurrentSendAmount\":{2},\"RewardCollected\":false}}";
            string[] set = { string.Format(quest, "Quest0001", 3, played), string.Format(quest, "Quest0018", 2, last), string.Format(quest, "Quest0007", 1, 0) };
            string quests = "{\"CreatedTime\":\"" + created.ToString("yyyy-MM-ddTHH:mm:ss") + "\",\"QuestsProgressData\":["
                + string.Join(",", set, 0, count) + "]}";
            Steps.EditPrefs(run, prefs => prefs["questsProgressData"] = quests);
        }

        private static string Player(string id, string name, int rating, string country)
        {
            return "\"" + id + "\":{\"PlayFabId\":\"" + id + "\",\"DisplayName\":\"" + name + "\",\"Statistics\":{\"Fur Fight Leaderboard\":" + rating
                + "},\"Data\":{\"UserLocation\":{\"Value\":\"" + country + "\"}}}";
        }
    }
}
