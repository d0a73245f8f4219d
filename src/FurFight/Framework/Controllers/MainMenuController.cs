/*
 * Runs the main menu scene's startup. It goes back to the init scene when the shared
 * DataHolderContext service is not registered, and it shows the login window until a display name
 * is saved; after that it runs Init. Init connects to Photon. Only while DataHelper.GlobalData is
 * not yet marked authenticated, it also loads the saved name and sets up rating, economics, push
 * notifications, chat, analytics and five managers in the Container. OnDestroy disposes three of
 * those managers when present.
 */
using System;
using FurFight.Framework.Data;
using FurFight.Framework.Server.Helpers;
using FurFight.Framework.Constans;
using FurFight.Framework.Helpers;
using FurFight.GUI;
using FurFight.Framework.EventSystem;

namespace FurFight.Framework.Controllers
{
    using Framework.Managers;
    using Framework.PushNotifications;
    using Framework.Rating;
    using Framework.Server.Commands;
    using Framework.Services;
    using Framework.Social;
    using Firebase.Analytics;
    using UnityEngine;

    public sealed class MainMenuController : MonoBehaviour
    {
        [SerializeField]
        private MenuGUI menuGui;

        private void Awake()
        {
            // Everything below depends on services set up by the init scene, so without them the
            // scene is swapped and Awake stops.
            if (!Container.Contains<DataHolderContext>())
            {
                ScenesLoader.LoadScene(GameScenes.InitScene, false);
                return;
            }

            if (SaverAndLoader.HasData(GameConstants.PLAYER_NAME_KEY))
            {
                Init();
            }
            else
            {
                menuGui.ToLoginWindow();
                // OnDisplayNameUpdated removes this listener before calling Init, so the login
                // path reaches Init once per subscription.
                EventHolder.Dispatcher.AddListener(GlobalEvents.DisplayNameUpdated, OnDisplayNameUpdated);
            }
        }

        private void OnDestroy()
        {
            if (Container.Contains<EquipmentHelper>())
            {
                ((IDisposable)Container.Get<EquipmentHelper>()).Dispose();
            }

            if (Container.Contains<PowerupsHelper>())
            {
                ((IDisposable)Container.Get<PowerupsHelper>()).Dispose();
            }

            if (Container.Contains<QuestsManager>())
            {
                ((IDisposable)Container.Get<QuestsManager>()).Dispose();
            }
        }

        private void Init()
        {
            menuGui.ToConnectionWindow();
            new ConnectToPhotonCommand().Execute();
            
            // The Authenticated flag makes this block run only the first time Init reaches it, so
            // returning to the menu later does not replace the managers or re-initialize the
            // workers.
            if (!DataHelper.GlobalData.Authenticated)
            {
                // The name is loaded first because the push, chat and analytics calls below read
                // it; a missing key yields an empty name.
                DataHelper.GlobalData.UserName = SaverAndLoader.Load(GameConstants.PLAYER_NAME_KEY, string.Empty);
                DataHelper.GlobalData.Authenticated = true;

                RatingHelper.ReceiveRating();

                EconomicsHelper.Init(Container.Get<PlayFabManager>().VirtualCurrency);
                PushNotificationsWorker.Instance.Init(DataHelper.GlobalData.PlayFabId, DataHelper.GlobalData.UserName, GameConstants.GOOGLE_PROJECT_ID);
                Framework.Chat.ChatWorker.Instance.Init(DataHelper.GlobalData.UserName);

                Container.AddOrReplace(new EquipmentHelper());
                Container.AddOrReplace(new PowerupsHelper());
                Container.AddOrReplace(new AchievementsManager());
                Container.AddOrReplace(new QuestsManager());
                Container.AddOrReplace(new RoundProgressionManager());

                FirebaseAnalytics.SetUserId(DataHelper.GlobalData.UserName);
                FirebaseAnalytics.SetUserProperty("ELO", DataHelper.GlobalData.Rating.ToString());
                FirebaseAnalytics.SetUserProperty("userName", DataHelper.GlobalData.UserName);
            }

            if (RateUsChecker.GetActivity())
            {
                menuGui.ToRateUsWindow();
            }
        }

        private void OnDisplayNameUpdated()
        {
            EventHolder.Dispatcher.RemoveListener(GlobalEvents.DisplayNameUpdated, OnDisplayNameUpdated);

            Init();
        }

        private void OnApplicationPause(bool pause)
        {
        }
    }
}
