/*
 * Chat contract: initialize with a user name, show the chat, and send a private message to a named
 * friend.
 */
namespace FurFight.Framework.Chat
{
    public interface IChat
    {
        void Show();
        void Init(string userName);
        void SendPrivateMessage(string friendName);
    }
}
