/*
 * Static, process-wide game settings that any code can read or change, covering debug and build
 * flags, round timing, respawn time, AI difficulty and the menu's start state.
 */
using FurFight.Framework.Constans;
using UnityEngine;

namespace FurFight.Framework.Data
{
    public static class GameData
    {
        public static AIDifficultyDataResponse aiDifficultyData;

        //set game data for testing purpuse
        public static bool isDebug = true;
        public static bool isSpectatorBuild = false;
        public static bool isFreePlay = false;
        public static bool isTutorial = false;

        //game time
        public static float roundDuration = 120f;
        public static int roundCountdownDuration = 5;
        public static int matchmakingDuration = 20;
        /// <summary>
        /// Converts the round length to physics steps by dividing by Time.fixedDeltaTime and
        /// truncating; 120 seconds at 0.02 gives 6000.
        /// </summary>
        public static int roundDurationFrames
        {
            get
            {
                return (int)(roundDuration / Time.fixedDeltaTime);
            }
        }


        //respawn timer
        public static float respawnTime = 3f;

        //screen effect
        public static bool doScreenEffects = false;

        //AI
        public static float aiDifficultyFactor = 25f;

        //level properties
        public static string characterName = string.Empty;

        //hacks
        public static MenuStartState menuStartState = MenuStartState.None;

        public enum MenuStartState { None, Chests, Collection }
    }
}
