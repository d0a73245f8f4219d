// Stand-in for the Photon Chat cloud: routes channel messages, private messages and friend statuses between this process's ChatClients;
// messages also go through PhotonChat.json beside the server file to the processes that share it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace ExitGames.Client.Photon.Chat
{
    /// <summary>
    /// Friend statuses reach only the clients of this process, since only messages go through the
    /// shared file; the Photon Chat cloud reports a friend's status wherever that friend is
    /// connected.
    /// </summary>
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

        // The shared file's shape: the last messages, numbered; Channel for a public one, Target for a private one.
        private class SharedMessage
        {
            public int Number;
            public string Client;
            public string Channel;
            public string Target;
            public string Sender;
            public string Text;
        }

        private const int Kept = 100;
        // The last shared message this process delivered (-1: none read yet, 0 before the first).
        private static int delivered = -1;
        private static bool polling;

        internal static void Reset()
        {
            clients.Clear();
            channels.Clear();
            delivered = -1;
        }

        internal static void Connect(ChatClient client)
        {
            if (!clients.Contains(client)) clients.Add(client);
            if (delivered < 0 && File.Exists(PhotonShare.PathOf("PhotonChat.json")))
            {
                // Messages sent before this process's first client connected are not delivered.
                Shared(list =>
                {
                    delivered = list.Count > 0 ? list.Last().Number : 0;
                    return false;
                });
            }
            if (polling) return;
            polling = true;
            Engine.FrameStart += Poll;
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
            Share(new SharedMessage { Channel = channelName, Sender = sender }, message);
            Deliver(channelName, sender, message);
        }

        private static void Deliver(string channelName, string sender, object message)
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
            Share(new SharedMessage { Target = target, Sender = sender }, message);
            foreach (var client in clients.Where(c => c.UserId == sender).ToList())
            {
                client.ReceivePrivate(sender, message, sender + ":" + target);
            }
            if (target != sender) DeliverPrivate(sender, target, message);
        }

        private static void DeliverPrivate(string sender, string target, object message)
        {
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
    
        // ---- the messages shared with other processes ----

        private static void Share(SharedMessage message, object text)
        {
            message.Client = PhotonShare.Client;
            // Messages cross to other processes as their ToString() text, so an int or a Hashtable
            // arrives there as a string; Photon Chat delivers values of its serializable types as
            // those types.
            message.Text = text as string ?? text?.ToString();
            Shared(list =>
            {
                message.Number = list.Count > 0 ? list.Last().Number + 1 : 1;
                list.Add(message);
                if (list.Count > Kept) list.RemoveRange(0, list.Count - Kept);
                delivered = System.Math.Max(delivered, message.Number);
                return true;
            });
        }

        // Each frame, the other processes' messages this one has not delivered yet reach its subscribers and targets.
        private static void Poll()
        {
            if (clients.Count == 0 || !File.Exists(PhotonShare.PathOf("PhotonChat.json"))) return;
            var fresh = new List<SharedMessage>();
            Shared(list =>
            {
                fresh.AddRange(list.Where(m => m.Number > delivered && m.Client != PhotonShare.Client));
                if (list.Count > 0) delivered = System.Math.Max(delivered, list.Last().Number);
                return false;
            });
            foreach (var message in fresh)
            {
                if (message.Channel != null) Deliver(message.Channel, message.Sender, message.Text);
                else DeliverPrivate(message.Sender, message.Target, message.Text);
            }
        }

        // Holds the file while change reads (and, returning true, edits) its messages.
        private static void Shared(System.Func<List<SharedMessage>, bool> change)
        {
            PhotonShare.Update(PhotonShare.PathOf("PhotonChat.json"), text =>
            {
                var list = string.IsNullOrEmpty(text) ? new List<SharedMessage>() : JsonConvert.DeserializeObject<List<SharedMessage>>(text);
                return change(list) ? JsonConvert.SerializeObject(list, Formatting.Indented) : null;
            });
        }
    }
}
