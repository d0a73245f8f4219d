/*
 * A single leaderboard row showing place, name and rating. Its text and background colours are
 * picked from whether the place is odd or even, and the signed-in player's row gets its own text
 * colour. LeaderboardItemViewerData carries one row's values and cannot change after construction.
 */
using FurFight.Framework.Server.Helpers;

using UnityEngine;
using UnityEngine.UI;

namespace FurFight.GUI.Viewers
{
	public sealed class LeaderboardItemViewer : BaseTargetViewer<LeaderboardItemViewer.LeaderboardItemViewerData>
	{
		[SerializeField]
		private Text								 positionAndNameText  = null;
		[SerializeField]
		private Text								 cupsAmountText		  = null;
		[SerializeField]
		private Image								 backgroundImage	  = null;
		[SerializeField]
		private Color								 currentUserBackgroundColor	= Color.white;
		[SerializeField]
		private Color								 currentUserTextColor		= Color.white;
		[SerializeField]
		private Color								 evenPlaceBackgroundColor	= Color.white;
		[SerializeField]
		private Color								 evenPlaceTextColor			= Color.white;
		[SerializeField]
		private Color								 oddPlaceBackgroundColor	= Color.white;
		[SerializeField]
		private Color								 oddPlaceTextColor			= Color.white;

		public override void Show(LeaderboardItemViewerData target)
		{
			base.Show(target);

			// A null target clears both texts but leaves the colours as they were.
			if (target != null)
			{
				// The signed-in player is recognised by matching the row's PlayFab id against the
				// global player data.
				bool isCurrentPlayer = Target.itemId == DataHelper.GlobalData.PlayFabId;
				// Uses the displayed place: itemPlace 0 is place 1 and odd, and itemPlace 1 is
				// place 2 and even.
				bool needToChangeBackgroundColor   = ((Target.itemPlace + 1) % 2 == 0);
				
				positionAndNameText.text		   = string.Empty + (Target.itemPlace + 1) + ". " + Target.itemName;
				positionAndNameText.color		   = GetTextColor(needToChangeBackgroundColor, isCurrentPlayer);
				cupsAmountText.text				   = string.Empty + Target.itemRating;
				cupsAmountText.color			   = GetTextColor(needToChangeBackgroundColor, isCurrentPlayer);
				backgroundImage.color			   = GetBackgroundColor(needToChangeBackgroundColor, isCurrentPlayer);
			}
			else
			{
				positionAndNameText.text = string.Empty;
				cupsAmountText.text		 = string.Empty;
			}
		}

		private Color GetBackgroundColor(bool isEvenNumber, bool currentUser)
		{
			// Background depends only on parity; the currentUser argument does not affect it.
			return isEvenNumber ? evenPlaceBackgroundColor : oddPlaceBackgroundColor;
		}

		private Color GetTextColor(bool isEvenNumber, bool currentUser)
		{
			// The signed-in player's text colour takes priority over the parity colours.
			if (currentUser == true)
				return currentUserTextColor;
			return isEvenNumber ? evenPlaceTextColor : oddPlaceTextColor;
		}

		public sealed class LeaderboardItemViewerData
		{
			public readonly string itemId     = string.Empty;
			public readonly int    itemPlace  = 0;
			public readonly string itemName   = string.Empty;
			public readonly int    itemRating = 0;

			public LeaderboardItemViewerData(string itemId, int itemPlace, string itemName, int itemRating)
			{
				this.itemId		= itemId;
				this.itemPlace  = itemPlace;
				this.itemName   = itemName;
				this.itemRating = itemRating;
			}
		}
	}
}
