using System;
using System.IO;
using System.Linq;
using FurFight.Framework.Constans;
using FurFight.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace FurFight.Tests
{
    /// <summary>
    /// J17: Practice walks the player through the tutorial's steps, with the touches a player
    /// would make on the sticks (1280 x 720 screen).
    /// </summary>
    public sealed class TutorialTests
    {
        private static readonly string[] ToTheDummy =
        {
            "tap MenuGUI.ToPlayWindow", "click Canvas/PlayWindow/practiceButton", "until Tutorial 10", "wait 1", "print",
            "touch 0 100 160", "wait 1", "touch 0 up", "wait 1.5", "print"
        };

        [Fact]
        public void ThePracticeIsPlayedToTheEndAndReportsTheAchievement()
        {
            var run = new PlayerRun();
            string[] steps = ToTheDummy.Concat(new[]
            {
                "touch 1 1106.67 160", "touch 1 1034 127", "wait 0.3", "touch 1 up", "wait 1.5", "print",
                "touch 0 173.3 240", "wait 0.9", "touch 0 up", "wait 1.5", "print",
                "touch 1 1160 333.33", "touch 1 1210.4 270.9", "wait 0.3", "touch 1 up", "wait 1.5", "print",
                "touch 0 155 217.1", "wait 2.14", "touch 0 up", "wait 1.5", "print",
                "touch 0 189.4 102.2", "wait 0.4", "touch 0 up", "wait 0.2", "touch 1 1186.7 526.7", "wait 0.1", "touch 1 up", "wait 2", "print",
                "touch 0 233.2 155.9", "wait 1", "touch 0 up", "wait 1", "print",
                "touch 1 1160 333.33", "touch 1 1235.4 359.7", "wait 0.3", "touch 1 up", "wait 0.9", "print",
                "until InitScene 10", "until MainMenu 30", "wait 1", "print"
            }).ToArray();
            string[] screens = Steps.Screens(run.Run(Steps.SignUp("Tutee", steps)));

            string[] panels = { "StartPanel", "MovementPanel", "BasicAbilityPanel", "SecondCheckpointPanel", "SpecialAbilityPanel",
                "PowerupPickupPanel", "PowerupPanel", "LastCheckpointPanel", "BeatSlowLorisPanel", "EndPanel" };
            int at = 0;
            foreach (string screen in screens.Skip(1).Take(9))
            {
                at = System.Array.FindIndex(panels, at, p => screen.Contains("TutorialGUI/Canvas/" + p + "/TextBox/Text:"));
                Assert.True(at >= 0, "the steps came out of order");
            }

            Assert.Contains("TutorialGUI/Canvas/EndPanel/TextBox/Text:", screens[9]);
            Assert.Contains("windows: MainWindow", screens[10]);
            Assert.Contains("\"ACHIEVEMENT_ID_FUR_FIGHTER\": 100", File.ReadAllText(Path.Combine(run.DataPath, "PlayGames.json")));
        }

        /// <summary>
        /// Tapping the attack instead of dragging it is answered with the hint to aim, held 1.5 s
        /// and gone once its 0.34 s fade and 0.2 s more have passed.
        /// </summary>
        [Fact]
        public void ATapInsteadOfAnAimIsCorrected()
        {
            string output = new PlayerRun().Run(Steps.SignUp("Tutee", ToTheDummy.Concat(new[]
            {
                "touch 1 1106.67 160", "touch 1 up", "wait 0.2", "touch 1 1106.67 160", "touch 1 up", "wait 0.2", "print", "wait 2.1", "print"
            }).ToArray()));

            string[] screens = Steps.Screens(output);
            Assert.DoesNotContain("DontTapBasic", screens[2]);
            Assert.Contains("DontTapBasic/TextBox/Text: Don't just tap: drag to aim your attack.", screens[3]);
            Assert.DoesNotContain("DontTapBasic", screens[4]);
        }

        /// <summary>
        /// An attack aimed away from the dummy is a miss, and the player is told to aim again.
        /// </summary>
        [Fact]
        public void AMissedAttackIsToldToAimAgain()
        {
            string output = new PlayerRun().Run(Steps.SignUp("Tutee", ToTheDummy.Concat(new[]
            {
                "touch 1 1106.67 160", "touch 1 1180 200", "wait 0.3", "touch 1 up", "wait 1.5", "print"
            }).ToArray()));

            Assert.Contains("BasicAbilityPanel/TextBox/TextAgain: Missed! Aim at the dummy and try again.", Steps.Screens(output)[3]);
        }

        /// <summary>
        /// Leaving midway ends the practice: the next quick play goes to the lobby and an arena.
        /// </summary>
        [Fact]
        public void LeavingTheTutorialReturnsToTheMenu()
        {
            string output = new PlayerRun().Run(Steps.SignUp("Tutee", "tap MenuGUI.ToPlayWindow", "click Canvas/PlayWindow/practiceButton",
                "until Tutorial 10", "wait 2", "tap TutorialGUI.ShowQuitGamePanel", "click TutorialGUI/Canvas/Quit/QuitPanel/YesButton",
                "until MainMenu 5", "wait 1", "print",
                "click Canvas/MainMenu/playButton", "click Canvas/PlayWindow/quickPlayButton", "click Canvas/CharacterSelectWindow/confirmButton",
                "wait 4", "print", "until Canyon|JungleRiver 30"));

            Assert.DoesNotContain("still in", output);
            Assert.Contains("windows: MainWindow", output);
            Assert.Contains("windows: PregameLobbyWindow", output);
        }
    }

    /// <summary>
    /// The tutorial's sticks and black-out, run in this process.
    /// </summary>
    [Collection(InProcess.Name)]
    public sealed class TutorialControlsTests
    {
        /// <summary>
        /// The aiming stick jumps to a touch on the right and eases back to its place once the
        /// finger lets go, as PlayerInput reports them.
        /// </summary>
        [Fact]
        public void AReleasedStickGoesBackToItsPlace()
        {
            using (new InProcess())
            {
                Engine.SetBuildOrder(Enum.GetNames(typeof(GameScenes)));
                Scenes.Register();
                SceneManager.LoadScene("Tutorial");
                Engine.Step();
                var gui = UnityEngine.Object.FindObjectOfType<TutorialGUI>();
                Transform aiming = gui.transform.Find("Canvas/Controls/Aiming");
                Vector3 home = aiming.localPosition;

                gui.UpdateInput(1, new Vector2(1000f, 300f), true);
                gui.FolowInput(1, 1);
                Engine.Run(0.5f);
                Assert.True(Vector3.Distance(home, aiming.localPosition) > 100f);
                gui.UnfolowInput(1);
                Engine.Run(0.5f);
                Assert.True(Vector3.Distance(home, aiming.localPosition) < 0.1f);
            }
        }

        /// <summary>
        /// With no black-out in the scene one is made; each activation shows it and then hides it.
        /// </summary>
        [Fact]
        public void TheBlackOutShowsEachTimeItIsActivated()
        {
            using (new InProcess())
            {
                for (int i = 0; i < 2; i++)
                {
                    BlackOutEffectGUI.Instance.Activate(0.3f);
                    Engine.Run(0.1f);
                    Assert.True(BlackOutEffectGUI.Instance.flashImage.activeSelf);
                    Engine.Run(0.4f);
                    Assert.False(BlackOutEffectGUI.Instance.flashImage.activeSelf);
                }
            }
        }
    }
}
