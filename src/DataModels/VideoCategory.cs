/*
 * Holds one media category: a flat list of videos and, for the featured category, a map from each
 * category to its video list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VRPlayer.DataModels {
	public class VideoCategory {

		public VideoCategory() {
			VideoMediaList = new List<BaseVideoMedia> ();
			FeaturedCatgoriesDict = new Dictionary<FeaturedCategory, List<BaseVideoMedia>> ();
		}

		/**
		 * FEATURE_CATEGORY({"id":0,"name":"特色"}) --> List<Video>
		 */
		public Dictionary<FeaturedCategory, List<BaseVideoMedia>> FeaturedCatgoriesDict {
			get;
			private set;
		}

		/**
		 * All
		 */
		public  List<BaseVideoMedia> VideoMediaList{
			get; 
			private set;
		}

		/// <summary>
		/// Contains uses BaseVideoMedia.Equals, so a duplicate here means the same Path.
		/// </summary>
		public void AddVideo(BaseVideoMedia videoMedia) {
			if (!VideoMediaList.Contains (videoMedia)) {
				VideoMediaList.Add (videoMedia);
			}
		}

		public void UpdateVideo(BaseVideoMedia videoMedia) {
			// IndexOf also matches by Path and returns -1 when nothing matches, which skips the
			// update. Only the thumbnail and duration are copied onto the stored instance.
			int index = VideoMediaList.IndexOf (videoMedia);
			if (index >= 0 && index < VideoMediaList.Count) {
				VideoMediaList [index].ThumbnailPath = videoMedia.ThumbnailPath;
				VideoMediaList [index].Thumbnail = videoMedia.Thumbnail;
				VideoMediaList [index].Duration = videoMedia.Duration;
			}
		}

		/// <summary>
		/// Drops repeated paths within the batch; Dictionary.Add throws ArgumentException if the
		/// same FeaturedCategory instance is added twice.
		/// </summary>
		public void AddFeaturedCategoryAndVideos(FeaturedCategory featured, List<FeaturedVideoMedia> videos){
			List<BaseVideoMedia> videoMedias = new List<BaseVideoMedia>();
			foreach (FeaturedVideoMedia v in videos) {
				if (!videoMedias.Contains (v)) {
					videoMedias.Add (v);
				}
			}
			FeaturedCatgoriesDict.Add (featured, videoMedias);
		}
	}
}
