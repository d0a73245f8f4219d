/*
 * Shows a Facebook login button only while no Facebook session exists. When already logged in it
 * hides at once; otherwise it listens for the global logged-in event to hide itself and forwards
 * clicks to SocialManager's login. OnDisable undoes both subscriptions.
 */
using UnityEngine;
using UnityEngine.Assertions;
using FurFight.GUI.Viewers;
using FurFight.Framework.EventSystem;
using FurFight.Framework.Services;
using FurFight.Framework.Social;
using Facebook.Unity;
using UnityEngine.UI;

namespace FurFight.GameScripts.GUI
{
    public sealed class FacebookButton : BaseViewer
    {
        [SerializeField]
        private Button facebButton;


        private void OnEnable()
        {
            // The early return skips the subscriptions below, so the button stays hidden until the
            // next enable.
            if (FB.IsLoggedIn)
            {
                // fb already logged
                Hide();
                return;
            }

            // and if not -> show
            EventHolder.Dispatcher.AddListener(GlobalEvents.FacebookLoggedIn, Hide);

            facebButton.onClick.AddListener(OnButtonClicked);

            Show();
        }

        private void OnDisable()
        {
            EventHolder.Dispatcher.RemoveListener(GlobalEvents.FacebookLoggedIn, Hide);

            // Removes all runtime click listeners, including any added by other code.
            facebButton.onClick.RemoveAllListeners();
        }

        #region Button callbacks
        public void OnButtonClicked()
        {
            Container.Get<SocialManager>().LoginWithFacebook();
        }
        #endregion

    }
}
