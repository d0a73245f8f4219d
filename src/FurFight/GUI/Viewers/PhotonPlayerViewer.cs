/*
 * One player entry in a list, showing the player's name with a button to report them as a cheater.
 * The report sends the player's PlayFab id through CheaterReported and then disables the button.
 */
using System;

using FurFight.Framework.Data;

using UnityEngine;
using UnityEngine.UI;

namespace FurFight.GUI.Viewers
{
	public sealed class PhotonPlayerViewer : BaseTargetViewer<NameFlayFabIdPair>
    {
        [SerializeField]
        private Text userName = null;
		
		/// <summary>
		/// Starts with an empty handler, so raising it needs no null check.
		/// </summary>
		public event Action<string> CheaterReported = delegate(string a) {};

        public override void Show(NameFlayFabIdPair target)
        {
            base.Show  (target);

            // A missing or empty name leaves the text from the previous Show in place.
            if (Target != null && string.IsNullOrEmpty(Target.Name) == false)
            {
                userName.text = Target.Name;
            }
        }
		
		public void OnCheaterReportButtonClicked()
        {
			if (Target != null)
			{
				CheaterReported(Target.PlayFabId);
			}
			
            // Disabling the first Button found among the children allows only one report per row.
            var button = GetComponentInChildren<Button>();

            if (button != null)
            {
                button.interactable = false;
            }
        }
    }
}
