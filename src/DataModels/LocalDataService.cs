/*
 * Bridges the native local-video data service plugin to the VideoSourceManager. The constructor
 * starts and binds the service, then registers a callback that routes plugin events back to this
 * object's IDataServiceMediumCallBack methods. RefreshLocalVideo marks the manager as searching
 * until OnSearchCompleted clears the flag. LoadingLocalVideo asks for the full list, which arrives
 * in OnGetVideosCompleted, and every published video goes into both the LOCAL_VIDEO category and
 * its folder.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

using VRPlayer.Constants;
using VRPlayer.Plugins;
using VRPlayer.Utils;

using VRPlayer.MedaiPlayer;
using Analytics = UnityEngine.Analytics.Analytics;
using Answers = Fabric.Answers.Answers;

namespace VRPlayer.DataModels
{
    public class LocalDataService : IDataServiceMediumCallBack
    {
		private VideoSourceManager manager;
        /**
         * LocalDataService
         */ 
        public LocalDataService(VideoSourceManager m)
        {
			manager = m;
            DataServicePluginInstance.StartService();
            DataServicePluginInstance.BindService();
            AndroidDataServiceMediumCallback callback = new AndroidDataServiceMediumCallback(this);
            DataServicePluginInstance.SetDataServiceMediumCallback(callback);
        }

		public DataServicePlugin DataServicePluginInstance{
			get{ 
				return DataServicePlugin.Instance;
			}
		}

		public IOSDataServicePlugin IOSDataServicePluginInstance {
			get {
				return IOSDataServicePlugin.Instance;
			}
		}

        /*
         * Publish New Local Video To VideoSourceManager
         */
        public void OnPublishVideoMedia(LocalVideoMedia videoMedia)
        {
			// Both containers skip a video whose Path is already present, so publishing the same
			// file again adds nothing.
			manager.AddVideoToCategory (videoMedia, MediaType.LOCAL_VIDEO);
			VideoFolder  videoFolder = manager.GetFolderFromVideo (videoMedia);
			videoFolder.AddVideo (videoMedia);
        }

        /// <summary>
        /// Matches stored entries by Path and copies only the thumbnail path, thumbnail texture and
        /// duration into them; a video not already stored changes nothing.
        /// </summary>
        public void OnUpdateThumbnailData(LocalVideoMedia videoMedia)
        {  
			VideoCategory videoCategory = manager.VideoCategoryDict () [MediaType.LOCAL_VIDEO];
			videoCategory.UpdateVideo (videoMedia);
			VideoFolder  videoFolder = manager.GetFolderFromVideo (videoMedia);
			videoFolder.UpdateVideo (videoMedia);														   
        }

        public void OnSearchCompleted()
        {
			manager.IsSearching = false;		
        }

        /// <summary>
        /// Publishes every video first, so that the reported count includes them. It then sends the
        /// same event with the manager's total, the VR SDK and the device type to Unity Analytics
        /// and to Answers.
        /// </summary>
        public void OnGetVideosCompleted(List<LocalVideoMedia> videoMedias)
        {
			foreach (LocalVideoMedia videoMedia in videoMedias) {
				OnPublishVideoMedia (videoMedia);
			}

            var eventValues = new Dictionary<string, object>();
            eventValues.Add("video_count", manager.CurrentVideoCount());
            eventValues.Add("sdk", ClientDeviceUtils.GetVRSDKType());
            eventValues.Add("device", ClientDeviceUtils.GetDeviceType());
            Analytics.CustomEvent(TrackingDataEventType.VIDEO_LOADED, eventValues);

            var attributes = new Dictionary<string, object>();
            attributes.Add("video_count", manager.CurrentVideoCount());
            attributes.Add("sdk", ClientDeviceUtils.GetVRSDKType());
            attributes.Add("device", ClientDeviceUtils.GetDeviceType());
            Answers.LogCustom(TrackingDataEventType.VIDEO_LOADED, attributes);
        }

        /*
         * GenerateIntentVideoByPath
         */ 
		public bool GenerateIntentVideoByPath(string intentVideoPath){
			if (string.IsNullOrEmpty (intentVideoPath)) {
				return false;
			}
			int lastIndex = intentVideoPath.LastIndexOf ('/');
			string name = intentVideoPath.Substring (lastIndex + 1);
			LocalVideoMedia videoMedia = new LocalVideoMedia ();
			videoMedia.Id = System.Guid.NewGuid ().ToString ();
			videoMedia.Name = name;
			videoMedia.ParentPath = intentVideoPath.Substring (0, lastIndex + 1);
			manager.IntentVideo = videoMedia;
			return true;
		}

        /// <summary>
        /// Only starts the refresh and sets IsSearching; completion is signalled later through
        /// OnSearchCompleted, not by this coroutine ending.
        /// </summary>
        public IEnumerator RefreshLocalVideo(){
            DataServicePluginInstance.StartRefresh();
			manager.IsSearching = true;
           yield return null;
        }

        public IEnumerator LoadingLocalVideo(){
			DataServicePluginInstance.GetVideosByCallback ();
            yield return null;
        }
    }
}
