using Firebase.Analytics;

namespace FurFight.Framework.Analytic
{
    /// <summary>
    /// Sends the game's analytics events, each with one named parameter, to Firebase.
    /// </summary>
    public static class AnalyticsSender
    {
        private const string VALUE_PARAMETER = "value";

        public static void LogEvent(string eventName, string parameterName, int value)
        {
            FirebaseAnalytics.LogEvent(eventName, parameterName, value);
        }

        public static void LogEvent(string eventName, string parameterName, string value)
        {
            FirebaseAnalytics.LogEvent(eventName, parameterName, value);
        }

        public static void LogEvent(string eventName, string parameterName, object value)
        {
            FirebaseAnalytics.LogEvent(eventName, parameterName, value.ToString());
        }

        public static void LogEvent(string eventName, int value)
        {
            FirebaseAnalytics.LogEvent(eventName, VALUE_PARAMETER, value);
        }
    }
}
