// Stands in for the headset's Android system as the launcher reaches it: the Java methods the launcher
// calls on the Unity activity and on its bridge classes. Every call is recorded; the log calls print a
// logcat-like line; the settings calls keep a small store; everything else answers what a start or a test
// set with Answer, else the return type's default.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace StandIn
{
    /// <summary>One call into Java: the Java class it went to, the method name and the arguments as passed.</summary>
    public sealed record JavaCall(string Class, string Method, object[] Args)
    {
        public override string ToString()
        {
            return Class + "." + Method + "(" + string.Join(", ", Args.Select(a => a is string s ? "\"" + s + "\"" : a ?? "null")) + ")";
        }
    }

    public static class AndroidSide
    {
        private static readonly string[] SETTINGS_METHODS =
        {
            "requestSettings", "requestSettingsHalliday", "requestSettingsString",
            "requestSettingsBooleanHalliday", "requestDataStorage", "requestSharedPref"
        };
        private static readonly Dictionary<string, string> LOG_LEVELS = new Dictionary<string, string>
        {
            { "logDebug", "D" }, { "logInfo", "I" }, { "logWarning", "W" }, { "logError", "E" }, { "splitLog", "D" }
        };

        private static readonly Dictionary<string, object> sAnswers = new Dictionary<string, object>();
        private static readonly Dictionary<(string, string), object> sArgAnswers = new Dictionary<(string, string), object>();
        // Settings values by their "get" key, e.g. evt_get_brightness.
        private static readonly Dictionary<string, object> sStore = new Dictionary<string, object>();

        /// <summary>Every call so far, in order.</summary>
        public static List<JavaCall> Calls { get; } = new List<JavaCall>();

        /// <summary>Called with each call as it arrives, after it is recorded and before it is answered.</summary>
        public static Action<JavaCall> OnCall { get; set; }

        /// <summary>Answers calls to <paramref name="method"/> with <paramref name="value"/>, whatever their arguments.</summary>
        public static void Answer(string method, object value)
        {
            sAnswers[method] = value;
        }

        /// <summary>
        /// Answers calls to <paramref name="method"/> whose first argument is <paramref name="firstArg"/> (compared as
        /// text; Java objects such as the activity passed ahead of it are skipped). Wins over Answer(method, value).
        /// Set for a settings "set" key, it replaces the set's reply of 1 and the set stores nothing, as if refused.
        /// </summary>
        public static void Answer(string method, string firstArg, object value)
        {
            sArgAnswers[(method, firstArg)] = value;
        }

        /// <summary>Clears the calls, the answers and the settings store; OnCall stays as set.</summary>
        public static void Reset()
        {
            Calls.Clear();
            sAnswers.Clear();
            sArgAnswers.Clear();
            sStore.Clear();
        }

        /// <summary>
        /// The engine stand-in's AndroidJavaObject calls here. <paramref name="returnType"/> is null or void for a void
        /// call, which answers null.
        /// </summary>
        public static object Call(string javaClass, string method, object[] args, Type returnType)
        {
            JavaCall call = new JavaCall(javaClass, method, args ?? Array.Empty<object>());
            Calls.Add(call);
            OnCall?.Invoke(call);

            if (LOG_LEVELS.TryGetValue(method, out string level))
            {
                Console.WriteLine(level + "/" + Arg(call, 0) + ": " + Arg(call, 1));
            }

            string key = FirstArg(call);
            bool hasArgAnswer = key != null && sArgAnswers.ContainsKey((method, key));
            if (key != null && Array.IndexOf(SETTINGS_METHODS, method) >= 0)
            {
                string[] parts = key.Split('_');
                int set = Array.IndexOf(parts, "set");
                if (set >= 0 && !hasArgAnswer)
                {
                    parts[set] = "get";
                    sStore[string.Join("_", parts)] = call.Args.Length > 1 ? call.Args[1] : 1;
                    return Convert(1, returnType);
                }
                if (set < 0 && Array.IndexOf(parts, "get") >= 0 && sStore.TryGetValue(key, out object stored))
                {
                    return Convert(stored, returnType);
                }
            }

            if (hasArgAnswer)
            {
                return Convert(sArgAnswers[(method, key)], returnType);
            }
            return sAnswers.TryGetValue(method, out object answer) ? Convert(answer, returnType) : Convert(null, returnType);
        }

        private static string Arg(JavaCall call, int index)
        {
            return index < call.Args.Length ? Text(call.Args[index]) : "";
        }

        // The first argument that is a string or a number, so a bridge call passing the activity first is
        // matched by what follows it.
        private static string FirstArg(JavaCall call)
        {
            object first = call.Args.FirstOrDefault(a => a is string || (a != null && a.GetType().IsPrimitive));
            return first == null ? null : Text(first);
        }

        private static string Text(object value)
        {
            return value is bool b ? (b ? "true" : "false") : System.Convert.ToString(value, CultureInfo.InvariantCulture) ?? "null";
        }

        private static object Convert(object value, Type type)
        {
            if (type == null || type == typeof(void))
            {
                return null;
            }
            if (value == null)
            {
                return type == typeof(string) ? "" : type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type == typeof(string))
            {
                return Text(value);
            }
            if (type == typeof(bool) && value is string s)
            {
                return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
            }
            try
            {
                return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
            {
                throw new InvalidCastException("answer " + Text(value) + " (" + value.GetType().Name + ") does not fit " + type.Name, e);
            }
        }
    }
}
