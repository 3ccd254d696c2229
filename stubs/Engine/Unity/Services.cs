// Stand-in for Unity Analytics (UnityEngine.Analytics), the VR settings (UnityEngine.VR) and the
// event system (UnityEngine.EventSystems). Analytics prints each event and records it for tests.
using System.Collections.Generic;

namespace UnityEngine.Analytics {
    public static class Analytics {
        public static readonly List<(string name, IDictionary<string, object> data)> Events = new List<(string, IDictionary<string, object>)>();

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) {
            Events.Add((customEventName, eventData));
            Debug.Log("[Analytics] " + customEventName + " " + Engine.Format(eventData));
        }
    }
}

namespace UnityEngine.VR {
    public static class VRSettings {
        /// <summary>The loaded VR device; the host sets it ("" for none).</summary>
        public static string loadedDeviceName { get; set; } = "";
    }
}

namespace UnityEngine.EventSystems {
    public class EventSystem : MonoBehaviour {
    }
}
