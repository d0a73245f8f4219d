using FurFight.Framework.Chat;
using FurFight.Framework.Managers;
using FurFight.Framework.PushNotifications;
using FurFight.GUI.Windows;
using UnityEngine;

namespace FurFight.Player
{
    /// <summary>
    /// What each scene file would hold: its objects and components, with just the references
    /// that the code looks up or binds.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene("InitScene", InitScene);
            Engine.RegisterScene("MainMenu", MainMenuScene.Build);
            Engine.RegisterScene("Tutorial", TutorialScene.Build);
            Engine.RegisterScene("Canyon", ArenaScenes.Canyon);
            Engine.RegisterScene("JungleRiver", ArenaScenes.JungleRiver);
            FinalScoreScene.Register();
        }

        /// <summary>
        /// Initializer signs in, its status shown in the connecting window; the objects that live
        /// across scenes start here.
        /// </summary>
        private static void InitScene()
        {
            Tables.Object("Canvas", typeof(Canvas));
            Tables.Set(Tables.Add<ConnectingWindow>("Canvas/ConnectingWindow"), "hideOnAwake", false);
            Tables.Object("Initializer", typeof(Initializer));
            Tables.Object("NetworkManager", typeof(NetworkManager));
            Tables.Object("PushNotificationsWorker", typeof(PushNotificationsWorker));
            ChatTable.Build(Tables.Add<ChatWorker>("ChatWorker"));
            Tables.WireByName();
        }
    }
}
