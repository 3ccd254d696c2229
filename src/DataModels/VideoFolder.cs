/*
 * Groups local videos under one folder, with the same Path-based de-duplication and update rules
 * as VideoCategory.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VRPlayer.DataModels {
	public class VideoFolder {
		public VideoFolder(string pathName, string folderName) {
			PathName = pathName;
			FolderName = folderName;

			VideoMediaList = new List<BaseVideoMedia> ();
		}

		public string PathName {
			get;
			private set;
		}

		public string FolderName {
			get;
			private set;
		}

		public  List<BaseVideoMedia> VideoMediaList {
			get;
			private set;
		}

		/// <summary>
		/// Finds the stored entry by Path and copies the thumbnail path, texture and duration into
		/// it; an item not in the list is ignored.
		/// </summary>
		public void UpdateVideo(BaseVideoMedia videoMedia) {
			int index = VideoMediaList.IndexOf (videoMedia);
			if (index >= 0 && index < VideoMediaList.Count) {
				VideoMediaList [index].ThumbnailPath = videoMedia.ThumbnailPath;
				VideoMediaList [index].Thumbnail = videoMedia.Thumbnail;
				VideoMediaList [index].Duration = videoMedia.Duration;
			}
		}

		public void AddVideo(BaseVideoMedia videoMedia) {
			if (!VideoMediaList.Contains (videoMedia)) {
				VideoMediaList.Add (videoMedia);
			}
		}
	}
}
