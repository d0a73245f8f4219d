using System;
using System.IO;
using System.Linq;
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
        /// A push with a play invitation shows the sender; No closes it; Yes leads through
        /// character select to the lobby, which joins the friend's room by name. That room lives in
        /// the friend's process only, so here the join stays on the connecting window (J14).
        /// </summary>
        [Fact]
        public void APlayInvitationShowsTheSenderAndYesJoinsTheFriendsRoom()
        {
            var run = new PlayerRun();
            run.Run(Steps.SignUp("Bob"));
            Invite(run);
            string[] no = Steps.Screens(run.Run(Steps.Start("print", "click " + Invitation + "noButton", "print")));
            Invite(run);
            string[] yes = Steps.Screens(run.Run(Steps.Start("click " + Invitation + "yesButton", "print",
                "click Canvas/CharacterSelectWindow/confirmButton", "wait 1", "print")));

            Assert.Contains(Invitation + "message: Alice", no[1]);
            Assert.DoesNotContain(Invitation, no[2]);
            Assert.Contains("windows: MainWindow", no[2]);
            Assert.Contains("windows: CharacterSelectWindow", yes[1]);
            Assert.Contains("windows: ConnectingWindow, PregameLobbyWindow", yes[2]);
            Assert.Contains("PregameLobbyWindow/player1/nameText: Bob", yes[2]);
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
        /// with that friend, where a sent message shows (J16).
        /// </summary>
        [Fact]
        public void APrivateMessageToAFriendShowsInTheChat()
        {
            const string chat = "ChatWorker/photonChatView/chatPanel/";
            var run = new PlayerRun();
            run.WriteServerState(BobOnly);
            string[] screens = Steps.Screens(run.Run(Steps.SignUp("Alice", Steps.AddFriend("Bob").Concat(new[]
            {
                "click Canvas/MainMenu/chatButton", "wait 0.5", "print", "click " + chat + "backButton",
                Steps.Friends, Row + "chatButton", "wait 0.5", "print",
                "click " + chat + "channels/channelToggle(Clone)", "type " + chat + "inputFieldChat Hello Bob",
                "click " + chat + "sendButton", "wait 0.5", "print",
            }).ToArray())));

            Assert.Contains(chat + "stateText: ConnectedToFrontEnd", screens[1]);
            Assert.Contains("PhotonChatView", screens[2]);
            Assert.Contains(chat + "channels/channelToggle(Clone)/label: Alice:Bob", screens[2]);
            Assert.Contains(chat + "currentChannelText: Alice: Hello Bob", screens[3]);
        }

        private static void Invite(PlayerRun run)
        {
            Steps.EditServer(run, state =>
            {
                JObject bob = Steps.Account(state, "Bob");
                string invitation = "{\"SenderId\":\"A1\",\"SenderName\":\"Alice\",\"Receiverid\":\"" + bob["PlayFabId"] + "\",\"RoomName\":\"BronzeAlicefriendsRoom\"}";
                bob["Data"]["PlayInvitationData"] = new JObject { ["Value"] = invitation };
                bob["Pushes"] = new JArray("Alice invites you to play");
            });
        }
    }
}
