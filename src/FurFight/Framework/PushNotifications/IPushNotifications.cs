/*
 * Push notification contract: Init takes a user id, a user name and a project id. The other
 * methods register for notifications, send play or friend invitations, or send a title and body to
 * a receiver id. Completed reports a bool, and NotificationsReceiver handles incoming listeners.
 */
using System;

using FurFight.Framework.Data.PushNotificationsData;

namespace FurFight.Framework.PushNotifications
{
    public interface IPushNotifications
    {
        event Action<bool> Completed;

        IPushNotificationsReceiver NotificationsReceiver { get; }

        void Init(string userId, string userName, string googleProjectId);
        void RegisterForPushNotifications();

        void InviteToPlay(PlayInvitationData invitationData);
        void InviteFriend(FriendInvitationData invitationData);

        void SendNotification(string receiverId, string title, string body);
    }
}
