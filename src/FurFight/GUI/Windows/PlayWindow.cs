/*
 * Routes the play choices: practice starts the tutorial, while Quick Play and Play With Friends
 * store which continuation runs after the player picks a character in characterSelectWindow. The
 * chosen continuation hides the selection and this window, sets pregameLobbyWindow.isFriendsGame
 * and shows the lobby, false for Quick Play and true for friends.
 */
using FurFight.Framework.Constans;
using FurFight.Framework.EventSystem;
using FurFight.Framework.Helpers;
using FurFight.Framework.Services;
using FurFight.GUI.Viewers;
using System;
using UnityEngine;

namespace FurFight.GUI.Windows
{
    public sealed class PlayWindow : MainMenuWindow
    {
        #region inner_types

        #endregion

        #region attributes

        #region serialize_fields

        [SerializeField]
        private FriendsInvitationViewer friendsInvitationViewer;

        [SerializeField]
        private CharacterSelectWindow characterSelectWindow;

        [SerializeField]
        private PregameLobbyWindow pregameLobbyWindow;

        #endregion

        #region public_attributes

        #endregion

        #region protected_attributes

        #endregion

        #region private_attributes

        /// <summary>
        /// Holds the continuation set by the last Quick Play or Play With Friends click;
        /// OnCharacterSelected invokes it.
        /// </summary>
        Action afterCharacterSelected;

        #endregion

        #endregion

        #region properties

        #endregion

        #region methods

        public override void Show()
        {
            base.Show();
        }

        #region public_methods

        /// <summary>
        /// Subscribed only while this component is enabled, so a selection made while it is
        /// disabled runs no continuation.
        /// </summary>
        private void OnEnable()
        {
            characterSelectWindow.Chosen += OnCharacterSelected;
        }

        private void OnDisable()
        {
            characterSelectWindow.Chosen -= OnCharacterSelected;
        }

        public void OnPracticeButtonClicked()
        {
            Container.Get<TutorialHelper>().StartTutorial();
        }

        public void OnQuickPlayButtonClicked()
        {
            // Only records the continuation; this method does not show characterSelectWindow.
            afterCharacterSelected = OnUserIsReady;
        }

        public void OnPlayWithFriendsClicked()
        {
            afterCharacterSelected = OnUserIsReadyFriends;
        }

        public void OnBackButtonClicked()
        {
            characterSelectWindow.Hide();
        }

        /// <summary>
        /// Hides the selection before running the continuation; both continuations hide it again.
        /// </summary>
        private void OnCharacterSelected(string characterName)
        {
            characterSelectWindow.Hide();
            afterCharacterSelected.Invoke();
        }
        private void OnUserIsReady()
        {
            characterSelectWindow.Hide();
            Hide();
            pregameLobbyWindow.isFriendsGame = false;
            pregameLobbyWindow.Show();
        }

        private void OnUserIsReadyFriends()
        {
            characterSelectWindow.Hide();
            Hide();
            pregameLobbyWindow.isFriendsGame = true;
            pregameLobbyWindow.Show();
        }
        #endregion

        #endregion
    }
}
