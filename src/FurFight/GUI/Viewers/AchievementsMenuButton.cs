/*
 * Menu button that shows how many quests are completed and shakes its icon when new quests are
 * available. When pressed it tells QuestsManager the player has looked at them and stops the
 * shake. While shown, it listens to the global QuestRewardCollected event to refresh the counter,
 * and Hide removes that listener, so Show and Hide are meant to be paired.
 */
using UnityEngine.UI;
using UnityEngine;
using FurFight.Framework.Services;
using FurFight.Framework.EventSystem;
using FurFight.Framework.Social;

namespace FurFight.GUI.Viewers
{
    public sealed class AchievementsMenuButton : BaseTargetViewer<AchievementsMenuButton.AchievementsMenuButtonData>
    {
        [SerializeField]
        private Text _pendingNumberText;

        [SerializeField]
        private Animator _iconAnimator;

        [SerializeField]
        private Button _button;

        public override void Show(AchievementsMenuButtonData target)
        {
            base.Show(target);
            _button.onClick.AddListener(OnButtonClicked);
            EventHolder.Dispatcher.AddListener(GlobalEvents.QuestRewardCollected, UpdateCompletedQuestCounter);
            if (target.newQuestsAvailable)
            {
                // The shake trigger fires only when the data reports new quests; OnButtonClicked
                // fires the matching stop trigger.
                _iconAnimator.SetTrigger("shakeIconTrigger");
            }
            UpdateCompletedQuestCounter();
        }

        public override void Hide()
        {
            base.Hide();
            EventHolder.Dispatcher.RemoveListener(GlobalEvents.QuestRewardCollected, UpdateCompletedQuestCounter);
        }

        private void OnButtonClicked()
        {
            Container.Get<QuestsManager>().OnPlayerCheckedNewQuests();
            _iconAnimator.SetTrigger("stopShakeIconTrigger");
        }

        private void UpdateCompletedQuestCounter()
        {
            // The objectsToHide group doubles as the badge. With 3 completed quests it is shown
            // with the text 3; at 0 or below it is hidden and the text cleared.
            int completed = Container.Get<QuestsManager>().CompletedQuests;
            if (completed > 0)
            {
                objectsToHide.SetActive(true);
                _pendingNumberText.text = string.Empty + completed;
            }
            else
            {
                objectsToHide.SetActive(false);
                _pendingNumberText.text = string.Empty;
            }
        }

        public sealed class AchievementsMenuButtonData
        {
            public readonly bool newQuestsAvailable;
            public readonly int completedQuests;

            public AchievementsMenuButtonData(bool newQuestsAvailable, int completedQuests)
            {
                this.newQuestsAvailable = newQuestsAvailable;
                this.completedQuests = completedQuests;
            }
        }
    }
}
