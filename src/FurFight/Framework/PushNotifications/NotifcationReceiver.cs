/*
 * Picks a notification view by numeric code and shows the push message's body in it. Reward and
 * friend-invitation views hide themselves after a short delay, while the play-invitation view gets
 * a callback and stays up.
 */
using System.Collections;
using FurFight.GUI;
using FurFight.GUI.Viewers;
using UnityEngine;

namespace FurFight.Framework.PushNotifications
{
    public sealed class NotifcationReceiver : MonoBehaviour
    {
        /// <summary>
        /// Seconds the reward and friend-invitation views stay visible before hiding.
        /// </summary>
        private const float DELAY_TIME = 1f;

        [SerializeField]
        private ReceivedNotificationView rewardNotificationView;
        [SerializeField]
        private ReceivedNotificationView friendsInvitationNotificationVieww;
        [SerializeField]
        private ReceivedNotificationView playInvitationNotificationVieww;

        public void OnNotificationReceived(PushNotificationData data, int notificationCode)
        {
            switch (notificationCode)
            {
                case (int)NotificationCode.Reward:

                    if (rewardNotificationView != null)
                    {
                        rewardNotificationView.Show(new ReceivedNotificationView.ReceivedNotificationViewData(data.Body, null));
                        // The coroutine runs on this component, so it stops if the object is
                        // disabled or destroyed before the delay ends, and the view then stays
                        // shown.
                        StartCoroutine(DelayCall(DELAY_TIME, rewardNotificationView.Hide));
                    }

                    break;

                case (int)NotificationCode.PlayInvitaion:

                    // Shown only while the player is outside a Photon room, and it is never
                    // auto-hidden.
                    if (playInvitationNotificationVieww != null && !PhotonNetwork.inRoom)
                    {
                        playInvitationNotificationVieww.Show(new ReceivedNotificationView.ReceivedNotificationViewData(data.Body, NotificationsCallback.PlayNotificationCallback()));
                    }

                    break;

                case (int)NotificationCode.FrienfInvitaion:

                    if (friendsInvitationNotificationVieww != null)
                    {
                        friendsInvitationNotificationVieww.Show(new ReceivedNotificationView.ReceivedNotificationViewData(data.Body, null));
                        StartCoroutine(DelayCall(DELAY_TIME, friendsInvitationNotificationVieww.Hide));
                    }

                    break;

                default:

                    // Unknown codes are only logged, and no view is shown.
                    Debug.LogError($"Unknown code: {notificationCode}");

                    break;
            }
        }

        /// <summary>
        /// Waits the given seconds in scaled time, then invokes the action if it is not null.
        /// </summary>
        private IEnumerator DelayCall(float delay, System.Action onComplete)
        {
            yield return new WaitForSeconds(delay);
            onComplete?.Invoke();
        }
    }
}
