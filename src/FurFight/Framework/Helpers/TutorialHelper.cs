/*
 * Switches the game into a local tutorial: it flags the tutorial in global data, drops the Photon
 * connection, turns on offline mode and asks LobbyManager to create the tutorial room.
 */
using FurFight.Framework.Services;
using FurFight.Framework.Server.Helpers;
using FurFight.Framework.Managers;
using System;

namespace FurFight.Framework.Helpers
{
    public sealed class TutorialHelper : IService
    {
        Type IService.ServiceType { get { return typeof(TutorialHelper); } }

        public void StartTutorial()
        {
            DataHelper.GlobalData.IsTutorial = true;

            PhotonNetwork.Disconnect();
            PhotonNetwork.offlineMode = true;

            Container.Get<LobbyManager>().CreateTutorialRoom();
        }

        public void StartFirstTutorial()
        {
            DataHelper.GlobalData.IsFirstTutorial = true;
            StartTutorial();
        }
    }
}
