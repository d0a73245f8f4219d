/*
 * Reads the PlayFab title data and applies the keys it knows: AI difficulty settings, a minimum
 * app version, a beta switch and an optional message. TitleDataGot is broadcast only if neither
 * the version check nor the beta check blocks the game; otherwise a status message is left
 * showing.
 */
using FurFight.Framework.Data;
using FurFight.Framework.EventSystem;
using FurFight.Framework.Server.Helpers;
using FurFight.Framework.Services;
using FurFight.Framework.Constans;

using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using FurFight;
using FurFight.Data;

namespace FurFight.Framework.Server.Commands
{
	internal class GetTitleDataCommand : BaseServerCommand<string, string>  {

		public GetTitleDataCommand() {}

		public override void Execute () {
			GetTitleDataRequest request = new GetTitleDataRequest();
			PlayFabClientAPI.GetTitleData(request, OnGetTitleDataReply, OnGetTitleDataError);
		}

		private void OnGetTitleDataReply (GetTitleDataResult result) {
            bool correctData = true;
            int GameVersion = GameConstants.BUNDLE_VERSION;

			// Every entry is visited in the order the dictionary yields. A blocking key does not
			// stop the loop, so later keys are still applied.
			foreach (var keyPair in result.Data) {
				if (keyPair.Key == GameConstants.AIDIFFICULTY_KEY) {
					GameData.aiDifficultyData = JsonSerializer.Deserialize(typeof(AIDifficultyDataResponse), keyPair.Value.ToString()) as AIDifficultyDataResponse;
				}

                if (keyPair.Key == "VersionAndroid") {
                    int version = int.Parse(keyPair.Value);
                    // Only a server number above the bundle version blocks. For example, server 12
                    // with bundle 11 blocks and opens the store page, while 11 or 10 passes.
                    if (version > GameVersion) {
                        correctData = false;
                        EventHolder.Dispatcher.Broadcast<string>(GlobalEvents.ConnectionStatusChanged, "Please update Fur Fight");
						Application.OpenURL("market://details?id=com.pelderex.furfight");
                    }
                }

                if (keyPair.Key == "BetaAndroid") {
                    if (keyPair.Value == "0") {
                        correctData = false;
                        EventHolder.Dispatcher.Broadcast<string>(GlobalEvents.ConnectionStatusChanged, "Fur Fight beta is currently closed");

                    }
                }

                if (keyPair.Key == "CustomMsgAndroid")
				{
                    // A value of -1 means no message, and Info keeps its earlier value.
                    if (keyPair.Value != "-1")
					{
                        DataHelper.GlobalData.Info = keyPair.Value;
                    }
                }
            }

            if (correctData) {
				EventHolder.Dispatcher.Broadcast(GlobalEvents.TitleDataGot);
				Debug.Log("GetTitleData command successful");
			}
			else
			{
				Debug.LogError("GetTitleData command error: invalid data");
			}

		}

		/// <summary>
		/// Only the HTTP code is logged and nothing is broadcast, so TitleDataGot never fires on
		/// this path.
		/// </summary>
		private void OnGetTitleDataError (PlayFabError error) {
			Debug.LogError ("GetTitleData command error: " + error.HttpCode);
		}
	}
}
