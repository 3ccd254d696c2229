// Stand-in for Fabric's Crashlytics and Answers Unity plugins (Fabric.Crashlytics, Fabric.Answers):
// each call prints one line with what it was given and is recorded for tests.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric.Crashlytics {
    public class Crashlytics {
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<(string name, string reason, string stackTrace)> Exceptions = new List<(string, string, string)>();

        public static void Log(string message) {
            Logs.Add(message);
            Debug.Log(("[Crashlytics] " + message).Replace('\n', ' '));
        }

        public static void RecordCustomException(string name, string reason, string stackTraceString) {
            Exceptions.Add((name, reason, stackTraceString));
            Debug.Log(("[Crashlytics] exception " + name + ": " + reason + " " + stackTraceString).Replace('\n', ' '));
        }
    }
}

namespace Fabric.Answers {
    public class Answers {
        public static readonly List<(string name, Dictionary<string, object> attributes)> Events = new List<(string, Dictionary<string, object>)>();

        public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null) {
            Events.Add((eventName, customAttributes));
            Debug.Log("[Answers] " + eventName + " " + Engine.Format(customAttributes));
        }
    }
}
