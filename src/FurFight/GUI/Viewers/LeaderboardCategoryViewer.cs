/*
 * Fills a scrolling list with leaderboard rows, reusing row viewers from earlier calls and
 * creating more only when the new data is longer. Show first hides every row it already has and
 * refills those whose index has an entry. Entries beyond them get new rows, each made by a
 * CreateItem coroutine that instantiates the prefab and adds it to createdContent.
 * OnNewItemCreated fills a row and, when the entry is the signed-in player's, also writes their
 * place and rating to the header texts, which Hide clears.
 */
using System.Collections.Generic;
using System.Linq;

using DG.Tweening;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

namespace FurFight.GUI.Viewers
{
	public class LeaderboardCategoryViewer : BaseTargetViewer<IEnumerable<PlayerLeaderboardEntry>>
	{
		/// <summary>
		/// Above this many entries the content size fitter is switched on so the list grows and can
		/// scroll.
		/// </summary>
		private const int VISIBLE_VIEWERS_COUNT = 10;

		[SerializeField]
		private LeaderboardItemViewer leaderboardItemPrefab  = null;
		[SerializeField]
		private ScrollRect scrollRect					     = null;
		[SerializeField]
		private ContentSizeFitter sizeFitter				 = null;
		[SerializeField]
		private Text currentUserPlaceAndNameText			 = null;
		[SerializeField]
		private Text currentUserRatingText					 = null;

		private List<LeaderboardItemViewer> createdContent   = new List<LeaderboardItemViewer>();
		
		public override void Show(IEnumerable<PlayerLeaderboardEntry> content)
		{
			base.Show(content);

			// Ends up as the index of the first entry that still needs a new row.
			int viewerIndex = 0;

			scrollRect.onValueChanged.RemoveAllListeners();
			scrollRect.onValueChanged.AddListener(OnScrollValueChanged);
			sizeFitter.enabled = content.Count() > VISIBLE_VIEWERS_COUNT;

			// Example: 3 rows exist and 5 entries arrive, so rows 0 to 2 are refilled, viewerIndex
			// becomes 2 and then 3, and two rows are created. With 5 rows and 3 entries, all are
			// hidden, the first 3 are refilled, and nothing is created.
			if (createdContent.Any() == true)
			{
				// Every reused row is hidden first; only rows with a matching entry are shown
				// again through OnNewItemCreated.
				createdContent.ForEach(v => 
				{
					v.Hide();

					viewerIndex = createdContent.IndexOf(v);

					if (viewerIndex < content.Count())
					{
						OnNewItemCreated(v, content.ElementAtOrDefault(viewerIndex));
					}
				});

				// After the loop viewerIndex is the last row's index; stepping past it gives the
				// count of reused rows.
				viewerIndex++;
			}

			if (viewerIndex < content.Count())
			{
				foreach(var item in content.Skip(viewerIndex))
				{
					StartCoroutine(CreateItem(item));
				}
			}
		}

		public override void Hide()
		{
			currentUserPlaceAndNameText.text = string.Empty;
			currentUserRatingText.text		 = string.Empty;

			base.Hide();
		}

		private void OnNewItemCreated(LeaderboardItemViewer createdViewer, PlayerLeaderboardEntry itemData)
		{
			var viewerData			 = new LeaderboardItemViewer.LeaderboardItemViewerData(
											itemData.PlayFabId		 ,
											itemData.Position		 ,
											itemData.DisplayName	 ,
											itemData.StatValue		 );

			if(itemData.PlayFabId	 == Framework.Server.Helpers.DataHelper.GlobalData.PlayFabId)
			{
				// Position is zero-based, so Position 0 is shown as "1. Name".
				currentUserPlaceAndNameText.text = string.Empty + (viewerData.itemPlace + 1) + ". " + viewerData.itemName;
				currentUserRatingText.text		 = string.Empty + viewerData.itemRating;
			}

			createdViewer.Show(viewerData);
		}

		private void OnScrollValueChanged(Vector2 value)
		{ }
		
		private System.Collections.IEnumerator CreateItem(PlayerLeaderboardEntry itemData)
		{
			// Rows are placed under the scroll rect's content and given the prefab's own local
			// position, rotation and scale after parenting.
			var newItem   = Instantiate(leaderboardItemPrefab);

			newItem.transform.SetParent(scrollRect.content);

			newItem.transform.localPosition = leaderboardItemPrefab.transform.localPosition;
			newItem.transform.localRotation = leaderboardItemPrefab.transform.localRotation;
			newItem.transform.localScale    = leaderboardItemPrefab.transform.localScale;

			// Showing with null clears the row's texts before OnNewItemCreated fills it with real
			// data.
			newItem.Show(null);
			
			OnNewItemCreated(newItem, itemData);

			// The row is added to createdContent only here, so the next Show can reuse it.
			createdContent.Add(newItem);

			yield return null;
		}
	}
}
