using System;
using System.IO;
using System.Linq;
using FurFight.Framework.Utils;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FurFight.Tests
{
    /// <summary>
    /// J13-J16: playing with friends, play invitations, the friends list and the chat.
    /// </summary>
    public sealed class FriendsTests
    {
        private const string BobOnly = "{\"Accounts\":{\"B1\":{\"PlayFabId\":\"B1\",\"DisplayName\":\"Bob\"}}}";
        private const string Row = "click " + Steps.Panel + "FriendOnline(Clone)/";
        private const string Invitation = "Canvas/NotifcationReceiver/playInvitationNotificationVieww/objectsToHide/";

        /// <summary>
        /// The lobby of a friends game opens a private room; a friend's invite button sends the
        /// room's name to that friend (outside a room it sends nothing); the friend's client joins
        /// and the master's Play loads an arena (J13).
        /// </summary>
        [Fact]
        public void AFriendsGameInvitesAFriendToItsRoomAndTheMasterStartsIt()
        {
            var run = new PlayerRun();
            run.WriteServerState(BobOnly);
            string output = run.Run(Steps.SignUp("Alice", Steps.AddFriend("Bob").Concat(new[]
            {
                Steps.Friends, Row + "inviteButton", Steps.CloseFriends,
                "click Canvas/MainMenu/playButton", "click Canvas/PlayWindow/playWithFriendsButton",
                "click Canvas/CharacterSelectWindow/confirmButton", "wait 1", "print",
                "click Canvas/PregameLobbyWindow/player2/inviteFriendButton", Row + "inviteButton", "wait 1",
                "join Bob B1 Lemur", "wait 0.5", "print", "click Canvas/PregameLobbyWindow/playButton", "wait 1", "print",
            }).ToArray()));

            string[] screens = Steps.Screens(output);
            Assert.Contains("windows: PregameLobbyWindow", screens[1]);
            Assert.Contains("PregameLobbyWindow/statusText: Invite your friends", screens[1]);
            Assert.Contains("PregameLobbyWindow/player1/nameText: Alice", screens[1]);
            Assert.Contains("PregameLobbyWindow/player2/nameText: Bob", screens[2]);
            Assert.Matches("^ (Canyon|JungleRiver) ", screens[3]);
            JObject bob = (JObject)JObject.Parse(run.ServerState())["Accounts"]["B1"];
            JObject invitation = JObject.Parse((string)bob["Data"]["PlayInvitationData"]["Value"]);
            Assert.Equal("Alice", (string)invitation["SenderName"]);
            Assert.EndsWith("AlicefriendsRoom", (string)invitation["RoomName"]);
            Assert.Single(bob["Pushes"].Values<string>(), push => push.Contains("invites you to play"));
        }

        /// <summary>
        /// A push with a play invitation shows the sender; No closes it. With two devices on one
        /// server: Dana invites Bruno from a lobby slot, Bruno's Yes leads through character select
        /// to Dana's room, where both lobbies list both, until Bruno quits (J14).
        /// </summary>
        [Fact]
        public void APlayInvitationShowsTheSenderAndYesJoinsTheFriendsRoom()
        {
            string server = SharedServer();
            var bruno = new PlayerRun { DeviceId = "device-b", Settings = { ["FURFIGHT_SERVER"] = server } };
            var dana = new PlayerRun { DeviceId = "device-d", Settings = { ["FURFIGHT_SERVER"] = server } };
            bruno.Run(Steps.SignUp("Bruno"));
            Invite(bruno);
            string[] no = Steps.Screens(bruno.Run(Steps.Start("print", "click " + Invitation + "noButton", "print")));

            dana.Start();
            string invited = dana.Step(Running(Steps.SignUp("Dana", Steps.AddFriend("Bruno").Concat(new[]
            {
                "click Canvas/MainMenu/playButton", "click Canvas/PlayWindow/playWithFriendsButton",
                "click Canvas/CharacterSelectWindow/confirmButton", "wait 1",
                "click Canvas/PregameLobbyWindow/player2/inviteFriendButton", Row + "inviteButton", "wait 1",
            }).ToArray())));
            bruno.Start();
            string popup = bruno.Step("until MainMenu 30", "wait 0.5");
            string select = bruno.Step("click " + Invitation + "yesButton");
            string joined = bruno.Step("click Canvas/CharacterSelectWindow/confirmButton", "wait 1");
            string host = dana.Step("wait 0.5");
            bruno.Finish();
            string left = dana.Step("wait 0.5");
            dana.Finish();

            Assert.Contains(Invitation + "message: Alice", no[1]);
            Assert.DoesNotContain(Invitation, no[2]);
            Assert.Contains("windows: MainWindow", no[2]);
            Assert.Contains("PregameLobbyWindow/player1/nameText: Dana", invited);
            Assert.Contains(Invitation + "message: Dana", popup);
            Assert.Contains("windows: CharacterSelectWindow", select);
            Assert.Contains("windows: PregameLobbyWindow", joined);
            Assert.DoesNotContain("ConnectingWindow", joined);
            Assert.Contains("PregameLobbyWindow/player1/nameText: Bruno", joined);
            Assert.Contains("PregameLobbyWindow/player2/nameText: Dana", joined);
            Assert.Contains("PregameLobbyWindow/player2/nameText: Bruno", host);
            Assert.DoesNotContain("nameText: Bruno", left);
            Assert.Contains("PregameLobbyWindow/player1/nameText: Dana", left);
        }

        /// <summary>
        /// Account A adds B by name (an unknown name is refused); B hears of the request, sees it in
        /// the panel and approves it; both lists then show the other, B's at once, until B removes A
        /// (J15).
        /// </summary>
        [Fact]
        public void AFriendRequestIsApprovedAndTheFriendCanBeRemoved()
        {
            string server = Path.Combine(Path.GetTempPath(), "furfight-tests", Guid.NewGuid().ToString("N") + ".json");
            var bob = new PlayerRun { DeviceId = "device-b", Settings = { ["FURFIGHT_SERVER"] = server } };
            var alice = new PlayerRun { DeviceId = "device-a", Settings = { ["FURFIGHT_SERVER"] = server } };
            bob.Run(Steps.SignUp("Bob"));
            string[] a = Steps.Screens(alice.Run(Steps.SignUp("Alice", new[] { Steps.Friends, "print", Steps.CloseFriends }
                .Concat(Steps.AddFriend("Nobody")).Concat(Steps.AddFriend("Bob")).Append(Steps.Friends).Append("print").ToArray())));
            string[] b = Steps.Screens(bob.Run(Steps.Start("print", Steps.Friends, "print",
                "click " + Steps.Panel + "FriendInvitation(Clone)/chatButton", "wait 1", Steps.CloseFriends, Steps.Friends, "print")));
            string[] later = Steps.Screens(bob.Run(Steps.Start(Steps.Friends, "print", "click " + Steps.Panel + "removeFriendsToggle",
                Row + "removeButton", "wait 1", Steps.CloseFriends, Steps.Friends, "print")));

            Assert.Contains(Steps.Panel + "noFriendsOnline: No friends online", a[1]);
            Assert.Contains("Friend command error", alice.Log);
            Assert.Contains(Steps.Panel + "FriendOnline(Clone)/friendName: Bob", a[2]);
            Assert.Contains("friendsInvitationNotificationVieww/objectsToHide/message: Alice", b[1]);
            Assert.Contains(Steps.Panel + "FriendInvitation(Clone)/friendName: Alice", b[2]);
            Assert.Contains(Steps.Panel + "FriendOnline(Clone)/friendName: Alice", b[3]);
            Assert.Contains(Steps.Panel + "FriendOnline(Clone)/friendName: Alice", later[1]);
            Assert.Contains(Steps.Panel + "noFriendsOnline: No friends online", later[2]);
        }

        /// <summary>
        /// The chat button opens the connected chat; a friend row's chat opens a private channel
        /// with that friend, where a sent message shows. With two devices on one server, started
        /// together and each signing up a new account, the message reaches the friend's chat panel, and the answer comes back (J16).
        /// </summary>
        [Fact]
        public void APrivateMessageToAFriendShowsInTheChat()
        {
            const string chat = "ChatWorker/photonChatView/chatPanel/";
            string server = SharedServer();
            var bruno = new PlayerRun { DeviceId = "device-b", Settings = { ["FURFIGHT_SERVER"] = server } };
            var dana = new PlayerRun { DeviceId = "device-d", Settings = { ["FURFIGHT_SERVER"] = server } };
            bruno.Start();
            dana.Start();
            bruno.Step(Running(Steps.SignUp("Bruno")));
            dana.Step(Running(Steps.SignUp("Dana", Steps.AddFriend("Bruno"))));
            string open = dana.Step("click Canvas/MainMenu/chatButton", "wait 0.5");
            string channel = dana.Step("click " + chat + "backButton", Steps.Friends, Row + "chatButton", "wait 0.5");
            string sent = dana.Step("click " + chat + "channels/channelToggle(Clone)", "type " + chat + "inputFieldChat Hello Bruno",
                "click " + chat + "sendButton", "wait 0.5");
            string received = bruno.Step("click Canvas/MainMenu/chatButton", "wait 0.5", "click " + chat + "channels/channelToggle(Clone)");
            string answered = bruno.Step("type " + chat + "inputFieldChat Hi Dana", "click " + chat + "sendButton", "wait 0.5");
            string answer = dana.Step("wait 0.5");
            bruno.Finish();
            dana.Finish();

            Assert.Contains(chat + "stateText: ConnectedToFrontEnd", open);
            Assert.Contains("PhotonChatView", channel);
            Assert.Contains(chat + "channels/channelToggle(Clone)/label: Dana:Bruno", channel);
            Assert.Contains(chat + "currentChannelText: Dana: Hello Bruno", sent);
            Assert.Contains(chat + "channels/channelToggle(Clone)/label: Bruno:Dana", received);
            Assert.Contains(chat + "currentChannelText: Dana: Hello Bruno", received);
            Assert.Contains(chat + "currentChannelText: Dana: Hello Bruno / Bruno: Hi Dana", answered);
            Assert.Contains(chat + "currentChannelText: Dana: Hello Bruno / Bruno: Hi Dana", answer);
        }

        /// <summary>
        /// A message sent before any channel is chosen has no one to go to and breaks nothing (J16).
        /// </summary>
        [Fact]
        public void AMessageBeforeAChannelIsChosenIsNotSent()
        {
            const string chat = "ChatWorker/photonChatView/chatPanel/";
            var run = new PlayerRun();
            run.Run(Steps.SignUp("Nina", "click Canvas/MainMenu/chatButton", "wait 0.5", "type " + chat + "inputFieldChat Hello",
                "click " + chat + "sendButton", "wait 0.5"));

            Assert.DoesNotContain("NullReferenceException", run.Log);
        }

        /// <summary>
        /// The chat's profanity filter: an entry starting with a wildcard also finds the words it ends.
        /// </summary>
        [Fact]
        public void ALeadingWildcardFindsTheWordsItEnds()
        {
            var filter = new ProfanityFilter(new[] { "*bad" });

            Assert.True(filter.ValidateTextContainsProfanity("so verybad"));
            Assert.Equal("so ******* ***", filter.CleanTextProfanity("so verybad bad"));
        }

        private static string SharedServer()
        {
            return Path.Combine(Path.GetTempPath(), "furfight-tests", Guid.NewGuid().ToString("N"), "PlayFabServer.json");
        }

        // A started game's steps: the same commands without the closing quit.
        private static string[] Running(string[] steps)
        {
            return steps.Take(steps.Length - 1).ToArray();
        }

        private static void Invite(PlayerRun run)
        {
            Steps.EditServer(run, state =>
            {
                JObject bruno = Steps.Account(state, "Bruno");
                string invitation = "{\"SenderId\":\"A1\",\"SenderName\":\"Alice\",\"Receiverid\":\"" + bruno["PlayFabId"] + "\",\"RoomName\":\"BronzeAlicefriendsRoom\"}";
                bruno["Data"]["PlayInvitationData"] = new JObject { ["Value"] = invitation };
                bruno["Pushes"] = new JArray("Alice invites you to play");
            });
        }
    }
}
