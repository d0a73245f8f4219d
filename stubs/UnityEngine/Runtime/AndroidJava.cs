// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass: no JVM; each call prints one line saying what it would do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly object[] ctorArgs;
        // Extras put on an Intent, and its action and type, kept for the share line.
        private readonly List<KeyValuePair<string, object>> extras = new List<KeyValuePair<string, object>>();
        private string action;
        private string type;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            ctorArgs = args ?? new object[0];
        }

        public string className { get; private set; }

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            args = args ?? new object[0];
            string simple = className.Substring(className.LastIndexOf('.') + 1);
            object result = null;
            // Nothing reaches Java: exists checks the first constructor argument with File.Exists
            // on this machine, the three intent setters give back this object, and other methods
            // give default(T), where Unity returns the Java result.
            switch (methodName)
            {
                case "setAction":
                    action = Describe(args, 0);
                    result = this;
                    break;
                case "setType":
                    type = Describe(args, 0);
                    result = this;
                    break;
                case "putExtra":
                    extras.Add(new KeyValuePair<string, object>(Describe(args, 0), args.Length > 1 ? args[1] : null));
                    result = this;
                    break;
                case "exists":
                    result = ctorArgs.Length > 0 && ctorArgs[0] is string && File.Exists((string)ctorArgs[0]);
                    break;
                case "startActivity":
                    AndroidJavaObject intent = args.Length > 0 ? args[0] as AndroidJavaObject : null;
                    Console.WriteLine(intent != null ? intent.ShareLine() : "[Android] startActivity");
                    return default(T);
            }
            Console.WriteLine("[Android] " + simple + "." + methodName + " " + Join(args));
            return result is T ? (T)result : default(T);
        }

        public override string ToString()
        {
            return className + (ctorArgs.Length > 0 ? "(" + Join(ctorArgs) + ")" : string.Empty);
        }

        /// <summary>
        /// Empty here; Unity's Dispose releases its reference to the Java object.
        /// </summary>
        public void Dispose()
        {
        }

        // "[Android] share <subject> <extras>" for an ACTION_SEND intent, else the intent's action.
        private string ShareLine()
        {
            if (action != "android.intent.action.SEND")
            {
                return "[Android] startActivity " + action;
            }
            string subject = string.Empty;
            StringBuilder rest = new StringBuilder();
            foreach (KeyValuePair<string, object> extra in extras)
            {
                if (extra.Key == "android.intent.extra.SUBJECT")
                {
                    subject = Convert.ToString(extra.Value);
                    continue;
                }
                rest.Append(' ').Append(extra.Key.Substring(extra.Key.LastIndexOf('.') + 1)).Append('=').Append(Convert.ToString(extra.Value));
            }
            return "[Android] share " + subject + " type=" + type + rest;
        }

        internal static string Describe(object[] args, int i)
        {
            return i < args.Length ? Convert.ToString(args[i]) : null;
        }

        internal static string Join(object[] args)
        {
            List<string> parts = new List<string>();
            foreach (object a in args)
            {
                parts.Add(Convert.ToString(a));
            }
            return string.Join(" ", parts);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        // The few constants the game reads, with their Android values.
        private static readonly Dictionary<string, string> constants = new Dictionary<string, string>
        {
            { "android.content.Intent.ACTION_SEND", "android.intent.action.SEND" },
            { "android.content.Intent.EXTRA_SUBJECT", "android.intent.extra.SUBJECT" },
            { "android.content.Intent.EXTRA_TITLE", "android.intent.extra.TITLE" },
            { "android.content.Intent.EXTRA_TEXT", "android.intent.extra.TEXT" },
            { "android.content.Intent.EXTRA_STREAM", "android.intent.extra.STREAM" }
        };

        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            object value = null;
            string constant;
            // Unity reads any static field from Java; here only the listed constants give a
            // string, and types other than string and AndroidJavaObject give default(T).
            if (typeof(T) == typeof(string) && constants.TryGetValue(className + "." + fieldName, out constant))
            {
                value = constant;
            }
            else if (typeof(T) == typeof(AndroidJavaObject))
            {
                value = new AndroidJavaObject(className + "." + fieldName);
                Console.WriteLine("[Android] " + className.Substring(className.LastIndexOf('.') + 1) + "." + fieldName);
            }
            return value is T ? (T)value : default(T);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            args = args ?? new object[0];
            Console.WriteLine("[Android] " + className.Substring(className.LastIndexOf('.') + 1) + "." + methodName + " " + Join(args));
            // Unity returns the Java result; here only AndroidJavaObject gets a value, a new
            // object holding the arguments.
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                object made = new AndroidJavaObject(className + "." + methodName, args);
                return (T)made;
            }
            return default(T);
        }
    }
}
