/*
 * Sets the player's PlayFab title display name to the name saved locally under the player-name
 * key. It reports the outcome through the global event dispatcher: DisplayNameUpdated on success,
 * or UpdateNameStatusChanged with a message on failure. The name must be saved before Execute is
 * called.
 */
using FurFight.Framework.Constans;
using FurFight.Framework.EventSystem;
using FurFight.Framework.Helpers;
using FurFight.Framework.Managers;
using FurFight.Framework.Services;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace FurFight.Framework.Server.Commands
{
    internal class UpdateDisplayNameCommand : BaseServerCommand<string, string>
    {
        public string FriendPlayFabId
        {
            get;
            set;
        }

        public UpdateDisplayNameCommand() : base() { }

        public override void Execute()
        {
            UpdateUserTitleDisplayNameRequest request = new UpdateUserTitleDisplayNameRequest()
            {
                DisplayName = SaverAndLoader.Load(GameConstants.PLAYER_NAME_KEY, string.Empty)
            };

            PlayFabClientAPI.UpdateUserTitleDisplayName(request, OnUpdateDisplayNameReply, OnUpdateDisplayNameError);
        }


        private void OnUpdateDisplayNameReply(UpdateUserTitleDisplayNameResult result)
        {
            EventHolder.Dispatcher.Broadcast(GlobalEvents.DisplayNameUpdated);
        }

        private void OnUpdateDisplayNameError(PlayFabError error)
        {
            // The saved name is deleted on any failure, so a later Execute with no new name saved
            // sends an empty name.
            SaverAndLoader.RemoveData(GameConstants.PLAYER_NAME_KEY);
            switch (error.Error)
            {
                case PlayFabErrorCode.InvalidParams:
                    EventHolder.Dispatcher.Broadcast(GlobalEvents.UpdateNameStatusChanged, "Invalid parameters");
                    break;

                // Every error other than invalid parameters, including network failures, is
                // reported to listeners as a taken name.
                default:
                    EventHolder.Dispatcher.Broadcast(GlobalEvents.UpdateNameStatusChanged, "Sorry, the name is taken");
                    break;
            }
        }
    }
}
