/*
 * Popup listing the player's quests and achievements in one vertical grid, with a countdown to the
 * next quest refresh. Show starts a timer for the time left until one day after the quest set's
 * creation time, then asks QuestsManager and AchievementsManager to load. Each load callback
 * creates rows from templates on first load or reuses existing rows, then hides the loading
 * overlay. Every row's RewardCollected event goes to a CollectPrize overload that sends the claim;
 * for quests it also reloads the list. When the timer ends, quests load again; Hide unsubscribes
 * and hides all rows and stops the timer.
 */
using FurFight.Framework.Helpers;
using FurFight.Framework.Services;
using FurFight.Framework.Social;
using FurFight.OtherScripts.Timer;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;

namespace FurFight.GUI.Viewers {
    
	public sealed class AchievementsViewer : BaseViewer
    {
        [SerializeField]
        private Transform gridVertical;

        [SerializeField]
        private Transform questsTitle;

        [SerializeField]
        private Transform achievementTitle;

        [SerializeField]
        private Transform achievementTemplate;

        [SerializeField]
        private Transform questsTemplate;

        [SerializeField]
        private LoadingViewer loadingViewer;

		[SerializeField]
		private Text timerText;

        /// <summary>
        /// Created anew on every Show; Hide stops the current one.
        /// </summary>
        private SimpleTimer timer;

        /// <summary>
        /// Reset on each Show and set when the matching load callback completes.
        /// </summary>
        private bool achievementsIsReady;
        private bool questsIsReady;

        /// <summary>
        /// Rows persist across Show and Hide so a later load reuses them instead of instantiating
        /// again; row order follows the order the managers return items.
        /// </summary>
        private List<AchievementViewer> achievementViewers = new List<AchievementViewer>();
        private List<QuestViewer> questsViewers = new List<QuestViewer>();

        private QuestsManager questManager;


        public override void Show()
        {
            base.Show();
            achievementsIsReady = false;
            questsIsReady = false;
            loadingViewer.Show();

            timer = new SimpleTimer();
            timer.Elapsed += OnTimeElapsed;
            timer.Finished += OnTimerFinish;
            // Remaining seconds = (CreateTime + 1 day) - server time now; a quest set created 20
            // hours ago gives 4 hours, or 14400 seconds.
            timer.Start((float)(Container.Get<QuestsManager>().CreateTime.AddDays(1) - 
                                Container.Get<DateTimeService>().ServerDateTime()).TotalSeconds);


            questManager = Container.Get<QuestsManager>();
            // The two loads may finish in either order, and each callback hides the loading
            // overlay, so whichever returns first closes it.
            questManager.LoadQuests(OnQuestsReceived);
            Container.Get<AchievementsManager>().LoadAchievements(OnAchievementsReceived);

            SoundHelper.PlayOneShot("event:/menu/popupopen");
        }

        public override void Hide()
        {
            // Unsubscribing here pairs with the subscription each load callback makes on reuse;
            // without it, every reopen would add another CollectPrize handler to the same row.
            achievementViewers.ForEach(v =>
            {
                if (v != null)
                {
                    v.RewardCollected -= CollectPrize;
                    v.Hide();
                }
            });

            questsViewers.ForEach(v =>
            {
                if (v != null)
                {
                    v.RewardCollected -= CollectPrize;
                    v.Hide();
                }
            });

            // timer is null only before the first Show.
            if (timer != null)
            {
                timer.Stop();
            }

            base.Hide();

            SoundHelper.PlayOneShot("event:/menu/popupclose");
        }

        private void OnAchievementsReceived(IEnumerable<IGameAchievement> receivedAchievements)
        {
            int receivedAchievementsCount = receivedAchievements.Count();

            // Existing rows are refilled by index, which requires at least as many rows as
            // received achievements.
            if (achievementViewers.Any())
            {
                for (int i = 0; i < receivedAchievementsCount; i++)
                {
                    achievementViewers[i].Show(receivedAchievements.ElementAtOrDefault(i));
                    achievementViewers[i].RewardCollected += CollectPrize;
                }
            }
            else
            {
                for (int i = 0; i < receivedAchievementsCount; i++)
                {
                    AddAchievement(receivedAchievements.ElementAtOrDefault(i));
                }
            }

            achievementsIsReady = true;
            loadingViewer.Hide();
        }

