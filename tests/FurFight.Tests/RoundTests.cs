using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using FurFight.Framework.Data;
using FurFight.Framework.Helpers;
using FurFight.Framework.Managers;
using FurFight.Framework.Pools;
using FurFight.Framework.Services;
using FurFight.Framework.Social;
using FurFight.Player;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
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

    [Collection(InProcess.Name)]
    public sealed class DamageTextTests
    {
        /// <summary>
        /// A damage number set up with five digit places shows a five-digit damage in full (J20).
        /// </summary>
        [Fact]
        public void FiveDigitPlacesShowFiveDigits()
        {
            using (new InProcess())
            {
                var root = new UnityEngine.GameObject("DamageText");
                root.SetActive(false);
                var text = root.AddComponent<DamageText>();
                var digit = UnityEngine.Sprite.Create(new UnityEngine.Texture2D(40, 60), new UnityEngine.Rect(0, 0, 40, 60), new UnityEngine.Vector2(0.5f, 0.5f));
                text.damageSprites = Enumerable.Repeat(digit, 10).ToArray();
                text.damageObjects = Enumerable.Range(1, 5).Select(i => new UnityEngine.GameObject("Digit" + i, typeof(UnityEngine.SpriteRenderer)).transform).ToArray();
                root.SetActive(true);

                text.InitText(12345, UnityEngine.Color.white, UnityEngine.Vector3.zero);

                Assert.All(text.damageObjects, place => Assert.Same(digit, place.GetComponent<UnityEngine.SpriteRenderer>().sprite));
            }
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

    public sealed class MatchmakingTests
    {
        /// <summary>
        /// With three devices on one server: Bob, a new player, waits in the room his quick play
        /// made; Carol, new too, and Alice, a rating band up (1300), find it with theirs (J12).
        /// </summary>
        [Fact]
        public void QuickPlayJoinsAWaitingRoomOfTheSameOrTheNextBand()
        {
            string server = Path.Combine(Path.GetTempPath(), "furfight-tests", Guid.NewGuid().ToString("N"), "PlayFabServer.json");
            var alice = new PlayerRun { DeviceId = "device-a", Settings = { ["FURFIGHT_SERVER"] = server } };
            var bob = new PlayerRun { DeviceId = "device-b", Settings = { ["FURFIGHT_SERVER"] = server } };
            var carol = new PlayerRun { DeviceId = "device-c", Settings = { ["FURFIGHT_SERVER"] = server } };
            alice.Run(Steps.SignUp("Alice"));
            Steps.EditServer(alice, state => Steps.Account(state, "Alice")["Data"]["userRating"] = new JObject { ["Value"] = "1300" });
            bob.Start();
            bob.Step(Steps.SignUp("Bob", Steps.QuickPlay.Append("wait 8").ToArray()).SkipLast(1).ToArray());
            string joined = carol.Run(Steps.SignUp("Carol", Steps.QuickPlay.Concat(new[] { "wait 4", "print" }).ToArray()));
            string up = alice.Run(Steps.Start(Steps.QuickPlay.Concat(new[] { "wait 4", "print" }).ToArray()));
            bob.Finish();

            Assert.Contains("PregameLobbyWindow/player2/nameText: Bob", joined);
            Assert.Contains("PregameLobbyWindow/player2/nameText: Bob", up);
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
            string[] screens = Steps.Screens(new PlayerRun().Run(Steps.SignUp("Quinn", Steps.QuickPlay.Concat(new[] { "until FinalScore 200", "wait 1",
                "click Canvas/PodiumGUI/okButton", "until MainMenu 5", "wait 3" }).Concat(Steps.QuickPlay).Concat(new[] {
                "wait 6", "join Bob F00D000000000001 Lemur", "wait 1", "leave Bob", "wait 1", "print" }).ToArray())));

            Assert.Contains("windows: PregameLobbyWindow", screens[1]);
            Assert.DoesNotContain("character ", screens[1]);
        }
    }

    /// <summary>
    /// A quick-play round in the test process that three other accounts' idle characters fill, for
    /// the cases that reach its characters and powerup boxes directly.
    /// </summary>
    public sealed class RoundInProcess : IDisposable
    {
        private readonly InProcess game = new InProcess();
        private readonly Host host = new Host(TextWriter.Null);

        public RoundInProcess()
        {
            host.Start();
            foreach (string command in Steps.SignUp("Alice", Steps.QuickPlay.Concat(new[] { "wait 8", "join Bob F00D000000000001 Lemur",
                "join Carol F00D000000000002 Meerkat", "join Dave F00D000000000003 SlowLoris", "wait 0.5", "tap PregameLobbyWindow.OnPlayButtonClicked",
                "until Canyon|JungleRiver 5", "wait 4" }).ToArray()))
            {
                host.Execute(command);
            }
        }

        public PlayerStatus Player
        {
            get { return UnityEngine.Object.FindObjectsOfType<PlayerStatus>().First(p => p._photonView.isMine); }
        }

        public PlayerStatus Other
        {
            get { return UnityEngine.Object.FindObjectsOfType<PlayerStatus>().First(p => !p._photonView.isMine); }
        }

        public void Dispose()
        {
            host.Stop();
            Environment.SetEnvironmentVariable("FURFIGHT_LOCATION_URL", null);
            game.Dispose();
        }
    }

    [Collection(InProcess.Name)]
    public sealed class NetworkPoolTests
    {
        /// <summary>
        /// An object the round's pool loaded from Resources by its id is, once given back, the one
        /// the next request for that id gets.
        /// </summary>
        [Fact]
        public void AGivenBackObjectIsTakenAgain()
        {
            using (new InProcess())
            {
                Engine.RegisterPrefab("PooledBox", root => root.AddComponent<NetworkPoolObject>());
                new GameObject("pool").AddComponent<NetworkPool>();
                GameObject box = GameObjectHelper.Instantiate("PooledBox", Vector3.zero, Quaternion.identity);
                GameObjectHelper.Destroy(box);

                Assert.Same(box, GameObjectHelper.Instantiate("PooledBox", Vector3.zero, Quaternion.identity));
            }
        }
    }

    [Collection(InProcess.Name)]
    public sealed class RoundInProcessTests : IClassFixture<RoundInProcess>
    {
        private readonly RoundInProcess round;

        public RoundInProcessTests(RoundInProcess round)
        {
            this.round = round;
        }

        /// <summary>
        /// An area ability's area starts at its start size and grows to its full size (J21).
        /// </summary>
        [Fact]
        public void AnAreaGrowsFromItsStartSize()
        {
            Ability ability = round.Player.GetComponent<PlayerAbilities>()._basicAbility;
            var area = new GameObject("area");
            ability.StartCoroutine(ability.Aoe(Vector3.zero, Vector3.forward, area, 1f, 5f, 0.5f, hit => { }));
            Assert.Equal(1f, area.transform.localScale.x, 2);
            Engine.Run(0.4f);
            Assert.InRange(area.transform.localScale.x, 4f, 5f);
        }

        /// <summary>
        /// A melee step strikes from the position it is given, where a move before it ended (J20).
        /// </summary>
        [Fact]
        public void AMeleeStrikesFromWhereTheMoveEnded()
        {
            Ability ability = round.Player.GetComponent<PlayerAbilities>()._basicAbility;
            PlayerStatus other = round.Other;
            var hits = new List<PlayerStatus>();
            ability.startPos = other.transform.position + new Vector3(0f, 1f, -10f);
            ability.StartCoroutine(ability.Melee(other.transform.position + new Vector3(0f, 1f, -1f), Vector3.forward, new[] { 0f }, 2f, hits.Add));
            Assert.Contains(other, hits);
        }

        /// <summary>
        /// A stun that ends while the damage buff lasts gives the big character its slowed
        /// animation back (J21).
        /// </summary>
        [Fact]
        public void AStunEndingWhileBigSlowsTheAnimationAgain()
        {
            PlayerStatus player = round.Player;
            player.AddDmgBuff(2f, 50);
            player.AddActionStop(0.5f);
            Engine.Run(1f);
            Assert.True(player.isDmgBuff);
            Assert.Equal(0.66f, player.GetComponent<Animator>().speed, 2);
        }

        /// <summary>
        /// A heal that comes while the health bar still falls from a hit leaves the bar at the
        /// healed health (J22).
        /// </summary>
        [Fact]
        public void AHealWhileTheBarFallsShowsTheHealedHealth()
        {
            PlayerStatus player = round.Player;
            Image bar = player.GetComponentsInChildren<Image>(true).First(i => i.name == "Healthbar");
            player.RpcHealthSync(10f);
            Engine.Step();
            player.RpcHealthSync(80f);
            Engine.Run(1f);
            Assert.Equal(0.8f, bar.fillAmount, 2);
        }

        /// <summary>
        /// A powerup box that has come up stands upright (J21).
        /// </summary>
        [Fact]
        public void AnIdleBoxStandsUpright()
        {
            Powerup[] boxes = UnityEngine.Object.FindObjectOfType<FurFight.Framework.Managers.PowerupManager>()._powerupGameObjects.Select(b => b.GetComponent<Powerup>()).ToArray();
            Assert.True(Engine.RunUntil(() => boxes.Any(b => b.box.gameObject.activeInHierarchy), 30f));
            Engine.Run(1.5f);
            Assert.All(boxes, b => Assert.True(b.box.localRotation == Quaternion.identity));
        }

        /// <summary>
        /// A knock-out holds back the quest for a round without one in its own round only (J24).
        /// </summary>
        [Fact]
        public void AKnockOutHoldsBackTheNoKnockOutQuestForItsRoundOnly()
        {
            PlayerPrefs.SetString("questsProgressData", "{\"CreatedTime\":\"" + DateTime.UtcNow.Date.ToString("yyyy-MM-ddTHH:mm:ss")
                + "\",\"QuestsProgressData\":[{\"QuestId\":\"Quest0011\",\"TargetSendAmount\":1,\"CurrentSendAmount\":0,\"RewardCollected\":false}]}");
            var quests = new QuestsManager();
            Container.AddOrReplace(quests);
            var progression = Container.Get<RoundProgressionManager>();
            PlayerObject player = PlayerObjectStore.GetPlayer(PhotonNetwork.player);
            progression.OnStartGame();
            progression.OnUpdateCombatLog("Bob", player.name, player.team + 1, player.team, 0);
            progression.OnEndGame();
            Assert.Equal(0, quests.CompletedQuests);
            progression.OnStartGame();
            progression.OnEndGame();
            Assert.Equal(1, quests.CompletedQuests);
        }

        /// <summary>
        /// A bot's healthpack heals by a HealthPack level that the powerups table holds (J21).
        /// </summary>
        [Fact]
        public void ABotsHealthpackHealsByItsLevel()
        {
            var healthpack = new GameObject("_LemurBot(Clone)", typeof(PhotonView), typeof(Healthpack)).GetComponent<Healthpack>();
            for (int i = 0; i < 10; i++)
            {
                healthpack.AdditionalParameters = new Healthpack.HealthpackParameters();
                healthpack.Init();
                Assert.InRange(healthpack.AdditionalParameters.healAmount, 30f, 50f);
            }
        }
    }

    /// <summary>
    /// The round's touch input, PlayerInput and the PlayerInput2 variant, fed touches in the test
    /// process on the joystick viewer's layout: the stick at (190, 133), the powerup button at
    /// (1147, 493), the basic attack on the lower right (J20, J21).
    /// </summary>
    [Collection(InProcess.Name)]
    public sealed class TouchInputTests
    {
        private static void Poll(IPlayerInput input, params Touch[] touches)
        {
            Input.SetTouches(touches);
            input.DoUpdate();
        }

        private static Touch Finger(int id, float x, float y, TouchPhase phase = TouchPhase.Moved)
        {
            return new Touch { fingerId = id, position = new Vector2(x, y), phase = phase };
        }

        /// <summary>
        /// Runs the check on each input; its second argument blocks the powerup button.
        /// </summary>
        private static void EachInput(Action<IPlayerInput, Action> check)
        {
            using (new InProcess())
            {
                PlayerInput.GetGUIInitializationValuesDelegate layout = () => new[] { 1f, 1000f, 150f, 200f, 1147f, 493f, 100f, 190f, 133f, 200f, 1000f, 150f, 200f };
                PlayerInput.GetGUIMovementCenterDelegate stick = () => new Vector2(190f, 133f);
                PlayerInput.GetLocalFrameDelegate frame = () => Time.frameCount;
                PlayerInput2.GetGUIInitializationValuesDelegate layout2 = () => new[] { 1f, 1000f, 150f, 200f, 1147f, 493f, 100f, 200f, 200f };
                PlayerInput2.GetGUIMovementCenterDelegate stick2 = () => new Vector2(190f, 133f);
                PlayerInput2.GetLocalFrameDelegate frame2 = () => Time.frameCount;
                PlayerInput.GetGUIInitializationValuesAction += layout;
                PlayerInput.GetGUIMovementCenterAction += stick;
                PlayerInput.GetLocalFrameAction += frame;
                PlayerInput2.GetGUIInitializationValuesAction += layout2;
                PlayerInput2.GetGUIMovementCenterAction += stick2;
                PlayerInput2.GetLocalFrameAction += frame2;
                try
                {
                    var input = new GameObject("input", typeof(PlayerInput)).GetComponent<PlayerInput>();
                    check(input, () => input.BlockControls(false, false, false, true));
                    var input2 = new GameObject("input2", typeof(PlayerInput2)).GetComponent<PlayerInput2>();
                    check(input2, () => input2.BlockControls(false, false, false, true));
                }
                finally
                {
                    PlayerInput.GetGUIInitializationValuesAction -= layout;
                    PlayerInput.GetGUIMovementCenterAction -= stick;
                    PlayerInput.GetLocalFrameAction -= frame;
                    PlayerInput2.GetGUIInitializationValuesAction -= layout2;
                    PlayerInput2.GetGUIMovementCenterAction -= stick2;
                    PlayerInput2.GetLocalFrameAction -= frame2;
                    Input.ResetAll();
                }
            }
        }

        /// <summary>
        /// A finger resting on the powerup button, or a new touch earlier in the list, does not
        /// keep the stick's finger from being read.
        /// </summary>
        [Fact]
        public void TheStickIsReadWhateverTouchesComeBeforeIt()
        {
            EachInput((input, blockPowerup) =>
            {
                Poll(input, Finger(4, 1147f, 493f, TouchPhase.Stationary), Finger(1, 190f, 133f, TouchPhase.Began));
                Poll(input, Finger(4, 1147f, 493f, TouchPhase.Stationary), Finger(1, 190f, 233f));
                Assert.True(input.movementVector.y > 0.9f, input.GetType().Name);
                Poll(input, Finger(2, 1000f, 150f, TouchPhase.Began), Finger(1, 290f, 133f));
                Assert.True(input.movementVector.x > 0.9f, input.GetType().Name);
            });
        }

        [Fact]
        public void ABlockedPowerupButtonDoesNotFire()
        {
            EachInput((input, blockPowerup) =>
            {
                Poll(input, Finger(4, 1147f, 493f, TouchPhase.Began));
                Poll(input, Finger(4, 1147f, 493f, TouchPhase.Ended));
                Assert.True(input.doPowerupAction, input.GetType().Name);
                input.DoResetPlayerInput();
                blockPowerup();
                Poll(input, Finger(5, 1147f, 493f, TouchPhase.Began));
                Poll(input, Finger(5, 1147f, 493f, TouchPhase.Ended));
                Assert.False(input.doPowerupAction, input.GetType().Name);
            });
        }

        /// <summary>
        /// A stick touch that the system cancels frees the stick, so a later touch with its id is
        /// routed by where it lands.
        /// </summary>
        [Fact]
        public void ACancelledStickTouchFreesTheStick()
        {
            EachInput((input, blockPowerup) =>
            {
                Poll(input, Finger(1, 190f, 133f, TouchPhase.Began));
                Poll(input, Finger(1, 190f, 233f, TouchPhase.Canceled));
                Poll(input, Finger(1, 1000f, 150f, TouchPhase.Began));
                Assert.Equal(Vector2.zero, input.movementVector);
                Poll(input, Finger(1, 1000f, 150f, TouchPhase.Ended));
                Assert.True(input.doBasicAction, input.GetType().Name);
            });
        }
    }

    [Collection(InProcess.Name)]
    public sealed class FlashTests
    {
        /// <summary>
        /// With no flash in the scene, a blink's flash makes one that shows and then fades out.
        /// </summary>
        [Fact]
        public void AFlashIsMadeWhenTheSceneHasNone()
        {
            using (new InProcess())
            {
                FlashEffectGUI.Instance.Activate(0.13f, 0.13f);
                UnityEngine.Engine.Run(0.05f);
                Assert.True(FlashEffectGUI.Instance.flashImage.activeSelf);
                UnityEngine.Engine.Run(0.2f);
                Assert.False(FlashEffectGUI.Instance.flashImage.activeSelf);
                Assert.Empty(UnityEngine.Engine.Errors);
            }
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
