/*
 * Serializable invitation pairing a friend id with a sender name, both set by the constructor.
 */
using System;

namespace FurFight.Framework.Data.PushNotificationsData
{
    [Serializable]
    public sealed class FriendInvitationData
    {
        public string FriendId;
        public string SenderName;

        public FriendInvitationData(string friendId, string senderName)
        {
            FriendId = friendId;
            SenderName = senderName;
        }
    }
}
