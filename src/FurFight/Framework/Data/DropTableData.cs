/*
 * Serializable result carrying an error string, a granted item, granted and disenchant diamond
 * counts, and duplicate and powerup-upgrade flags.
 */
using System;

namespace FurFight.Framework.Data
{
    [Serializable]
    public class DropTableData
    {
        public string Error { get; set; }

        public bool IsPowerupUpgrade { get; set; }

        public int GrantedDiamonds { get; set; }

        public bool IsDuplicate { get; set; }

        public string GrantedItem { get; set; }

        public int DisenchantDiamonds { get; set; }
    }
}
