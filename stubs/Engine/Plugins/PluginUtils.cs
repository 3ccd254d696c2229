// Stand-in for the app's Android plugin utilities (PluginUtils): Umeng analytics events and
// toasts. Each call prints one line with what it was given and is recorded for tests.
using System.Collections.Generic;
using UnityEngine;

namespace PluginUtils {
    public class Umeng {
        public static readonly List<(string eventId, Dictionary<string, string> attributes)> Events = new List<(string, Dictionary<string, string>)>();

        public static void Event(string eventId) {
            Event(eventId, null);
        }

        public static void Event(string eventId, Dictionary<string, string> attributes) {
            Events.Add((eventId, attributes));
            Debug.Log("[Umeng] " + eventId + (attributes == null ? "" : " " + Engine.Format(attributes)));
        }
    }

    public class ToastUtils {
        public static readonly List<string> Toasts = new List<string>();
        private static readonly ToastUtils instance = new ToastUtils();

        public static ToastUtils Instance { get { return instance; } }

        public void ShowToast(string message) {
            Toasts.Add(message);
            Debug.Log("[Toast] " + message);
        }
    }
}
