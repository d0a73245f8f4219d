/*
 * Lists a room's players in a fixed set of PhotonPlayerViewer rows and lets the player report one
 * of them. Show pairs rows with users by position. When a row raises CheaterReported, a PlayFab
 * cloud script is called with the reported id, and the loading overlay stays up until the call
 * succeeds or fails. An empty or null id skips the request, and closing the overlay is left to a
 * DelayedCall with FAKE_PROCESS_TIME.
 */
using FurFight.Framework.Data;
using PlayFab;
using Debug = UnityEngine.Debug;
using PlayFab.ClientModels;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

namespace FurFight.GUI.Viewers
{
    public sealed class CheaterReportViewer :  BaseTargetViewer<IEnumerable<NameFlayFabIdPair>>
    {
        [SerializeField]
        private List<PhotonPlayerViewer> viewers;

        [SerializeField]
		private LoadingViewer loadingViewer;

        private string CHEATER_REPORT_FUNCTION_NAME = "reportCheater";

        private float FAKE_PROCESS_TIME = 0.5f;

        
        public override void Show(IEnumerable<NameFlayFabIdPair> roomUsers)
        {
            base.Show(roomUsers);
            // Rows beyond the user count are left as they were; with 8 rows and 5 users, only rows
            // 0 to 4 are filled.
            viewers.ForEach(v => 
                {
                    int index = viewers.IndexOf(v);
                    if (index < roomUsers.Count())
                    {
                        NameFlayFabIdPair roomUser = roomUsers.ElementAtOrDefault(index);
                        // Remove before add keeps one handler per row when Show runs again.
                        v.CheaterReported -= OnCheaterReport;
                        v.CheaterReported += OnCheaterReport;
                        v.Show(roomUser);
                    }
                });
        }

        private void OnCheaterReport(string cheaterId)
        {
            loadingViewer.Show();

            if (String.IsNullOrEmpty(cheaterId))
            {
                this.DelayedCall(FAKE_PROCESS_TIME, loadingViewer.Hide);
                return;
            }

            // The anonymous parameter object reaches the cloud function as a property named
            // cheaterUserId; both the success and error callbacks hide the overlay.
            PlayFabClientAPI.ExecuteCloudScript(
                new ExecuteCloudScriptRequest()
                {
                    FunctionName = CHEATER_REPORT_FUNCTION_NAME,
                    FunctionParameter = new { cheaterUserId = cheaterId }
                },
                (response) =>
                {
                    Debug.Log("Successfully reported cheater");
                    loadingViewer.Hide();
                },
                (error) =>
                {
                    Debug.LogError(error.ErrorMessage);
                    loadingViewer.Hide();
                }
            );
        }
    }
}
