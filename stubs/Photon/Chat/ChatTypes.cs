// Stand-in for Photon Chat's small types: IChatClientListener, AuthenticationValues, ChatState and ChatUserStatus.
namespace ExitGames.Client.Photon.Chat
{
    /// <summary>What a ChatClient reports; it calls these only from its Service().</summary>
    public interface IChatClientListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnDisconnected();
        void OnConnected();
        void OnChatStateChange(ChatState state);
        void OnGetMessages(string channelName, string[] senders, object[] messages);
        void OnPrivateMessage(string sender, object message, string channelName);
        void OnSubscribed(string[] channels, bool[] results);
        void OnUnsubscribed(string[] channels);
        void OnStatusUpdate(string user, int status, bool gotMessage, object message);
    }

    public class AuthenticationValues
    {
        public AuthenticationValues(string userId)
        {
            UserId = userId;
        }

        public string UserId { get; set; }
    }

    public enum ChatState
    {
        Uninitialized,
        ConnectingToNameServer,
        Authenticating,
        ConnectedToFrontEnd,
        Disconnecting,
        Disconnected
    }

    /// <summary>Online status values a user can set (plain ints, any other value is allowed too).</summary>
    public static class ChatUserStatus
    {
        public const int Offline = 0;
        public const int Online = 2;
    }
}
