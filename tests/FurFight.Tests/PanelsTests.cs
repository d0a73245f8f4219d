using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Facebook.Unity;
using FurFight.Framework.Social.Facebook;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace FurFight.Tests
{
    /// <summary>
    /// J36-J39: screenshots, the Facebook link, the static panels and the coconut reward.
    /// </summary>
    [Collection(InProcess.Name)]
    public sealed class PanelsTests
    {
        private const string Main = "Canvas/MainMenu/";

        /// <summary>
        /// A screenshot is saved as a PNG, appears in the gallery, opens in the preview and is
        /// handed to Android's share sheet (J36).
        /// </summary>
        [Fact]
        public void AScreenshotIsSavedShownAndShared()
        {
            const string gallery = "Canvas/ScreenShotsViewer/";
            var run = new PlayerRun();
            string[] screens = Steps.Screens(run.Run(Steps.SignUp("Pia", "click " + Main + "screenShotButton", "wait 1",
                "click " + Main + "screenShotsButton", "wait 1", "print", "click " + gallery + "scroll/content/ScreenShotViewer(Clone)", "wait 1", "print",
                "click " + gallery + "preview/shareButton", "wait 1", "print")));

            string file = Assert.Single(Directory.GetFiles(Path.Combine(run.DataPath, "Data", "ScreenShots"), "*.png"));
            Assert.Contains("ScreenShotsViewer, ScreenShotViewer", screens[1]);
            Assert.Contains("ScreenShotPreview", screens[2]);
            Assert.Matches("\\[Android\\] share .*STREAM=.*" + Regex.Escape(Path.GetFileName(file)), screens[2]);
            Assert.DoesNotContain("ScreenShotPreview", screens[3]);
        }

        /// <summary>
        /// The Facebook button logs in, links the account on the server and hides; a second
        /// account cannot link the same Facebook profile (J37).
        /// </summary>
        [Fact]
        public void FacebookLoginLinksTheAccountOnce()
        {
            string server = Path.Combine(Path.GetTempPath(), "furfight-tests", Guid.NewGuid().ToString("N") + ".json");
            var first = new PlayerRun { DeviceId = "device-a", Settings = { ["FURFIGHT_SERVER"] = server, ["FURFIGHT_FACEBOOK_USER"] = "Pat" } };
            var second = new PlayerRun { DeviceId = "device-b", Settings = { ["FURFIGHT_SERVER"] = server, ["FURFIGHT_FACEBOOK_USER"] = "Pat" } };
            string[] screens = Steps.Screens(first.Run(Steps.SignUp("Quin", "print", "click " + Main + "facebookButton/facebButton", "wait 1", "print")));
            second.Run(Steps.SignUp("Rita", "click " + Main + "facebookButton/facebButton", "wait 1"));

            JObject state = JObject.Parse(first.ServerState());
            Assert.Contains("FacebookButton", screens[1]);
            Assert.DoesNotContain("FacebookButton", screens[2]);
            Assert.False(string.IsNullOrEmpty((string)Steps.Account(state, "Quin")["FacebookToken"]));
            Assert.True(string.IsNullOrEmpty((string)Steps.Account(state, "Rita")["FacebookToken"]));
            Assert.Contains("AccountAlreadyLinked", second.Log);
        }

        /// <summary>
        /// The Facebook platform hands on the user's access token, also when already logged in; a
        /// share without a picture is reported as an error (J37).
        /// </summary>
        [Fact]
        public void FacebookGivesTheUsersTokenAndReportsAShareWithoutPicture()
        {
            using (new InProcess())
            {
                IFacebookPlatform facebook = new FacebookPlatform();
                var answers = new List<string>();
                facebook.Init(() => facebook.Login(answers.Add, e => answers.Add(e.Reason)));
                Engine.Run(1f);
                facebook.Login(answers.Add, e => answers.Add(e.Reason));
                facebook.Share(new FacebookShareData("shot", "shot.png", null, "Hi"), () => answers.Add("shared"), e => answers.Add("error"));
                Engine.Run(1f);

                string token = AccessToken.CurrentAccessToken.TokenString;
                Assert.Equal(new[] { token, token, "error" }, answers);
                Assert.Equal(token, facebook.AccessToken);
            }
        }

        /// <summary>
        /// The terms and privacy panels open over the main window and their back buttons close
        /// them (J38).
        /// </summary>
        [Fact]
        public void TheTermsAndPrivacyPanelsOpenAndClose()
        {
            string[] screens = Steps.Screens(new PlayerRun().Run(Steps.SignUp("Sam",
                "click " + Main + "termsOfServiceButton", "print", "click " + Main + "termsOfServiceViewer/backButton",
                "click " + Main + "privacyPolicyButton", "print", "click " + Main + "privacyPolicyViewer/backButton", "print")));

            Assert.Contains("TermsOfServiceViewer", screens[1]);
            Assert.Contains("PrivacyPolicyViewer", screens[2]);
            Assert.DoesNotContain("TermsOfServiceViewer", screens[2]);
            Assert.DoesNotContain("PrivacyPolicyViewer", screens[3]);
            Assert.Contains("windows: MainWindow", screens[3]);
        }

        /// <summary>
        /// The coconut panel's replay counts the gems up to 40; the black background closes it.
        /// Nothing is granted (J39).
        /// </summary>
        [Fact]
        public void TheCoconutCountsUpItsGems()
        {
            const string coconut = Main + "coconutFallViewer/";
            string[] screens = Steps.Screens(new PlayerRun().Run(Steps.SignUp("Tom", "click " + Main + "coconutButton", "print",
                "click " + coconut + "playAgainButton", "wait 2.9", "print", "wait 1", "print",
                "click " + coconut + "coconutRewardViewer/clickOnBlackBackgroundButton", "print")));

            Assert.Contains("CoconutFallViewer", screens[1]);
            int counting = int.Parse(Regex.Match(screens[2], "diamondsValue: (\\d+)").Groups[1].Value);
            Assert.InRange(counting, 1, 39);
            Assert.Contains("coconutRewardViewer/diamondsReward/panel/diamondsValue: 40", screens[3]);
            Assert.DoesNotContain("CoconutRewardViewer", screens[4]);
            Assert.Contains("diamondsViewer/costText: 100", screens[4]);
        }
    }
}
