/*
 * A Unity component that connects the player to PlayFab and to the platform's social service.
 * Awake sets the PlayFab title id. Start then begins social authentication, which logs the user
 * and loads achievements on success, and at once logs into PlayFab with the device identifier. A
 * successful login stores PlayFabId and requests account info. The friend, name and account
 * helpers wrap single PlayFab client calls and log their results or error messages.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using FurFight.Framework.Constans;
using UnityEngine.SocialPlatforms;

namespace PlayFab.SDK
{
    public class PlayfabManager : MonoBehaviour
    {
        public string PlayFabId;
        void Awake()
        {
            // Awake runs before Start, so the title id is set by the time Login reads it.
            PlayFabSettings.TitleId = GameConstants.PLAYFAB_TITLE;
        }

        // Use this for initialization
        void Start()
        {
            // The callback runs later, and Login below starts without waiting for it, so the two
            // sign-ins complete in no fixed order.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log("login successful");
                    Debug.Log("" + Social.Active);
                    Debug.Log("name: " + Social.localUser.userName);
                    LoadAchiemenets();
                }
                else
                {
                    Debug.Log("login failed");
                }
            });
            Login(PlayFabSettings.TitleId);

        }

        void Login(string titleId)
        {
            // Using the device identifier as the custom id ties the account to this device.
            // CreateAccount makes the first login create one, and NewlyCreated reports which case
            // happened.
            var request = new LoginWithCustomIDRequest
            {
                TitleId = titleId,
                CreateAccount = true,
                CustomId = SystemInfo.deviceUniqueIdentifier
            };
            PlayFabClientAPI.LoginWithCustomID(request, (LoginResult result) =>
            {
                // PlayFabId stays at its default until this success callback sets it.
                PlayFabId = result.PlayFabId; Debug.Log("Got playfabid: " + PlayFabId);
                if (result.NewlyCreated)
                {
                    Debug.Log("new account");
                }
                else
                {
                    Debug.Log("existing account");
                }
               // Account info is requested only from the login success path, after the session
               // exists.
               GetAccountInfo();
            }, (PlayFabError error) =>
            {
                Debug.Log("error loging into playfab");
                Debug.Log(error.ErrorMessage);
            });

        }

        void SetPlayerName(string playerName)
        {
            var request = new UpdateUserTitleDisplayNameRequest { DisplayName = playerName };

            PlayFabClientAPI.UpdateUserTitleDisplayName(request, (UpdateUserTitleDisplayNameResult result) =>
            {
                Debug.Log(result.DisplayName);
            }, (PlayFabError error) => { Debug.Log("error setting name: " + error.ErrorMessage); });
        }

        void LinkGooglePlay()
        {

        }
        void LinkFacebook()
        {
            var request = new LinkFacebookAccountRequest
            {

            };

        }

        void LoadAchiemenets()
        {
            // The callback logs the id of each achievement returned.
            Social.LoadAchievements((IAchievement[] achievements) =>
            {
                if (achievements.Length > 0)
                {
                    foreach (var achievement in achievements)
                    {
                        Debug.Log(achievement.id);
                    }
                }
            });
        }

        void AddFriend(string friendPlayFabId)
        {
            var request = new AddFriendRequest
            {
                FriendPlayFabId = friendPlayFabId
            };

            // The reply and error handlers are passed as method groups; the reply logs whether the
            // friend link was created.
            PlayFabClientAPI.AddFriend(request, OnAddFriendReply, OnAddFriendError);
        }

        void OnAddFriendReply(AddFriendResult result)
        {
            Debug.Log("add friend: " + result.Created);
        }

        void OnAddFriendError(PlayFabError error)
        {
            Debug.Log("add friend error: " + error.ErrorMessage);
        }

        void GetFriends()
        {
            var request = new GetFriendsListRequest
            {
               
            };

            PlayFabClientAPI.GetFriendsList(request, OnFriendListReply, OnFriendListError);
        }

        void OnFriendListReply(GetFriendsListResult result)
        {
            // Each friend's title display name and PlayFab id go to the log.
            foreach (var friend in result.Friends)
            {
                Debug.Log("Friend: ");
                Debug.Log(friend.TitleDisplayName);
                Debug.Log(friend.FriendPlayFabId);
            }
            
        }

        void OnFriendListError(PlayFabError error)
        {
            Debug.Log("friend list error: " + error.ErrorMessage);
        }
        
      

        public void GetAccountInfo()
        {
            var request = new GetAccountInfoRequest();
            PlayFabClientAPI.GetAccountInfo(request, OnGetAccountInfoSuccess, OnPlayFabCallbackError);
        }

        void OnGetAccountInfoSuccess(GetAccountInfoResult result)
        {
            Debug.Log(result.AccountInfo.TitleInfo.DisplayName);
        }

        void OnPlayFabCallbackError(PlayFabError error)
        {
            // A shared error handler for the account info request; it only logs the message.
            Debug.Log(error.ErrorMessage);
        }
    }
}
