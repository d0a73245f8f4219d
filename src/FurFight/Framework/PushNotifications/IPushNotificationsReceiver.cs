/*
 * Manages listeners for incoming PushNotificationData: add one, remove one, or clear all.
 */
using System;

namespace FurFight.Framework.PushNotifications
{
    public interface IPushNotificationsReceiver
    {
        void AddListener(Action<PushNotificationData> listener);
        void RemoveListener(Action<PushNotificationData> listener);
        void RemoveAllListeners();
    }
}
