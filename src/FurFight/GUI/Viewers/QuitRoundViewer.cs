/*
 * Confirmation panel for leaving a round.
 */
using FurFight.Framework.Constans;
using FurFight.Framework.Helpers;
using UnityEngine;

namespace FurFight.GUI.Viewers
{
	public sealed class QuitRoundViewer : BaseViewer
	{
        public void OnAcceptButtonClicked()
        {
            // Disconnects from Photon before loading the main menu scene.
            PhotonNetwork.Disconnect();
            ScenesLoader.LoadScene(GameScenes.MainMenu, false);
        }

        public void OnDenyButtonClicked()
        {
			// Declining only closes the panel and leaves the round running.
			Hide();
        }
	}
}
