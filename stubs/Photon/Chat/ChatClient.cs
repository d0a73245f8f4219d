// Stand-in for Photon Chat's ChatClient: talks to the in-process ChatServer; the listener hears back only in Service().
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ExitGames.Client.Photon.Chat
{
    public class ChatClient
    {
        private readonly IChatClientListener listener;
        private readonly Queue<Action> inbox = new Queue<Action>();
        private int epoch;
        internal readonly HashSet<string> friends = new HashSet<string>();
        internal int status = ChatUserStatus.Offline;
        internal object statusMessage;

        /// <summary>
        /// The protocol argument is ignored here; Photon Chat's ChatClient uses it to choose the
        /// transport of its connection.
        /// </summary>
        public ChatClient(IChatClientListener listener, ConnectionProtocol protocol = ConnectionProtocol.Udp)
        {
            this.listener = listener;
        }

        public string UserId { get; private set; }

        public ChatState State { get; private set; }

        public bool CanChat { get { return State == ChatState.ConnectedToFrontEnd; } }

        public readonly Dictionary<string, ChatChannel> PublicChannels = new Dictionary<string, ChatChannel>();

        public readonly Dictionary<string, ChatChannel> PrivateChannels = new Dictionary<string, ChatChannel>();

        /// <summary>
        /// appId and appVersion are never checked here, so any AppId connects; Photon Chat sends
        /// them to its name server, and a wrong AppId fails authentication there.
        /// </summary>
        public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
        {
            if (State != ChatState.Uninitialized && State != ChatState.Disconnected)
            {
                Report(DebugLevel.WARNING, "Connect() only works when disconnected. State: " + State);
                return false;
            }
            string userId = authValues != null ? authValues.UserId : null;
            if (string.IsNullOrEmpty(userId))
            {
                Report(DebugLevel.ERROR, "Connect() needs AuthenticationValues with a UserId.");
                return false;
            }
            UserId = userId;
            PublicChannels.Clear();
            PrivateChannels.Clear();
            friends.Clear();
            ChangeState(ChatState.ConnectingToNameServer);
            epoch++;
            ToServer(() =>
            {
                Arrive(() => StateNow(ChatState.Authenticating));
                ToServer(() =>
                {
                    ChatServer.Connect(this);
                    Arrive(() =>
                    {
                        StateNow(ChatState.ConnectedToFrontEnd);
                        listener.OnConnected();
                    });
                });
            });
            return true;
        }

        public void Disconnect()
        {
            if (State == ChatState.Uninitialized || State == ChatState.Disconnected || State == ChatState.Disconnecting) return;
            ChangeState(ChatState.Disconnecting);
            epoch++;
            ChatServer.Disconnect(this);
            int e = epoch;
            Engine.Post(() =>
            {
                if (e != epoch) return;
                inbox.Enqueue(() =>
                {
                    StateNow(ChatState.Disconnected);
                    listener.OnDisconnected();
                });
            });
        }

        /// <summary>Delivers what arrived since the last call to the listener; call it every frame.</summary>
        public void Service()
        {
            while (inbox.Count > 0) inbox.Dequeue()();
        }

        public bool Subscribe(string[] channels, int messagesFromHistory = 0)
        {
            if (!Ready("Subscribe") || channels == null || channels.Length == 0) return false;
            ToServer(() => ChatServer.Subscribe(this, channels, messagesFromHistory));
            return true;
        }

        public bool Unsubscribe(string[] channels)
        {
            if (!Ready("Unsubscribe") || channels == null || channels.Length == 0) return false;
            ToServer(() => ChatServer.Unsubscribe(this, channels));
            return true;
        }

        public bool PublishMessage(string channelName, object message)
        {
            if (!Ready("PublishMessage")) return false;
            if (!PublicChannels.ContainsKey(channelName ?? string.Empty))
            {
                Report(DebugLevel.ERROR, "PublishMessage needs a subscribed channel: " + channelName);
                return false;
            }
            string sender = UserId;
            ToServer(() => ChatServer.Publish(channelName, sender, message));
            return true;
        }

        public bool SendPrivateMessage(string target, object message)
        {
            if (!Ready("SendPrivateMessage")) return false;
            if (string.IsNullOrEmpty(target))
            {
                Report(DebugLevel.ERROR, "SendPrivateMessage needs a target user.");
                return false;
            }
            string sender = UserId;
            ToServer(() => ChatServer.SendPrivate(sender, target, message));
            return true;
        }

        public bool SetOnlineStatus(int status, object message = null, bool skipMessage = false)
        {
            if (!Ready("SetOnlineStatus")) return false;
            ToServer(() => ChatServer.SetStatus(this, status, message, skipMessage));
            return true;
        }

        public bool AddFriends(string[] friendIds)
        {
            if (!Ready("AddFriends") || friendIds == null) return false;
            ToServer(() => ChatServer.AddFriends(this, friendIds));
            return true;
        }

        public bool TryGetChannel(string channelName, out ChatChannel channel)
        {
            channel = null;
            if (channelName == null) return false;
            return PublicChannels.TryGetValue(channelName, out channel) || PrivateChannels.TryGetValue(channelName, out channel);
        }

        // ---- called by ChatServer: a reply that reaches this client on the next frame ----

        internal void Arrive(Action action)
        {
            int e = epoch;
            Engine.Post(() =>
            {
                if (e == epoch) inbox.Enqueue(action);
            });
        }

        internal void ReceiveMessages(string channelName, string[] senders, object[] messages)
        {
            Arrive(() =>
            {
                ChatChannel channel;
                if (!PublicChannels.TryGetValue(channelName, out channel)) return;
                for (int i = 0; i < senders.Length; i++) channel.Add(senders[i], messages[i]);
                listener.OnGetMessages(channelName, senders, messages);
            });
        }

        internal void ReceivePrivate(string sender, object message, string channelName)
        {
            Arrive(() =>
            {
                ChatChannel channel;
                if (!PrivateChannels.TryGetValue(channelName, out channel))
                {
                    channel = new ChatChannel(channelName) { IsPrivate = true };
                    PrivateChannels[channelName] = channel;
                }
                channel.Add(sender, message);
                listener.OnPrivateMessage(sender, message, channelName);
            });
        }

        internal void ReceiveSubscribed(string[] channels, bool[] results)
        {
            Arrive(() =>
            {
                for (int i = 0; i < channels.Length; i++)
                {
                    if (results[i] && !PublicChannels.ContainsKey(channels[i])) PublicChannels[channels[i]] = new ChatChannel(channels[i]);
                }
                listener.OnSubscribed(channels, results);
            });
        }

        internal void ReceiveUnsubscribed(string[] channels)
        {
            Arrive(() =>
            {
                foreach (string name in channels) PublicChannels.Remove(name);
                listener.OnUnsubscribed(channels);
            });
        }

        internal void ReceiveStatus(string user, int userStatus, bool gotMessage, object message)
        {
            Arrive(() => listener.OnStatusUpdate(user, userStatus, gotMessage, message));
        }

        /// <summary>
        /// Requests reach ChatServer on the next frame even when Service() is never called; in
        /// Photon Chat, Service() also sends the queued operations, so without it nothing leaves
        /// the client.
        /// </summary>
        private void ToServer(Action action)
        {
            int e = epoch;
            Engine.Post(() =>
            {
                if (e == epoch) action();
            });
        }

        private bool Ready(string operation)
        {
            if (CanChat) return true;
            Report(DebugLevel.ERROR, operation + " called while not connected (State: " + State + ").");
            return false;
        }

        private void ChangeState(ChatState state)
        {
            State = state;
            inbox.Enqueue(() => listener.OnChatStateChange(state));
        }

        // Inside Service(): the state changes as the listener hears of it.
        private void StateNow(ChatState state)
        {
            State = state;
            listener.OnChatStateChange(state);
        }

        private void Report(DebugLevel level, string message)
        {
            inbox.Enqueue(() => listener.DebugReturn(level, message));
        }
    }
}
