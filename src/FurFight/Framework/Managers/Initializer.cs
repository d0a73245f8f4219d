/*
 * Bootstraps the game at startup. It clears stored preferences once, configures PlayFab and Google
 * Play Games, registers the shared services in the Container and starts the login. After that,
 * control moves along a chain of dispatcher events. The PlayfabLoggedIn result requests title data
 * and the user location. TitleDataGot requests user data and the match count. UserDataGot ends the
 * chain by removing all three listeners and loading the main menu. The listeners are added before
 * LoginCommand executes because the whole chain starts from its result.
 */
namespace FurFight.Framework.Managers
{
    using EventSystem;
    using Helpers;
    using Localization;
    using Server.Commands;
    using Server.Helpers;
    using Services;
    using Constans;
    using Data;
    using GooglePlayGames;
    using GooglePlayGames.BasicApi;
    using PlayFab;
    using PlayFab.ClientModels;
    using Social;
    using Store;
    using UnityEngine;

    public sealed class Initializer : MonoBehaviour
    {
        private static System.Action<bool> authenticateCallback;
        private void Awake()
        {
            // Runs only while the DELETE_PREFS marker is absent. It wipes every PlayerPrefs entry
            // and then writes the marker, so later launches keep their prefs; saving the marker
            // before DeleteAll would erase it again.
            if (!SaverAndLoader.HasData(GameConstants.DELETE_PREFS))
            {
                PlayerPrefs.DeleteAll();
                SaverAndLoader.Save(GameConstants.DELETE_PREFS, 1);
            }

            PlayFabSettings.TitleId = GameConstants.PLAYFAB_TITLE;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            EventHolder.Dispatcher.AddListener<LoginResult>(GlobalEvents.PlayfabLoggedIn, OnPlayfabLoggedIn);
            EventHolder.Dispatcher.AddListener(GlobalEvents.TitleDataGot, OnTitleDataGot);
            EventHolder.Dispatcher.AddListener(GlobalEvents.UserDataGot, OnUserDataReceived);

            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();

            // Google Play sign-in runs independently of the PlayFab login below; a failure is only
            // logged and startup continues.
            if (!Social.localUser.authenticated)
            {
                Social.localUser.Authenticate((bool success) =>
                {
                    if (!success)
                        Debug.LogError("Social authentication error");
                });
            }

            // Services go into the Container before the login starts, so handlers later in the
            // chain, such as OnTitleDataGot's PlayFabManager lookup, can find them.
            Container.AddOrReplace(new DataHolderContext());
            Container.AddOrReplace(new TutorialHelper());
            Container.AddOrReplace(new PlayFabManager());
            Container.AddOrReplace(new LobbyManager());
            Container.AddOrReplace(new LocalizationManager());
            Container.AddOrReplace(new StoreManager());
            Container.AddOrReplace(new SocialManager());


            LoginCommand loginCommand = new LoginCommand();
            loginCommand.Execute();
        }

        private void OnPlayfabLoggedIn(LoginResult result)
        {
            // Only an account created by this login gets local defaults: an empty rate-us value,
            // the has-played flag, medium video and the AISettignsType.LokalMulti AI setting.
            if (result.NewlyCreated)
            {
                SaverAndLoader.Save(GameConstants.RATE_US_KEY, string.Empty);
                SaverAndLoader.Save(GameConstants.HAS_PLAYED_KEY, 1);
                SaverAndLoader.Save(GameConstants.VIDEO_SETTINS_KEY, ((int)VideoSettingsType.Med));
                SaverAndLoader.Save(GameConstants.AI_SETTINS_KEY, ((int)AISettignsType.LokalMulti));
            }

            Container.AddOrReplace(new DateTimeService());

            DataHelper.GlobalData.PlayFabId = result.PlayFabId;

            GetTitleDataCommand titleCommand = new GetTitleDataCommand();
            titleCommand.Execute();

            UpdateUserLocationCommand locationCommand = new UpdateUserLocationCommand();
            locationCommand.Execute();
        }

        private void OnTitleDataGot()
        {
            Container.Get<PlayFabManager>().GetUserData();

            ReceiveMatchCountCommand countCommand = new ReceiveMatchCountCommand();
            countCommand.Execute();
        }

        private void OnUserDataReceived()
        {
            // All three chain handlers are removed before the scene changes, so the dispatcher
            // keeps no references to this component once it is gone.
            EventHolder.Dispatcher.RemoveListener<LoginResult>(GlobalEvents.PlayfabLoggedIn, OnPlayfabLoggedIn);
            EventHolder.Dispatcher.RemoveListener(GlobalEvents.TitleDataGot, OnTitleDataGot);
            EventHolder.Dispatcher.RemoveListener(GlobalEvents.UserDataGot, OnUserDataReceived);
            ScenesLoader.LoadScene(GameScenes.MainMenu);
        }
    }
}
