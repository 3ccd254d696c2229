/*
 * Supplies shared setup for the scene tests: repository paths to the example videos and the
 * service data, a reset of engine, prefs and phone state, free local ports, and loops that step
 * the engine at 1/60 s per frame.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.synovel.gallery_plugin;
using com.unity3d.player;
using UnityEngine;

namespace VRPlayer.Tests
{
    /// <summary>
    /// A clean engine, phone and PlayerPrefs for each test, and frames run until something
    /// arrives.
    /// </summary>
    internal static class Support
    {
        /// <summary>
        /// Static fields initialize in textual order, so RepoRoot must stay above the two paths
        /// built from it.
        /// </summary>
        public static readonly string RepoRoot = FindRepoRoot();
        public static readonly string Videos = Path.Combine(RepoRoot, "example", "videos");
        public static readonly string ServiceData = Path.Combine(RepoRoot, "stubs", "Servers", "data", "service.json");

        private static string FindRepoRoot()
        {
            // Walks up from the test binaries to the first directory that holds README.md; if none
            // does, GetDirectoryName finally returns null and Path.Combine throws.
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "README.md")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }

        public static void Reset()
        {
            Engine.Reset();
            PlayerPrefs.DeleteAll();
            UnityPlayer.Reset();
            GalleryPlugin.VideoFolder = Videos;
            Application.systemLanguage = SystemLanguage.English;
        }

        public static int FreePort()
        {
            // Port 0 makes the OS pick a free port; the listener is stopped so that the caller can
            // bind that number.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Runs frames of 1/60 s until the condition holds; fails after the given real seconds.
        /// </summary>
        public static void RunUntil(Func<bool> condition, float seconds = 10f)
        {
            // The deadline is wall-clock time, not frame time. The condition is checked before
            // each frame, so a condition that already holds runs no frames.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException("Condition not met within " + seconds + " s");
                }
                Engine.RunFrame(1f / 60f);
                // The short sleep gives background threads, such as the local servers, time to act
                // between frames.
                Thread.Sleep(2);
            }
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.RunFrame(1f / 60f);
            }
        }
    }
}
