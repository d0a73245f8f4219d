/*
 * Recomputes the player's rating after a battle, stores it in DataHelper.GlobalData, posts it to
 * the leaderboard and sets it as the Firebase user property "ELO". ReceiveRating runs a
 * ReceiveRatingCommand.
 */
using FurFight.Framework.Constans;
using FurFight.Framework.Leaderboard;
using FurFight.Framework.Server.Commands;
using Firebase.Analytics;
using FurFight.Framework.Server.Helpers;
using UnityEngine;

namespace FurFight.Framework.Rating
{
    public sealed class RatingHelper
    {
        public RatingHelper()
        {
        }

        public static void RecalculatePlayerRating(bool winBattle, int opponentsRatingSum)
        {
            int addition = winBattle ? 3 : - 1;
            float playerRating = DataHelper.GlobalData.Rating;
            float changeAmount = GameConstants.RATING_CHANGE_AMOUNT;
            // The change is scaled by the player's rating over the opponents' sum, tripled on a
            // win and negated on a loss: rating 1000 against a sum of 2000 gains 1.5 times
            // RATING_CHANGE_AMOUNT, or loses 0.5 times it.
            float difference = addition * (changeAmount * playerRating / opponentsRatingSum);
            float newRating = (playerRating + difference);
            // The cast to int truncates toward zero.
            UpdateRating((int)newRating);
        }

        public static void UpdateRating(int newRating)
        {
            DataHelper.GlobalData.Rating = newRating;
            LeaderboardHelper.PostProgress(GameConstants.LEADERBOARD_ID, DataHelper.GlobalData.Rating,
                () => { Debug.Log("Post leaderboard rating"); }, Debug.LogError);
            FirebaseAnalytics.SetUserProperty("ELO", DataHelper.GlobalData.Rating.ToString());
        }

        public static void ReceiveRating()
        {
            var command = new ReceiveRatingCommand();
            command.Execute();
        }
    }
}
