/*
 * Removes one friend from the player's PlayFab friend list. The friend's id must be set in
 * FriendPlayFabId before Execute. On success it asks the PlayFabManager from the service container
 * to reload the friend list; on error it only logs.
 */
using FurFight.Framework.Managers;
using FurFight.Framework.Services;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace FurFight.Framework.Server.Commands
{
    public class RemoveFriendCommand : BaseServerCommand<string, string>
    {
        public string FriendPlayFabId
        {
            get;
            set;
        }

        public RemoveFriendCommand() : base() { }

        public override void Execute()
        {
            Debug.Log("remove friend: " + FriendPlayFabId);
            RemoveFriendRequest request = new RemoveFriendRequest()
            {
                FriendPlayFabId = FriendPlayFabId
            };

            PlayFabClientAPI.RemoveFriend(request, OnRemoveFriendReply, OnRemoveFriendError);
        }

        private void OnRemoveFriendReply(RemoveFriendResult result)
        {
            Debug.Log("remove friend reply");
            // Container.Get returns null and logs an error when no PlayFabManager is registered,
            // and this call would then throw.
            Container.Get<PlayFabManager>().FriendsList();
        }

        private void OnRemoveFriendError(PlayFabError error)
        {
            Debug.Log("remove friend error: " + error.ErrorMessage);
        }
    }
}
