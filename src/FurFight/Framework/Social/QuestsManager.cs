/*
 * Keeps the player's daily quests and saves them locally with SaverAndLoader under two keys: the
 * progress data and a new-quests flag stored as 0 or 1. The constructor loads both keys. If no
 * progress data is saved, or the saved set is at least a day old by server time, it generates a
 * fresh random set and raises the flag. LoadQuests joins each saved progress entry with its
 * QuestRecord to build GameQuest objects. ReportProgress and ResetProgress change the send counts.
 * CollectReward marks a reward as collected, saves, and asks a PlayFab cloud script to pay the
 * currency, undoing the mark if the call fails. Dispose saves whatever is in memory.
 */
namespace FurFight.Framework.Social
{
    using ValviLix.UnityDatabase;
    using FurFight.Framework.Constans;
    using FurFight.Framework.Data;
    using FurFight.Framework.Data.Records;
    using FurFight.Framework.Economics;
    using FurFight.Framework.EventSystem;
    using FurFight.Framework.Helpers;
    using FurFight.Framework.Managers;
    using FurFight.Framework.Server.Helpers;
    using FurFight.Framework.Services;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// NOTE: Quests
    /// Controller of quests, load from record, save to local
    /// </summary>
    public sealed class QuestsManager : IDisposable, IService
    {
        // NOTE: consts
        private const string PROGRESS_DATA = "questsProgressData";
        private const string REWARD_FUNCTION_NAME = "addCurrency";

        private const string CHECKED_NEW_QUESTS = "newQuestsAvailable";

        // NOTE: var
        private QuestsData questsData;

        public QuestsManager()
        {
            if (SaverAndLoader.HasData(CHECKED_NEW_QUESTS))
                this.NewQuestsAvailable = SaverAndLoader.Load(CHECKED_NEW_QUESTS, 0) == 1 ? true : false;

            if (SaverAndLoader.HasData(PROGRESS_DATA))
            {
                this.questsData = SaverAndLoader.Load<QuestsData>(PROGRESS_DATA);

                // For a fresh saved set, the method returns here, so the loaded flag is kept and
                // NewQuestsAvailable is not forced to true.
                if (this.CheckRelevance())
                    return;
            }

            this.CreateQuests();

            // This is set after CreateQuests has already saved, so the stored flag holds its
            // earlier value until the next SaveProgress or Dispose.
            this.NewQuestsAvailable = true;
        }

        /// <summary>
        /// Registers the service under its concrete type.
        /// </summary>
        Type IService.ServiceType { get { return typeof(QuestsManager); } }

        void IDisposable.Dispose()
        {
            this.SaveProgress();
        }

        public bool NewQuestsAvailable
        {
            get;
            private set;
        }

        /// <summary>
        /// Counts quests that are finished but not yet collected. The float cast avoids integer
        /// division: with a target of 3, a count of 3/3 not collected counts, 3/3 collected does
        /// not, and 2/3 gives 0.67 and does not.
        /// </summary>
        public int CompletedQuests
        {
            get
            {
                if (this.questsData != null)
                {
                    return this.questsData.QuestsProgressData
                        .Count(record => (float)record.CurrentSendAmount / record.TargetSendAmount >= 1 && !record.RewardCollected);
                }

                return 0;
            }
        }

        /// <summary>
        /// The value CreateQuests stored: DateTimeService.ServerToday() at the time the quest set
        /// was generated.
        /// </summary>
        public DateTime CreateTime
        {
            get
            {
                return this.questsData.CreatedTime;
            }
        }

        /// <summary>
        /// Replaces the quest set first if it is a day or more old, then builds one GameQuest per
        /// saved entry and passes them to onLoaded before the method returns. Each saved QuestId is
        /// expected to be in the QuestRecord table, because the matching record is used without a
        /// null check.
        /// </summary>
        public void LoadQuests(Action<IEnumerable<IGameQuest>> onLoaded)
        {
            if (!this.CheckRelevance())
            {
                this.CreateQuests();
            } 

            List<IGameQuest> createdQuests = new List<IGameQuest>();

            IEnumerable<QuestRecord> questsRecords = UDB.RuntimeInstance.GetTable<QuestRecord>().Records;

            this.questsData.QuestsProgressData.ToList().ForEach(data => 
            {
                QuestRecord questRecord = questsRecords.FirstOrDefault(record => record.QuestId == data.QuestId);

                string id = questRecord.QuestId;
                string name = questRecord.DisplayName;
                string description = string.Empty;

                // The value is truncated to a whole percentage: 2 of 3 gives 66.67, which becomes
                // 66, and 3 of 3 gives 100, which marks the quest completed.
                int progress = (int)((float)data.CurrentSendAmount / data.TargetSendAmount * 100);

                bool completed = progress >= 100;
                bool collected = data.RewardCollected;

                Sprite icon = questRecord.QuestSprite;
                ICurrency reward = EconomicsHelper.CreateCurrency(questRecord.CurrencyCode.ToString(), questRecord.CurrencyAmount);

                GameQuest quest = new GameQuest(id, name, description, progress, completed, collected, icon, reward);
                createdQuests.Add(quest);
            });

            onLoaded(createdQuests);
        }

