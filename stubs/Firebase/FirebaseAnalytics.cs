// Stand-in for Firebase's Firebase.Analytics.FirebaseAnalytics: events and user properties kept in memory, printed when FURFIGHT_LOG=1.
using System;
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public sealed class LoggedEvent
        {
            public string Name;
            public string ParameterName;
            public object Value;

            public override string ToString()
            {
                return Name + " " + ParameterName + "=" + Value;
            }
        }

        public static readonly List<LoggedEvent> Events = new List<LoggedEvent>();

        public static readonly Dictionary<string, string> UserProperties = new Dictionary<string, string>();

        public static string UserId { get; private set; }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Add(name, parameterName, parameterValue);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Add(name, parameterName, parameterValue);
        }

        public static void SetUserId(string userId)
        {
            UserId = userId;
            Print("user id " + userId);
        }

        public static void SetUserProperty(string name, string property)
        {
            // A null value is stored as it is, whereas the real SDK treats null as removing the
            // user property.
            UserProperties[name] = property;
            Print("user property " + name + "=" + property);
        }

        private static void Add(string name, string parameterName, object value)
        {
            var e = new LoggedEvent { Name = name, ParameterName = parameterName, Value = value };
            Events.Add(e);
            Print("event " + e);
        }

        private static void Print(string text)
        {
            if (Environment.GetEnvironmentVariable("FURFIGHT_LOG") == "1")
            {
                Console.WriteLine("[Firebase] " + text);
            }
        }
    }
}
