// Stand-in for the Photon Chat cloud: routes channel messages, private messages and friend statuses between this process's ChatClients.
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon.Chat
{
    internal static class ChatServer
    {
        private class Channel
        {
            public readonly List<ChatClient> subscribers = new List<ChatClient>();
            public readonly List<string> senders = new List<string>();
            public readonly List<object> messages = new List<object>();
        }

        private static readonly List<ChatClient> clients = new List<ChatClient>();
        private static readonly Dictionary<string, Channel> channels = new Dictionary<string, Channel>();

        internal static void Reset()
        {
            clients.Clear();
            channels.Clear();
        }

        internal static void Connect(ChatClient client)
        {
            if (!clients.Contains(client)) clients.Add(client);
        }

        internal static void Disconnect(ChatClient client)
        {
            if (!clients.Remove(client)) return;
            foreach (var channel in channels.Values) channel.subscribers.Remove(client);
            if (client.status != ChatUserStatus.Offline)
            {
                client.status = ChatUserStatus.Offline;
                client.statusMessage = null;
                TellFriendsOf(client.UserId, ChatUserStatus.Offline, false, null);
            }
        }

        internal static void Subscribe(ChatClient client, string[] names, int messagesFromHistory)
        {
            if (!clients.Contains(client)) return;
            var results = new bool[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                if (string.IsNullOrEmpty(names[i])) continue;
                Channel channel;
                if (!channels.TryGetValue(names[i], out channel)) channels[names[i]] = channel = new Channel();
                if (!channel.subscribers.Contains(client)) channel.subscribers.Add(client);
                results[i] = true;
            }
            client.ReceiveSubscribed(names, results);
            if (messagesFromHistory == 0) return;
            for (int i = 0; i < names.Length; i++)
            {
                if (!results[i]) continue;
                var channel = channels[names[i]];
                int count = messagesFromHistory < 0 ? channel.messages.Count : System.Math.Min(messagesFromHistory, channel.messages.Count);
                if (count == 0) continue;
                int from = channel.messages.Count - count;
                client.ReceiveMessages(names[i], channel.senders.GetRange(from, count).ToArray(), channel.messages.GetRange(from, count).ToArray());
            }
        }

        internal static void Unsubscribe(ChatClient client, string[] names)
        {
            foreach (string name in names)
            {
                Channel channel;
                if (name != null && channels.TryGetValue(name, out channel)) channel.subscribers.Remove(client);
            }
            client.ReceiveUnsubscribed(names);
        }

        internal static void Publish(string channelName, string sender, object message)
        {
            Channel channel;
            if (!channels.TryGetValue(channelName, out channel)) return;
            channel.senders.Add(sender);
            channel.messages.Add(message);
            foreach (var subscriber in channel.subscribers.ToList())
            {
                subscriber.ReceiveMessages(channelName, new[] { sender }, new[] { message });
            }
        }

        // The sender sees its own message in channel "sender:target", the target in "target:sender".
        internal static void SendPrivate(string sender, string target, object message)
        {
            foreach (var client in clients.Where(c => c.UserId == sender).ToList())
            {
                client.ReceivePrivate(sender, message, sender + ":" + target);
            }
            if (target == sender) return;
            foreach (var client in clients.Where(c => c.UserId == target).ToList())
            {
                client.ReceivePrivate(sender, message, target + ":" + sender);
            }
        }

        internal static void SetStatus(ChatClient client, int status, object message, bool skipMessage)
        {
            client.status = status;
            if (!skipMessage) client.statusMessage = message;
            TellFriendsOf(client.UserId, status, !skipMessage, skipMessage ? null : message);
        }

        internal static void AddFriends(ChatClient client, string[] friendIds)
        {
            foreach (string friend in friendIds)
            {
                if (string.IsNullOrEmpty(friend) || !client.friends.Add(friend)) continue;
                var online = clients.FirstOrDefault(c => c.UserId == friend && c.status != ChatUserStatus.Offline);
                if (online != null) client.ReceiveStatus(friend, online.status, online.statusMessage != null, online.statusMessage);
            }
        }

        private static void TellFriendsOf(string user, int status, bool gotMessage, object message)
        {
            foreach (var client in clients.Where(c => c.friends.Contains(user)).ToList())
            {
                client.ReceiveStatus(user, status, gotMessage, message);
            }
        }
    }
}
