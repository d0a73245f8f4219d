/*
 * Serializable pair of title and body text that the notification code hands to its receivers.
 */
using System;

namespace FurFight.Framework.PushNotifications
{
	[Serializable]
	public sealed class PushNotificationData
	{
		public PushNotificationData(string title, string body) {
			Title = title;
			Body = body;
		}

		public string Title { get; set; }

		public string Body { get; set; }
	}
}
