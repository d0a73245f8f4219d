/*
 * Supplies randomized opponent details for AI players: a name from a fixed list, a class, and
 * helmet, weapon and skin ids built from that class. It also computes a difficulty by
 * interpolating between rating thresholds from GameData. A static list of stored AI data records
 * can be reset, filled and sampled at random. ClearAiData must run before AddAiData, because the
 * list starts out null.
 */
using System.Collections.Generic;
using UnityEngine;
using FurFight.Framework.Data;
using FurFight.Framework.Data.Records;
using ValviLix.UnityDatabase;

namespace FurFight.Framework.Helpers
{
    public static class AiHelper
    {
        public static List<object[]> AiData;

        static string[] aiNames = new string[] { "Aeschoya", "Artakeat", "Athleaffe", "Leventis", "Cecitype", "Convoyea", "Cyclomb","dispikin", "octaman", "ferehemy96", "icarnal", "Lityanti", "Loomback92", "Macityho", "matanon", "muddield", "multunest", "Nifineci", "Ninonto", "orchams", "Peak911", "Rhymetr", "SaiyanLady", "IckyKnight", "Stalker", "YawningTiger", "Queen", "YoungEagle", "Cookie", "Zombieextreme", "lavalava", "Zizi", "Gunner4eva", "ChelseaFC", "ShadowChild", "Lola", "Charlie", "socks", "PrincessConsuela", "dusty", "explodingkitty", "Frodo", "HappyCamper", "grace", "lisa2408", "tedburghfield", "MurphyBOSS", "Spicypepper", "frankie", "GARFIELD", "Ziggy", "Smokey", "edgarmighty", "pussshacking", "Blacky", "Stains", "GamerPRO", "Oscar", "TJ1997", "RexKiller", "Kyra", "gingerwarrior", "oliver", "SaulGoodman", "Methcook", "themachine", "Vyla", "Vlad", "Heroku", "tesss", "FurryFury", "calmadude", "ABComplex", "harper1206", "Jackson", "scooterz", "Cheesey", "roccorox", "Lady8", "amadeus", "lokievil", "SoulSaviour", "roboto", "MilleAngstorm", "Figaro", "UAreWelcome", "squeegee777", "Gewgaw", "Schnitzel", "rubbishitalian", "BaffledBrainz", "quokka", "Warmaster", "Trumpsupporter", "trollhunter", "noddlemaniac", "Ladidacisco", "skankhunt42", "Cilia", "lovebieber", "darkraider", "Adam", "Superhero0", "Alexwins", "XYzYX", "Masterboy", "TerrorForce", "snorkel", "yourname", "CR7pro", "RealCR7", "DungeonRaider", "mello", "captaintroll", "XbaconX", "poppycockshrewd", "flannelwhinny", "bumblebeeari", "foiblessupport", "Dirtyestonian", "Raj", "HouYang", "LinXun", "Qin", "xuchin", "Souppooper", "XXsecretXX", "euphonium", "WinkleDinkle", "MarioITA", "SpaghettiMonster", "diavolo", "Emiliano", "Francois", "Fred", "bananacitizen", "chameleon", "killer10", "Rokson", "Tim999" };
        static public bool AiDataExists = false;

        static public string GetAIName()
        {
            // Random.Range with int arguments excludes the upper bound, so any index from 0 to
            // Length-1 can be chosen.
            return aiNames[Random.Range(0, aiNames.Length)];
        }

        public static float GetAIDifficutly(int playerRating)
        {
            AIDifficultyDataResponse aiDifficutlyData = GameData.aiDifficultyData;

            // min tracks the highest threshold at or below the rating, and max tracks the lowest
            // threshold above it; these sentinels are replaced as the keys are scanned.
            KeyValuePair<int, float> min = new KeyValuePair<int, float>(int.MinValue, 0);
            KeyValuePair <int, float> max = new KeyValuePair<int, float>(int.MaxValue, 0);

            // Example: thresholds 1000 with 0.4 and 1500 with 0.6, and a rating of 1200, give min
            // (1000, 0.4) and max (1500, 0.6), so the result is 200 / 500 * 0.2 + 0.4 = 0.48.
            foreach (KeyValuePair<string, float> aiData in aiDifficutlyData.aiDifficulties)
            {
                // Keys are threshold ratings stored as strings and parsed on each comparison, so a
                // non-numeric key makes int.Parse throw.
                if (int.Parse(aiData.Key) > playerRating && int.Parse(aiData.Key) < max.Key)
                {
                    max = new KeyValuePair<int, float>(int.Parse(aiData.Key), aiData.Value);
                }
                if (int.Parse(aiData.Key) <= playerRating && int.Parse(aiData.Key) > min.Key)
                {
                    min = new KeyValuePair<int, float>(int.Parse(aiData.Key), aiData.Value);
                }
            }

            //x = (px - a) / (b - a) * (d - c) + c
            return (((float)playerRating - (float)min.Key) / ((float)max.Key - (float)min.Key) * (max.Value - min.Value) + min.Value);
        }

        static public string GetRandomClass()
        {
            string[] classes = new string[] { "RedPanda", "SlowLoris", "Meerkat", "Lemur" };
            return classes[Random.Range(0, classes.Length)];
        }

        static public string GetRandomHelmet()
        {

            // The int overload excludes 9, which gives Helmet000 through Helmet008.
            return "Helmet00"+Random.Range(0, 9);
        }

        static public string GetRandomWeapon(string characterClass)
        {

            // The weapon suffix runs from 1 to 4, for example Lemur-Weapon003.
            return characterClass+"-Weapon00" + Random.Range(1, 5);
        }

        static public string GetRandomSkin(string characterClass)
        {
            // The skin suffix runs from 1 to 3.
            return characterClass + "-Skin00" + UnityEngine.Random.Range(1, 4);
        }


        static public void AddAiData(object[] aiData)
        {
            // Throws a NullReferenceException if ClearAiData has not yet created the list.
            AiData.Add(aiData);
        }


        static public object[] GetAiData()
        {
            return AiData[Random.Range(0, AiData.Count-1)];
        }

        static public void ClearAiData()
        {
            // Replaces the list with a new empty one, so references taken earlier still hold the
            // old entries.
            AiData = new List<object[]>();
        }
    }
}
