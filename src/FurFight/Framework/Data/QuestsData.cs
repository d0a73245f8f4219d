/*
 * Serializable set of quest progress entries with the time the set was created.
 */
using System;
using System.Collections.Generic;

namespace FurFight.Framework.Data
{
    [Serializable]
    public class QuestsData
    {        
        public QuestsData() { }

        public QuestsData(DateTime createdTime, IEnumerable<QuestProgressData> questsProgressData)
        {
            CreatedTime = createdTime;
            // The sequence is stored as given, not copied, so a lazy query is re-run on each
            // enumeration.
            QuestsProgressData = questsProgressData;
        }

        public DateTime CreatedTime { get; set; }

        public IEnumerable<QuestProgressData> QuestsProgressData { get; set; }
    }
}
