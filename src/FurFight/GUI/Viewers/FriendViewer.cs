/*
 * Renders one friend row with a name and up to three action buttons, whose behaviour comes from
 * callbacks in a FriendViewerData. Show stores the data, fills in the name and wires each button
 * whose callback is non-null. Each wired button fires once and then clears its own listeners.
 * OnRemoveToggle switches the row between normal mode (chat and invite visible) and remove mode
 * (only remove visible). OnDestroy clears all button listeners.
 */
namespace FurFight.GUI.Viewers
{
    using System;
    using Framework.Data;
    using UnityEngine;
    using UnityEngine.UI;

    public sealed class FriendViewer : MonoBehaviour
    {
        [SerializeField] private Text friendName;
        [SerializeField] private Button chatButton;
        [SerializeField] private Button inviteButton;
        [SerializeField] private Button removeButton;
        /// <summary>
        /// Reads the stored data, so it only works after Show has received a non-null target.
        /// </summary>
        public string FriendId { get { return target.friendData.PlayFabId; } }

        private FriendViewerData target;
        private bool isRemoveActive;

        void OnDestroy()
        {
            if(chatButton != null)
            {
                chatButton.onClick.RemoveAllListeners();
            }

            if(inviteButton != null)
            {
                inviteButton.onClick.RemoveAllListeners();
            }

            if(removeButton != null)
            {
                removeButton.onClick.RemoveAllListeners();
            }
        }

        public void Show(FriendViewerData target)
        {
            this.target = target;

            if (target != null)
            {
                if (friendName != null)
                {
                    friendName.text = target.friendData.Name;
                }

                if (chatButton != null && target.OnChatButtonClicked != null)
                {
                    chatButton.onClick.AddListener(() =>
                    {
                        target.OnChatButtonClicked.Invoke();
                        // Clearing after the first invoke makes each click handler one-shot until
                        // Show wires it again.
                        chatButton.onClick.RemoveAllListeners();                       
                    });
                }

                if (inviteButton != null && target.OnInviteButtonClicked != null)
                {
                    inviteButton.onClick.AddListener(() =>
                    {
                        target.OnInviteButtonClicked.Invoke();
                        inviteButton.onClick.RemoveAllListeners();                      
                    });
                }

                if (removeButton != null && target.OnRemoveButtonClicked != null)
                {
                    removeButton.onClick.AddListener(() =>
                    {
                        target.OnRemoveButtonClicked.Invoke();
                        removeButton.onClick.RemoveAllListeners();
                      
                    });
                    // Rows start in normal mode with the remove button hidden; OnRemoveToggle
                    // reveals it.
                    removeButton.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Unlike Show, this does not null-check the buttons, so all three must be assigned.
        /// </summary>
        public void OnRemoveToggle(bool isOn)
        {
            if (isOn)
            {
                removeButton.gameObject.SetActive(true);
                inviteButton.gameObject.SetActive(false);
                chatButton.gameObject.SetActive(false);
            }
            else
            {
                removeButton.gameObject.SetActive(false);
                inviteButton.gameObject.SetActive(true);
                chatButton.gameObject.SetActive(true);
            }
        }

        public sealed class FriendViewerData
        {
            public readonly NameFlayFabIdPair friendData;
            public readonly Action OnChatButtonClicked;
            public readonly Action OnInviteButtonClicked;
            public readonly Action OnRemoveButtonClicked;

            /// <summary>
            /// Leaves all three callbacks null, so Show wires no buttons and the row only shows a
            /// name.
            /// </summary>
            public FriendViewerData(NameFlayFabIdPair friendData)
            {
                this.friendData = friendData;
            }

            public FriendViewerData(NameFlayFabIdPair friendData, Action OnChatButtonClicked, Action OnInviteButtonClicked, Action OnRemoveButtonClicked)
            {
                this.friendData = friendData;
                this.OnChatButtonClicked = OnChatButtonClicked;
                this.OnInviteButtonClicked = OnInviteButtonClicked;
                this.OnRemoveButtonClicked = OnRemoveButtonClicked;
            }
        }
    }
}
