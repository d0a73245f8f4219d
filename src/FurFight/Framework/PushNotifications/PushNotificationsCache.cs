/*
 * Asks the server for pending play and friend invitations. For each kind reported as present, it
 * builds a notification whose body is the sender's name and passes it to the scene's
 * NotifcationReceiver with the matching NotificationCode. Both commands start back to back without
 * waiting, so their replies can arrive in either order.
 */
using System.Linq;

using FurFight.Framework.Data;
using FurFight.Framework.Server.Commands;
using FurFight.Framework.Server.Helpers;

using UnityEngine;
using UnityEngine.Events;

namespace FurFight.Framework.PushNotifications
{
    public sealed class PushNotificationsCache
    {
        public static void CheckRemoteNotifications() {
            ReceivePlayInvitationCommand playInvitationCommand = new ReceivePlayInvitationCommand { OnComplete = OnPlayInvitationDataGot };
            playInvitationCommand.Execute();

            ReceiveFriendsInvitationsCommand receiveFriendsInvitationCommand = new ReceiveFriendsInvitationsCommand { OnComplete = OnFriendsInvitationsDataGot };
            receiveFriendsInvitationCommand.Execute();
        }

        /// <summary>
        /// Runs as ReceivePlayInvitationCommand's OnComplete. The title stays empty and the sender
        /// name from the global play-invitation data becomes the body.
        /// </summary>
        private static void OnPlayInvitationDataGot(bool any) {
            if (any) {
                string title = string.Empty;
                string body = DataHelper.GlobalData.PlayInvitationData.SenderName;

                PushNotificationData notificationData = new PushNotificationData(title, body);

                GameObject.FindObjectOfType<NotifcationReceiver>().OnNotificationReceived(notificationData, (int)NotificationCode.PlayInvitaion);
            }
        }

        private static void OnFriendsInvitationsDataGot(bool any) {
            if (any) {
                string title = string.Empty;
                // ReceiveFriendsInvitationsCommand passes true only when the invitation list has
                // at least one entry, so LastOrDefault returns an element here; the last entry
                // supplies the body.
                string body = DataHelper.GlobalData.FriendsInvitaionData.FriendsInvitaions.LastOrDefault().SenderName;

                PushNotificationData notificationData = new PushNotificationData(title, body);

                GameObject.FindObjectOfType<NotifcationReceiver>().OnNotificationReceived(notificationData, (int)NotificationCode.FrienfInvitaion);
            }
        }
    }
}