        /// <summary>
        /// Always generates and saves a new random set first, discarding current progress, whatever
        /// its age; it then builds the quests the same way as the other overload.
        /// </summary>
        public void LoadQuests(Action<IEnumerable<IGameQuest>> onLoaded, string esdsds)
        {
            this.CreateQuests();

            List<IGameQuest> createdQuests = new List<IGameQuest>();

            IEnumerable<QuestRecord> questsRecords = UDB.RuntimeInstance.GetTable<QuestRecord>().Records;

            this.questsData.QuestsProgressData.ToList().ForEach(data =>
            {
                QuestRecord questRecord = questsRecords.FirstOrDefault(record => record.QuestId == data.QuestId);

                string id = questRecord.QuestId;
                string name = questRecord.DisplayName;
                string description = string.Empty;

                int progress = (int)((float)data.CurrentSendAmount / data.TargetSendAmount * 100);

                bool completed = progress >= 100;
                bool collected = data.RewardCollected;

                Sprite icon = questRecord.QuestSprite;
                ICurrency reward = EconomicsHelper.CreateCurrency(questRecord.CurrencyCode.ToString(), questRecord.CurrencyAmount);

                GameQuest quest = new GameQuest(id, name, description, progress, completed, collected, icon, reward);
                createdQuests.Add(quest);
            });

            onLoaded(createdQuests);
        }

        /// <summary>
        /// Adds one send and saves, but only while the count is below the target. With a target of
        /// 3, the third call reaches 3 and a fourth call changes nothing. An unknown id is ignored.
        /// </summary>
        public void ReportProgress(string questId)
        {
            QuestProgressData questData = this.questsData.QuestsProgressData.FirstOrDefault(data => data.QuestId == questId);
            if (questData != null && questData.CurrentSendAmount < questData.TargetSendAmount)
            {
                questData.CurrentSendAmount++;
                this.SaveProgress();
            }
        }

        /// <summary>
        /// Sets the count to zero and leaves RewardCollected unchanged. This is not saved here; the
        /// next SaveProgress or Dispose writes it.
        /// </summary>
        public void ResetProgress(string questId)
        {
            QuestProgressData questData = this.questsData.QuestsProgressData.FirstOrDefault(data => data.QuestId == questId);
            if (questData != null)
            {
                questData.CurrentSendAmount = 0;
            }
        }

        /// <summary>
        /// The reward is marked collected and saved before the network call. On success the method
        /// refreshes the PlayFab inventory, calls onComplete, then broadcasts QuestRewardCollected.
        /// The amount and currency come from the passed quest's Reward, not from the record.
        /// </summary>
        public void CollectReward(IGameQuest quest, Action onComplete, Action<string> onError)
        {
            QuestProgressData questData = this.questsData.QuestsProgressData.FirstOrDefault(qd => qd.QuestId == quest.Id);
            questData.RewardCollected = true;

            this.SaveProgress();

            PlayFab.ClientModels.ExecuteCloudScriptRequest request = new PlayFab.ClientModels.ExecuteCloudScriptRequest()
            {
                FunctionName = REWARD_FUNCTION_NAME,
                FunctionParameter = new
                {
                    playFabId = DataHelper.GlobalData.PlayFabId,
                    currencyCode = quest.Reward.CurrencyCode,
                    amount = quest.Reward.Current
                }
            };

            PlayFab.PlayFabClientAPI.ExecuteCloudScript(request, 
            (PlayFab.ClientModels.ExecuteCloudScriptResult response) => 
            {
                Container.Get<PlayFabManager>().UserInventory(null);
                onComplete();            
                
                EventHolder.Dispatcher.Broadcast(GlobalEvents.QuestRewardCollected);
            }, 
            error =>
            {
                // Not paid, so the reward stays to be collected.
                questData.RewardCollected = false;
                this.SaveProgress();
                onError(error.ErrorMessage);
            });
        }

        /// <summary>
        /// Draws GameConstants.DAILY_QUESTS_COUNT records from the QuestRecord table through
        /// GetRandomElements.
        /// </summary>
        private IEnumerable<QuestRecord> GetRandomQuestsRecords()
        {
            return UDB.RuntimeInstance.GetTable<QuestRecord>().Records.ToList().GetRandomElements(GameConstants.DAILY_QUESTS_COUNT);
        }

        /// <summary>
        /// Writes both keys on every call, so the saved flag always matches the in-memory
        /// NewQuestsAvailable at that moment.
        /// </summary>
        private void SaveProgress()
        {
            SaverAndLoader.Save(PROGRESS_DATA, this.questsData);
            SaverAndLoader.Save(CHECKED_NEW_QUESTS, this.NewQuestsAvailable ? 1 : 0);
        }

        /// <summary>
        /// Each chosen record becomes a progress entry whose target is the record's SendAmount and
        /// whose count starts at 0. The set is stamped with ServerToday and saved immediately.
        /// </summary>
        private void CreateQuests()
        {
            IEnumerable<QuestRecord> questRecords = this.GetRandomQuestsRecords();

            List<QuestProgressData> questsProgressData = new List<QuestProgressData>();

            questRecords.ToList().ForEach(record =>
            {
                questsProgressData.Add(new QuestProgressData(record.QuestId, record.SendAmount, 0));
            });

            this.questsData = new QuestsData(Container.Get<DateTimeService>().ServerToday(), questsProgressData);
            this.SaveProgress();
        }

        /// <summary>
        /// TimeSpan.Days counts only whole days, so 23h59m since creation gives 0 and the set is
        /// still current, while 24h gives 1 and it is stale. A creation time in the future also
        /// counts as current.
        /// </summary>
        private bool CheckRelevance()
        {
            DateTime serverDateTime = Container.Get<DateTimeService>().ServerDateTime();
            return (serverDateTime - this.questsData.CreatedTime).Days < 1;
        }

        /// <summary>
        /// Changes the flag in memory only; the next SaveProgress or Dispose stores it.
        /// </summary>
        public void OnPlayerCheckedNewQuests()
        {
            this.NewQuestsAvailable = false;
        }

        public void OnPlayerQuestCollected()
        {
        }
    }
}
