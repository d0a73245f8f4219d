/*
 * Serializable end-of-game result: currency amounts by string key and a rating.
 */
using System;
using System.Collections.Generic;

namespace FurFight.Framework.Data
{
    [Serializable]
    public class EndGameData
    {
        public Dictionary<string, int> Currency { get; set; }

        public int Rating { get; set; }
    }
}
