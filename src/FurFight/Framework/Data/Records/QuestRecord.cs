/*
 * Defines one quest: its id, a send amount, a reward given as a currency code and amount, a
 * display name and a sprite. All values load from the serialized asset and are exposed through
 * read-only getters.
 */
using System;
using ValviLix.UnityDatabase.Records;
using FurFight.Framework.Economics;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    [Serializable]
    public sealed class QuestRecord : BaseRecord
    {
        [SerializeField] private string questId = string.Empty;
        [SerializeField] private int sendAmount;
        /// <summary>
        /// This default currency applies only when the asset does not set one.
        /// </summary>
        [SerializeField] private CurrencyCode currencyCode = CurrencyCode.DI;
        [SerializeField] private int   currencyAmount;
        [SerializeField] private string displayName = string.Empty;
        [SerializeField] private Sprite questSprite;

        public string QuestId => questId;
        public int SendAmount => sendAmount;
        public CurrencyCode CurrencyCode => currencyCode;
        public int CurrencyAmount => currencyAmount;
        public string DisplayName => displayName;
        public Sprite QuestSprite => questSprite;
    }
}
