/*
 * Bridges the gallery plugin's Java callbacks into C#: Java calls the lower-case methods by name,
 * each Java video object is read through its getters into a LocalVideoMedia, and the result is
 * forwarded to the IDataServiceMediumCallBack given at construction.
 */
using System.Collections.Generic;
using UnityEngine;
using VRPlayer.DataModels;

namespace VRPlayer.Plugins
{
    /// <summary>
    /// Implements the plugin's Java callback interface: turns each Java video into a
    /// LocalVideoMedia and hands it on.
    /// </summary>
    public class AndroidDataServiceMediumCallback : AndroidJavaProxy
    {
        private const string JAVA_INTERFACE = "com.synovel.gallery_plugin.DataServiceMediumCallback";
        private readonly IDataServiceMediumCallBack callBack;

        public AndroidDataServiceMediumCallback(IDataServiceMediumCallBack callBack) : base(JAVA_INTERFACE)
        {
            this.callBack = callBack;
        }

        /// <summary>
        /// Called by name from the Java side, so these method names and parameter lists must stay
        /// as they are even though no C# code calls them.
        /// </summary>
        void onPublishVideoMedia(AndroidJavaObject video)
        {
            callBack.OnPublishVideoMedia(CreateVideoMedia(video));
        }

        void onUpdateThumbnailData(AndroidJavaObject video)
        {
            callBack.OnUpdateThumbnailData(CreateVideoMedia(video));
        }

        void onSearchCompleted()
        {
            callBack.OnSearchCompleted();
        }

        void onGetVideosCompleted(AndroidJavaObject videos)
        {
            List<LocalVideoMedia> videoMedias = new List<LocalVideoMedia>();
            // The Java list is read through its own size and get methods; an empty list forwards
            // an empty C# list.
            int size = videos.Call<int>("size");
            for (int i = 0; i < size; i++)
            {
                videoMedias.Add(CreateVideoMedia(videos.Call<AndroidJavaObject>("get", i)));
            }
            callBack.OnGetVideosCompleted(videoMedias);
        }

        private static LocalVideoMedia CreateVideoMedia(AndroidJavaObject video)
        {
            // The seven getter results are passed positionally, so reordering them changes which
            // value lands in which constructor parameter.
            return new LocalVideoMedia(video.Call<string>("getId"), video.Call<string>("getName"),
                video.Call<string>("getParentPath"), video.Call<string>("getThumbnailPath"),
                video.Call<string>("getHashValue"), video.Call<long>("getDuration"), video.Call<long>("getFileSize"));
        }
    }
}
