/*
 * Renders one achievement row: description, icon, a percentage label and a slider, plus the
 * collect button. It re-raises that button's click as a RewardCollected event carrying the
 * achievement. Progress 40 gives the text "40 %" and a slider value of 0.4.
 */
using FurFight.Framework.Economics;
using FurFight.Framework.Social;
using System;
using UnityEngine.UI;
using UnityEngine;

namespace FurFight.GUI.Viewers {
    
	public sealed class AchievementViewer : BaseTargetViewer<IGameAchievement>
    {
        [SerializeField]
        private Text achievementDescription;

        [SerializeField]
        private Image achievementIcon;

        [SerializeField]
        private AchievementCollectButton collectButton;

        [SerializeField]
        private Slider progressBar;

        [SerializeField]
        private Text progressText;

        /// <summary>
        /// Starts with an empty handler so raising it needs no null check when nobody has
        /// subscribed.
        /// </summary>
        public event Action<IGameAchievement> RewardCollected = a => { };

        public override void Show(IGameAchievement target)
        {
            base.Show(target);

            achievementDescription.text = Target.Description;
            progressText.text = string.Format("{0} %", Target.Progress);
            achievementIcon.sprite = Target.Icon;
            progressBar.value = (float)Target.Progress / 100;

            // The button counts as in progress while the achievement is not completed, which
            // disables it.
            collectButton.Show(new AchievementCollectButton.AchievementCollectButtonData(target.RewardCollected, 
                !Target.Completed, Target.Reward,
                OnCollectButtonClicked));
        }

        private void OnCollectButtonClicked()
        {
            RewardCollected(Target);
        }
    }
}
