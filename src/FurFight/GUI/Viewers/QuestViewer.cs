/*
 * Shows one quest's description, icon and progress, with a button to collect its reward.
 * Collecting raises RewardCollected with the quest and then logs a DailyCompleted analytics event
 * carrying the quest id.
 */
using System;

using FurFight.Framework.Analytic;
using FurFight.Framework.Social;

using UnityEngine;
using UnityEngine.UI;

namespace FurFight.GUI.Viewers
{
	public sealed class QuestViewer : BaseTargetViewer<IGameQuest>
	{
		[SerializeField]
		private Text					description				 = null;
		[SerializeField]
		private Image					achievementIcon			 = null;
		[SerializeField]
		private AchievementCollectButton collectButton			 = null;
		[SerializeField]
		private Slider					progressBar				 = null;
		[SerializeField]
		private Text					progressText			 = null;

		public event Action<IGameQuest> RewardCollected			 = delegate(IGameQuest a) {};

		public override void Show(IGameQuest target)
		{
			base.Show(target);

			// Progress is treated as a percentage: 45 is shown as "45 %" and sets the bar to 0.45.
			progressText.text					= string.Format("{0} %", target.Progress);
			achievementIcon.sprite				= target.Icon;
            progressBar.value					= target.Progress / 100f;
			description.text						= target.DisplayName;
			// The button receives the quest's reward state and reward and calls back into
			// OnCollectButtonClicked.
			collectButton.Show(new AchievementCollectButton.AchievementCollectButtonData(target.RewardCollected, !target.Completed, target.Reward, OnCollectButtonClicked));
		}

		private void OnCollectButtonClicked()
		{
			// Listeners are notified before the analytics event is sent.
			RewardCollected(Target);

			AnalyticsSender.LogEvent(
										"DailyCompleted",
										Target.Id,
										string.Empty);
		}
	}
}
