/*
 * Returns the handler for a play-invitation prompt. The handler always runs
 * UpdatePlayInvitationCommand. Only when yes was clicked does it move the menu into the
 * play-with-friends flow and mark the lobby as joining a friend's game.
 */
using System;
using FurFight.GUI;
using FurFight.GUI.Windows;
using FurFight.Framework.PushNotifications;
using FurFight.Framework.Server.Commands;
using UnityEngine;

namespace FurFight.Framework.PushNotifications
{
	public sealed class NotificationsCallback
	{
		public static Action<bool> PlayNotificationCallback() {
			return delegate (bool yesButtonClicked) {
				UpdatePlayInvitationCommand updatePlayInvitationCommand = new UpdatePlayInvitationCommand();
				updatePlayInvitationCommand.Execute();

				if (yesButtonClicked) {
					// FindObjectOfType skips inactive objects, so each of these three windows must
					// be active when its lookup runs; a missing one comes back null.
					MenuGUI menuGui = GameObject.FindObjectOfType<MenuGUI>();
					menuGui.ToCharacterSelectWindow();

					PlayWindow playWindow = GameObject.FindObjectOfType<PlayWindow>();
					playWindow.OnPlayWithFriendsClicked();

					PregameLobbyWindow pregameLobbyWindow = GameObject.FindObjectOfType<PregameLobbyWindow>();
					pregameLobbyWindow.isJoiningAFriendsGame = true;
				}
			};
		}
	}
}
