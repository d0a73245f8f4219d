/*
 * Serializable holder for a map from string keys to float AI difficulty values.
 */
using System;
using System.Collections.Generic;

namespace FurFight.Framework.Data
{
    [Serializable]
    public class AIDifficultyDataResponse
    {
        public Dictionary<string, float> aiDifficulties { get; set; }
    }
}
