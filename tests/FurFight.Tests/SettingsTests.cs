using Newtonsoft.Json.Linq;
using Xunit;

namespace FurFight.Tests
{
    /// <summary>
    /// J32-J34: feedback, the settings panel, and region, ping and flag.
    /// </summary>
    public sealed class SettingsTests
    {
        private const string Open = "click Canvas/MainMenu/settingsButton";
        private const string Panel = "Canvas/MainMenu/settingsViewer/";

        /// <summary>
        /// A bad rating leads to the feedback form, whose text goes to analytics and closes the
        /// prompt; the feedback window sends its text the same way (J32).
        /// </summary>
        [Fact]
        public void FeedbackReachesAnalytics()
        {
            var run = new PlayerRun { Settings = { ["FURFIGHT_LOG"] = "1" } };
            run.Run(Steps.SignUp("Mona"));
            ProgressTests.ThirdMatchPlayed(run, "Mona");
            string[] screens = Steps.Screens(run.Run(Steps.Start("print", "click Canvas/RateViewer/startWindow/badButton",
                "type Canvas/RateViewer/sendFeedbackWindow/feedbackField Too hard",
                "click Canvas/RateViewer/sendFeedbackWindow/sendFeedbackButton", "print", "tap MenuGUI.ToFeedBackWindow",
                "type Canvas/FeedbackWindow/feedbackInputField More maps", "click Canvas/FeedbackWindow/sendButton", "print")));

            Assert.Contains("RateViewer", screens[1]);
            Assert.Contains("[Firebase] event RateGrade Stars=Bad", screens[1]);
            Assert.Contains("[Firebase] event RateFeedback Sent=Too hard", screens[1]);
            Assert.DoesNotContain("RateViewer", screens[2]);
            Assert.Contains("[Firebase] event RateFeedback Sent=More maps", screens[2]);
        }

        /// <summary>
        /// The chosen video quality and controls are saved and survive the next start and the
        /// panel's reopening (J33).
        /// </summary>
        [Fact]
        public void TheChosenSettingsAreKept()
        {
            var run = new PlayerRun();
            run.Run(Steps.SignUp("Nils", Open, "choose " + Panel + "videoSettingsDropdown Low", "choose " + Panel + "controlsDropdown MovementAim"));
            JObject chosen = JObject.Parse(run.PlayerPrefs());
            run.Run(Steps.Start(Open, "wait 0.5"));
            JObject kept = JObject.Parse(run.PlayerPrefs());

            Assert.Equal(0, (int)chosen["videoSettings"]);
            Assert.Equal(1, (int)chosen["controlsSettings"]);
            Assert.Equal(0, (int)kept["videoSettings"]);
            Assert.Equal(1, (int)kept["controlsSettings"]);
        }

        /// <summary>
        /// The settings panel shows the ping and the country flag; another region is saved and
        /// the game reconnects, which brings the main window back (J34).
        /// </summary>
        [Fact]
        public void AnotherRegionReconnects()
        {
            var run = new PlayerRun { Settings = { ["FURFIGHT_COUNTRY"] = "DE" } };
            string[] screens = Steps.Screens(run.Run(Steps.SignUp("Omar", Open, "print",
                "choose " + Panel + "regionDropdown asia", "wait 1", "print")));

            Assert.Contains(Panel + "pingViewer/pingText: 30", screens[1]);
            Assert.Contains("FlagViewer", screens[1]);
            Assert.DoesNotContain("SettingsViewer", screens[2]);
            Assert.Contains("windows: MainWindow", screens[2]);
            Assert.Equal(2, (int)JObject.Parse(run.PlayerPrefs())["photonRegion"]);
        }
    }
}
