using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VRPlayer.Tests
{
    /// <summary>
    /// Every test keeps its PlayerPrefs in a file of its own run, never the user's.
    /// </summary>
    internal static class TestSetup
    {
        [ModuleInitializer]
        internal static void Init()
        {
            Environment.SetEnvironmentVariable("PLAYER_PREFS_FILE",
                Path.Combine(Path.GetTempPath(), "vrplayer-tests-" + Guid.NewGuid().ToString("N") + ".json"));
        }
    }
}
