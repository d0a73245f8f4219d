/*
 * Serializable result with an error string and a chest count.
 */
using System;

namespace FurFight.Framework.Data
{
    [Serializable]
    public class BuyChestWithGoldData
    {
        public string Error { get; set; }

        public int Chests { get; set; }
    }
}
