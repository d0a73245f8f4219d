/*
 * Two enums, one naming analytics categories and one naming analytics events. Both use implicit
 * values starting at 0 in declared order, so inserting a member renumbers every member after it.
 */
namespace FurFight.Framework.Analytic
{
    public enum AnalyticsCategories
    {
        Feedback,
        Classes,
        Score,
        Teams,
        EndRoundTime,
        Rate
    }

    public enum AnalyticsEvents
    {
        SendFeedback,
        RoundStart,
        RoundEnd,
        RateUs,
        Comeback,
        ButtonClicked,
        ApplicationStart,
        ApplicationQuit,
        ApplicationPause,
        ApplicationUnpause
    }
}
