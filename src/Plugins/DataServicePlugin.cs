/*
 * Wraps one Java gallery plugin object behind a lazily created instance, and each public method
 * forwards a call to it by Java method name. None of the calls return data; results reach C#
 * through the proxy passed to SetDataServiceMediumCallback.
 */
using UnityEngine;
using VRPlayer.Constants;

namespace VRPlayer.Plugins
{
    /// <summary>
    /// The Android gallery plugin, which lists and scans the device's videos; each call goes to
    /// the Java side.
    /// </summary>
    public class DataServicePlugin
    {
        private static DataServicePlugin instance;
        private readonly AndroidJavaObject galleryPlugin;

        private DataServicePlugin()
        {
            // Runs on the first use of Instance, so the first caller pays for creating the Java
            // object and any class lookup error surfaces there.
            galleryPlugin = new AndroidJavaObject(PluginConstant.ANDROID_GALLERY_PLUGIN);
        }

        public static DataServicePlugin Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DataServicePlugin();
                }
                return instance;
            }
        }

        public void StartService()
        {
            galleryPlugin.Call("startService");
        }

        public void BindService()
        {
            galleryPlugin.Call("bindService");
        }

        public void SetDataServiceMediumCallback(AndroidDataServiceMediumCallback callback)
        {
            galleryPlugin.Call("setDataServiceMediumCallback", callback);
        }

        public void GetVideosByCallback()
        {
            galleryPlugin.Call("getVideosByCallback");
        }

        public void StartRefresh()
        {
            galleryPlugin.Call("startRefresh");
        }
    }
}
