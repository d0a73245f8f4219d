/*
 * A tab toggle for one leaderboard type. A selected tab is made non-interactable and shows its
 * highlight image, so it cannot be clicked off. Deselect switches the tab off and makes it
 * clickable again.
 */
using DG.Tweening;
using FurFight.Framework.Leaderboard;
using UnityEngine;
using UnityEngine.UI;

namespace FurFight.GUI.Viewers
{
	public sealed class LeaderboardToggleViewer : CustomToggle<LeaderboardTypes>
	{
		[SerializeField]
		private Image selectedImage = null;

		public LeaderboardTypes LeaderboardType
		{
			get
			{
				return toggleData;	
			}
		}

		public void Deselect()
		{
			toggle.isOn = false;
			toggle.interactable = true;
		}

		protected override void OnValueChanged(bool isOn)
		{
			base.OnValueChanged(isOn);

			// Runs after the base handler, so the tab's interactable state and highlight follow
			// its own on state.
			toggle.interactable = !isOn;
			selectedImage.enabled = isOn;
		}
	}
}
