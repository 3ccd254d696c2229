// Stands in for the phone's gallery plugin (a Java library): finds the videos in the device's
// video folder and reports them to the scripts' callback proxy on the engine's main thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace com.synovel.gallery_plugin {
    public class GalleryPlugin {

        /// <summary>The device's video folder, set by the host; null or missing means no videos.</summary>
        public static string VideoFolder;

        private AndroidJavaProxy callback;
        private Task scans = Task.CompletedTask;

        public bool IsStarted { get; private set; }
        public bool IsBound { get; private set; }

        public void startService() { IsStarted = true; }
        public void bindService() { IsBound = true; }
        public void setDataServiceMediumCallback(object proxy) { callback = proxy as AndroidJavaProxy; }

        /// <summary>
        /// Scans in the background, then sends onGetVideosCompleted with a Java list of the videos.
        /// </summary>
        public void getVideosByCallback() {
            AndroidJavaProxy proxy = callback;
            string folder = VideoFolder;
            Background(() => {
                java.util.ArrayList list = new java.util.ArrayList();
                Scan(folder).ForEach(video => list.add(video));
                Send(proxy, "onGetVideosCompleted", list);
            });
        }

        /// <summary>
        /// Scans in the background, then publishes each video, updates those with a thumbnail and
        /// sends onSearchCompleted.
        /// </summary>
        public void startRefresh() {
            AndroidJavaProxy proxy = callback;
            string folder = VideoFolder;
            Background(() => {
                foreach (VideoMedia video in Scan(folder)) {
                    Send(proxy, "onPublishVideoMedia", video);
                    if (video.getThumbnailPath() != "") {
                        Send(proxy, "onUpdateThumbnailData", video);
                    }
                }
                Send(proxy, "onSearchCompleted");
            });
        }

        /// <summary>The videos in the folder and below, sorted by path.</summary>
        public static List<VideoMedia> Scan(string folder) {
            List<VideoMedia> videos = new List<VideoMedia>();
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) {
                return videos;
            }
            EnumerationOptions options = new EnumerationOptions { RecurseSubdirectories = true, IgnoreInaccessible = true };
            foreach (string path in Directory.GetFiles(Path.GetFullPath(folder), "*", options).OrderBy(p => p, StringComparer.Ordinal)) {
                try {
                    if (MediaFiles.Mp4Header.IsVideo(path)) {
                        videos.Add(new VideoMedia(path));
                    }
                } catch (IOException) {
                    // Gone since the listing.
                }
            }
            return videos;
        }

        /// <summary>Runs after the earlier scans, so callbacks come in the order of the calls.</summary>
        private void Background(Action scan) {
            scans = scans.ContinueWith(previous => scan(), TaskScheduler.Default);
        }

        private static void Send(AndroidJavaProxy proxy, string method, params object[] args) {
            if (proxy != null) {
                UnityEngine.Engine.Post(() => proxy.Invoke(method, args));
            }
        }
    }
}
