// Stands in for the Java side of the Android app that hosts the engine: the player class whose
// static currentActivity the scripts read, and that activity (launch extras, back action).
using System;

namespace com.unity3d.player {
    /// <summary>Holds the running activity, as the Java class does.</summary>
    public class UnityPlayer {
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();

        /// <summary>Starts over with a fresh activity without launch extras (for tests).</summary>
        public static void Reset() { currentActivity = new UnityPlayerActivity(); }
    }

    /// <summary>
    /// The activity. The host fills the launch extras from its command line; null when not given.
    /// </summary>
    public class UnityPlayerActivity {
        /// <summary>Raised when the scripts hand the back action to the activity (the app is left).</summary>
        public static event Action BackPressed;

        public string IntentVideoPath { get; set; }
        public string FeaturedVideoId { get; set; }
        public string AirPlayVideoPath { get; set; }
        public string Server { get; set; }
        public string getIntentVideoPath() { return IntentVideoPath; }
        public string getFeaturedVideoId() { return FeaturedVideoId; }
        public string getAirPlayVideoPath() { return AirPlayVideoPath; }
        public string getServer() { return Server; }

        public void onBackPressed() {
            Console.WriteLine("[Activity] onBackPressed");
            Action handler = BackPressed;
            if (handler != null) {
                handler();
            }
        }
    }
}
