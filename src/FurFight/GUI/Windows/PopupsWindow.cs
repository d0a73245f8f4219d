/*
 * Holds popup viewers, at present only the friends panel, with the same one-level current and
 * previous tracking as the main window. Show hides whichever popup is current and clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using FurFight.Framework.EventSystem;
using FurFight.Framework.Helpers;
using FurFight.GUI.Viewers;
using FurFight.Framework.Constans;

namespace FurFight.GUI.Windows
{
    public class PopupsWindow : MainMenuWindow
    {
        #region Inspector variables


        [SerializeField]
        private BaseViewer friendsPanelViewer;

        BaseViewer previousViewer;

        BaseViewer currentViewer;

        #endregion

        #region Event listeners

        #endregion

        #region Events

        #endregion

        #region Public methods

        #region Constructors

        #endregion

        #region Implements, Overrides

        public override void Show()
        {
            base.Show();
            if (currentViewer != null)
            {
                currentViewer.Hide();
            }
            currentViewer = null;
        }

        #endregion

        #region Main methods

        /// <summary>
        /// The old current viewer becomes previousViewer but is not hidden here.
        /// </summary>
        void ChangeWindowState(BaseViewer viewer)
        {
            previousViewer = currentViewer;
            currentViewer = viewer;
            currentViewer.Show();
        }

        /// <summary>
        /// Hides the current popup and restores previousViewer as current without showing it.
        /// Opening the friends panel twice makes it both previous and current, so Back hides it and
        /// leaves the same hidden viewer current.
        /// </summary>
        public void OnBackButtonClicked()
        {
            if (currentViewer != null)
            {
                currentViewer.Hide();
            }
            currentViewer = previousViewer;
        }

        public void OnFriendsPopupShow()
        {
            ChangeWindowState(friendsPanelViewer);
        }

        #endregion

        #region Callbacks to private events

        #endregion

        #endregion

        #region Private methods

        #region Events handlers
        #endregion

        #region Main methods

        #endregion

        #endregion
    }
}
