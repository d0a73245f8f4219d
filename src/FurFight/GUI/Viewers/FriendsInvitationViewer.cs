/*
 * Builds a window listing friends to invite. Show destroys rows from any earlier call, creates one
 * callback-free FriendViewer per friend under targetParent, and wires the invitation button. A
 * click collects the FriendId of every friend whose toggle is selected in the toggle group. It
 * sends invites only if at least one friend is selected, then raises Ready. Hide removes the
 * button listener.
 */
namespace FurFight.GUI.Viewers
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Framework.Data;
    using UnityEngine;
    using UnityEngine.UI;
    using Framework.Helpers;

    public sealed class FriendsInvitationViewer : BaseTargetViewer<FriendsInvitationViewer.FriendsInvitationWindowData>
    {
        [SerializeField] private FriendViewer friendViewerPrefab;
        [SerializeField] private Transform targetParent;
        [SerializeField] private CustomToggleGroup customToggleGroup;
        [SerializeField] private Button invitationButton;
        [SerializeField] private Transform cancelButton;

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event Action Ready = () => { };

        private float buttonsOffset = 150f;
        private List<FriendViewer> viewers = new List<FriendViewer>();

        public override void Show(FriendsInvitationWindowData target)
        {
            base.Show(target);

            if(viewers.Any())
            {
                viewers.ForEach((v) =>
                {
                    Destroy(v.gameObject);
                });

                viewers = new List<FriendViewer>();               
            }

            // Cleared before re-adding so that repeated Show calls leave exactly one click
            // listener.
            invitationButton.onClick.RemoveAllListeners();            

            if (Target != null && Target.friendsData.Any())
            {
                foreach (var item in Target.friendsData)
                {
                    var viewerItem = Instantiate(friendViewerPrefab);
                    viewerItem.transform.SetParent(targetParent);
                    viewerItem.transform.localPosition = friendViewerPrefab.transform.localPosition;
                    viewerItem.transform.localScale = friendViewerPrefab.transform.localScale;
                    // Rows get no callbacks; friends are picked through the toggle group instead.
                    viewerItem.Show(new FriendViewer.FriendViewerData(item));
                    viewers.Add(viewerItem);
                }
            }

            if (invitationButton != null)
            {
                invitationButton.onClick.AddListener(OnPlayButtonClicked);
            }
        }

        public override void Hide()
        {            
            if (invitationButton != null)
            {
                invitationButton.onClick.RemoveAllListeners();
            }

            base.Hide();
        }

        private void OnPlayButtonClicked()
        {
            var toggles = customToggleGroup.GetSelectedItems();
            var invitationList = new List<string>();

            foreach (var toggle in toggles)
            {
                // Each selected toggle sits inside a friend row, and that row's FriendId is found
                // by searching up the parent chain.
                invitationList.Add(toggle.GetComponentInParent<FriendViewer>().FriendId);
            }
            
            if (invitationList.Any())
            {
                InvitationsHelper.SendInviteToPlay(invitationList);                
            }

            // Raised whether or not any invites were sent.
            Ready();
        }

        public sealed class FriendsInvitationWindowData
        {
            public IEnumerable<NameFlayFabIdPair> friendsData;

            public FriendsInvitationWindowData(IEnumerable<NameFlayFabIdPair> friendsData)
            {
                this.friendsData = friendsData;
            }
        }
    }
}
