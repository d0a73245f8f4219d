/*
 * GetActivity returns true only when the rate-us key exists in saved data and the match counter
 * equals GameConstants.MATCHES_FOR_RATE_US exactly; it is static, and the empty constructor holds
 * no state.
 */
namespace FurFight.Framework.Social
{
    using FurFight.Framework.Constans;
    using FurFight.Framework.Helpers;
    using FurFight.Framework.Server.Helpers;

    public sealed class RateUsChecker
    {
        public RateUsChecker()
        {

        }

        public static bool GetActivity()
        {
            return SaverAndLoader.HasData(GameConstants.RATE_US_KEY) &&      
                   DataHelper.GlobalData.MatchesCounter == GameConstants.MATCHES_FOR_RATE_US;
        }
    }
}
