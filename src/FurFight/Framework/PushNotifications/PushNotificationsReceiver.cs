/*
 * Keeps a multicast list of listeners for push notification data and calls each one, in the order
 * added, whenever Dispatch runs.
 */
using System;
using FurFight.GUI;
using FurFight.Framework.PushNotifications;
using FurFight.Framework.Server.Commands;
using UnityEngine;

namespace FurFight.Framework.PushNotifications
{
	public sealed class PushNotificationsReceiver : IPushNotificationsReceiver
	{
		/// <summary>
		/// Starts as an empty delegate, and RemoveAllListeners resets it to one, so Dispatch can
		/// invoke it with no null check.
		/// </summary>
		private Action<PushNotificationData> onNotificationReceived = delegate (PushNotificationData data) { };

		/// <summary>
		/// Null listeners are ignored; adding the same listener twice makes Dispatch call it twice.
		/// </summary>
		void IPushNotificationsReceiver.AddListener(Action<PushNotificationData> listener) {
			if (listener != null) {
				this.onNotificationReceived += listener;
			}
		}

		void IPushNotificationsReceiver.RemoveListener(Action<PushNotificationData> listener) {
			if (listener != null) {
				this.onNotificationReceived -= listener;
			}
		}

		void IPushNotificationsReceiver.RemoveAllListeners() {
			this.onNotificationReceived = delegate (PushNotificationData data) { };
		}

		public void Dispatch (PushNotificationData data) {
			this.onNotificationReceived(data);
		}
	}
}
