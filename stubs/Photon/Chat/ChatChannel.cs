// Stand-in for Photon Chat's ChatChannel: the messages of a public or private channel as this client received them.
using System.Collections.Generic;
using System.Text;

namespace ExitGames.Client.Photon.Chat
{
    public class ChatChannel
    {
        public readonly string Name;
        public readonly List<string> Senders = new List<string>();
        public readonly List<object> Messages = new List<object>();

        public ChatChannel(string name)
        {
            Name = name;
        }

        /// <summary>Private channels are named "me:other".</summary>
        public bool IsPrivate { get; internal set; }

        public int MessageCount { get { return Messages.Count; } }

        public void Add(string sender, object message)
        {
            Senders.Add(sender);
            Messages.Add(message);
        }

        public void ClearMessages()
        {
            Senders.Clear();
            Messages.Clear();
        }

        /// <summary>One "sender: message" line per message.</summary>
        public string ToStringMessages()
        {
            return Lines(false);
        }

        /// <summary>As ToStringMessages, leaving out the empty messages that only open a private chat.</summary>
        public string ToStringPrivateMessages()
        {
            return Lines(true);
        }

        private string Lines(bool skipEmpty)
        {
            var text = new StringBuilder();
            for (int i = 0; i < Messages.Count; i++)
            {
                string message = Messages[i] == null ? string.Empty : Messages[i].ToString();
                if (skipEmpty && message.Length == 0) continue;
                if (text.Length > 0) text.Append('\n');
                text.Append(Senders[i]).Append(": ").Append(message);
            }
            return text.ToString();
        }
    }
}