        private void OnQuestsReceived(IEnumerable<IGameQuest> receivedQuests)
        {
            int receivedQuestsCount = receivedQuests.Count();


            // Rows are reused by index; rows are added for a longer list and the rows past a
            // shorter one are hidden.
            if (questsViewers.Any())
            {
                for (int i = 0; i < receivedQuestsCount; i++)
                {
                    // When the list outgrows the rows, i equals the row count at the first missing
                    // index, and AddQuest appends a row and raises the count. With 3 rows and 5
                    // quests, indices 0 to 2 are refilled and rows 3 and 4 are appended.
                    if (i == questsViewers.Count)
                    {
                        AddQuest(receivedQuests.ElementAtOrDefault(i));
                        continue;
                    }
                    questsViewers[i].Show(receivedQuests.ElementAtOrDefault(i));
                    // Remove then add keeps exactly one CollectPrize subscription per row across
                    // repeated loads.
                    questsViewers[i].RewardCollected -= CollectPrize;
                    questsViewers[i].RewardCollected += CollectPrize;
                }
                // Rows past the new count are hidden but kept for reuse; with 5 rows and 2 quests,
                // rows 2 to 4 are hidden.
                questsViewers.Skip(receivedQuestsCount).ToList().ForEach(v => v.Hide());
            }
            else
            {
                for (int i = 0; i < receivedQuestsCount; i++)
                {
                    AddQuest(receivedQuests.ElementAtOrDefault(i));
                }
            }

            questsIsReady = true;
            loadingViewer.Hide();
        }

        private void OnTimerFinish()
        {
            // The timer is not restarted here; a new countdown starts only on the next Show.
            loadingViewer.Show();
            Container.Get<QuestsManager>().LoadQuests(OnQuestsReceived);
        }

        private T CreateViewer<T>(Transform prefab)
        {
            // Each row is instantiated at the origin, then parented to the grid and reset to unit
            // scale and zero local position.
            Transform instance = Instantiate(prefab, Vector3.zero, Quaternion.identity);
            instance.SetParent(gridVertical);
            instance.localScale = Vector3.one;
            instance.localPosition = Vector3.zero;

            // T must be on the template's root object.
            return instance.GetComponent<T>();
        }

        private void AddAchievement(IGameAchievement achievement)
        {
            AchievementViewer view = CreateViewer<AchievementViewer>(achievementTemplate);
            view.Show(achievement);
            view.RewardCollected += CollectPrize;
            achievementViewers.Add(view);
        }

        private void AddQuest(IGameQuest quest)
        {
            QuestViewer view = CreateViewer<QuestViewer>(questsTemplate);
            // Inserting at the achievement title's index pushes the title down, so each new quest
            // lands just above it and quests keep the order they were added.
            view.transform.SetSiblingIndex(achievementTitle.GetSiblingIndex());
            view.Show(quest);
            view.RewardCollected += CollectPrize;
            questsViewers.Add(view);
        }

        private void CollectPrize(IGameAchievement achievement)
        {
            // The overlay stays up until SocialManager reports success or error.
            loadingViewer.Show();
            Debug.LogError(achievement.Id);
            Container.Get<SocialManager>()
                .CollectAchievementReward(achievement.Id, achievement.Reward, OnRewardCollected, OnRewardCollectError);
        }

        private void CollectPrize(IGameQuest quest)
        {
            Debug.Log("collect prize");
            // The reload is requested right after the claim, without waiting for the claim's
            // callback.
            Container.Get<QuestsManager>().CollectReward(quest, OnRewardCollected, OnRewardCollectError);
            Container.Get<QuestsManager>().LoadQuests(OnQuestsReceived);
        }

        private void OnRewardCollected()
        {
            loadingViewer.Hide();
        }

        private void OnRewardCollectError(string message)
        {
            Debug.LogError(message);
            loadingViewer.Hide();
        }

		private void OnTimeElapsed(float time)
		{
			// time is seconds remaining; 3725.4 shows 01:02:05. Only hours, minutes and seconds
			// are formatted, so any whole days are not shown.
			var timeSpan = TimeSpan.FromSeconds(time);
			timerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
		}
    }
}
