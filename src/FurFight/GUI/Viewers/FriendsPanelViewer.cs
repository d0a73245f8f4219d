/*
 * Builds the friends popup from two sources. Online friends come from PlayFabManager.Friends, and
 * pending friend invitations come from DataHelper.GlobalData. Each Show destroys the previous rows
 * and recreates one FriendViewer per entry, inserted directly after an anchor sibling. Each row
 * gets closures that call InvitationsHelper or ChatWorker with that entry's ID or name.
 * Placeholders appear when a list is empty, the remove toggle switches only online rows into
 * remove mode, and opening and closing play menu sounds.
 */
namespace FurFight.GUI.Viewers
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;
    using FurFight.Framework.Chat;
    using FurFight.Framework.Data;
    using FurFight.Framework.Managers;
    using FurFight.Framework.Server.Helpers;
    using FurFight.Framework.Services;
    using Framework.Helpers;

    public sealed class FriendsPanelViewer : BaseViewer
    {
        [SerializeField] private FriendViewer friendOnlinePrefab;
        [SerializeField] private FriendViewer friendInvitationPrefab;
        [SerializeField] private Transform friendOnlineTargetSibling;
        [SerializeField] private Transform friendInvitationTargetSibling;
        [SerializeField] private RectTransform noFriendsOnline;
        [SerializeField] private RectTransform noFriendsRequests;        
        [SerializeField] private RectTransform noFriendsOffline;
        [SerializeField] private InputField addFriendInputField;
        [SerializeField] private Text userName;
        [SerializeField] private Toggle removeFriendsToggle;

        private List<FriendViewer> friendsOnlineViewers = new List<FriendViewer>();
        private List<FriendViewer> friendsInvitationsViewers = new List<FriendViewer>();

        public override void Show()
        {
            base.Show();

            // Resets remove mode so that the rebuilt rows, which start with the remove button
            // hidden, match the toggle.
            removeFriendsToggle.isOn = false;

            noFriendsRequests.gameObject.SetActive(false);
            noFriendsOnline.gameObject.SetActive(false);
            noFriendsOffline.gameObject.SetActive(true);
            userName.text = DataHelper.GlobalData.UserName;

            var friends = Container.Get<PlayFabManager>().Friends;

            // Rows from an earlier Show are destroyed and the lists replaced, so every opening
            // rebuilds from current data.
            if (friendsOnlineViewers.Any())
            {
                friendsOnlineViewers.ForEach((v) =>
                {
                    Destroy(v.gameObject);
                });

                friendsOnlineViewers = new List<FriendViewer>();
            }

            if (friendsInvitationsViewers.Any())
            {
                friendsInvitationsViewers.ForEach((v) =>
                {
                    Destroy(v.gameObject);
                });

                friendsInvitationsViewers = new List<FriendViewer>();
            }

            // A null or empty friend list shows the no-friends-online placeholder instead of rows.
            if (friends != null && friends.Any())
            {
                CreateOnlineFriendsList(friends);
                noFriendsOnline.gameObject.SetActive(false);
            }
            else
            {
                noFriendsOnline.gameObject.SetActive(true);
            }           

            // With no pending invitations, the whole invitations section is hidden.
            if (DataHelper.GlobalData.FriendsInvitaionData != null && DataHelper.GlobalData.FriendsInvitaionData.FriendsInvitaions.Any())
            {
                CreateInvitesList();
                friendInvitationTargetSibling.gameObject.SetActive(true);
            }
            else
            {
                friendInvitationTargetSibling.gameObject.SetActive(false);
            }

            SoundHelper.PlayOneShot("event:/menu/popupopen");
        }

        public override void Hide()
        {        
            base.Hide();
            SoundHelper.PlayOneShot("event:/menu/popupclose");
        }

        public void OnAddFrindButtonClicked()
        {
            InvitationsHelper.InviteFriend(addFriendInputField.text);
        }

        public void OnRemoveToggleClicked(bool isOn)
        {
            // Only online-friend rows switch mode; invitation rows are not in this list.
            if(friendsOnlineViewers.Any())
            {
                friendsOnlineViewers.ForEach((v) =>
                {
                    v.OnRemoveToggle(isOn);
                });
            }
        }

        private void CreateOnlineFriendsList(IEnumerable<NameFlayFabIdPair> friends)
        {
          friends.ToList().ForEach((friendData) =>
            {
                var friendView = Instantiate(friendOnlinePrefab);

                if (friendView != null)
                {                 
                    // Named arguments bind the chat, invite and remove callbacks to the three
                    // FriendViewer buttons, and each closure captures its own friendData.
                    friendView.Show(new FriendViewer.FriendViewerData(friendData,
                        OnChatButtonClicked:() => 
                        {
                            ChatWorker.Instance.SendPrivateMessage(friendData.Name);
                        },
                        OnInviteButtonClicked:() => 
                        {
                            InvitationsHelper.SendInviteToPlay(friendData.PlayFabId);
                        },                       
                        OnRemoveButtonClicked:() => 
                        {
                            InvitationsHelper.RemoveFriend(friendData.PlayFabId);
                        }));

                    friendView.transform.SetParent(friendOnlineTargetSibling.parent);
                    friendView.transform.localScale = friendOnlinePrefab.transform.localScale;
                    friendView.transform.localPosition = friendOnlinePrefab.transform.localPosition;
                    // Each new row goes directly after the anchor and pushes earlier rows down, so
                    // rows appear in reverse of enumeration order.
                    friendView.transform.SetSiblingIndex(friendOnlineTargetSibling.GetSiblingIndex() + 1);

                    friendsOnlineViewers.Add(friendView);
                }
            });
        }

        private void CreateInvitesList()
        {
            foreach (var invitation in DataHelper.GlobalData.FriendsInvitaionData.FriendsInvitaions)
            {
                var friendView = Instantiate(friendInvitationPrefab);

                if (friendView != null)
                {                                      
                    friendView.transform.SetParent(friendOnlineTargetSibling.parent);
                    friendView.transform.localScale = friendInvitationPrefab.transform.localScale;
                    friendView.transform.localPosition = friendInvitationPrefab.transform.localPosition;
                    // Rows are placed after the invitations anchor with the same reverse ordering.
                    friendView.transform.SetSiblingIndex(friendInvitationTargetSibling.GetSiblingIndex() + 1);

                    friendsInvitationsViewers.Add(friendView);

                    // The sender's name and ID are packed into a NameFlayFabIdPair so the shared
                    // FriendViewer can show an invitation.
                    var friendData = new NameFlayFabIdPair { Name = invitation.SenderName, PlayFabId = invitation.FriendId };

                    // On invitation rows, the chat button approves, the invite button discards and
                    // the remove button removes the friend by ID.
                    friendView.Show(new FriendViewer.FriendViewerData(friendData,
                        OnChatButtonClicked: () =>
                        {
                            InvitationsHelper.ApproveFrienddInvitation(invitation.FriendId);
                        },
                        OnInviteButtonClicked: () =>
                        {
                            InvitationsHelper.DiscardFrienddInvitation(invitation.FriendId);
                        },
                        OnRemoveButtonClicked: () =>
                        {
                            InvitationsHelper.RemoveFriend(invitation.FriendId);
                        }));
                }
            }           
        }
    }
}
