/*
 * A video file found on the device, identified by its folder and file name. Path is rebuilt from
 * ParentPath plus Name on every read, so ParentPath needs its trailing separator: "/movies/" +
 * "a.mp4".
 */
using System;

using UnityEngine;
using VRPlayer.Utils;

using VRPlayer.Constants;

namespace VRPlayer.DataModels
{
	/**
	 * 
	 * thumbnailUri is a file path!!
	 * 
	 */
	[Serializable]
	public class LocalVideoMedia : BaseVideoMedia
	{
		
		public string videoName;
		public string parentPath;
		public string hashValue;
		public long fileSize;

		/// <summary>
		/// Sets every value through the properties; Thumbnail starts null until a thumbnail update
		/// fills it in.
		/// </summary>
		public LocalVideoMedia(string id, string name, string parentPath, string thumbnailPath, string hashValue, long duration, long fileSize) {
			Id = id;
			this.Name = name;
			this.ParentPath = parentPath;
			Debug.Log (this.ParentPath);
			this.ThumbnailPath = thumbnailPath;
			this.HashValue = hashValue;
			this.FileSize = fileSize;
			this.Duration = duration;
			this.Thumbnail = null;
		}

        public LocalVideoMedia(){
            if(Subtitles != null){
                foreach(string subtitle in Subtitles){
                    if(StringUtils.GetBriefFileName(subtitle).Equals(StringUtils.GetBriefFileName(Name))){
                        CurrentSubtitle = subtitle;
                        break;
                    }
                }
            }
        }

		override public string Name
		{
			get { return base.Name; }
			set { base.Name = value; }
		}

		public string ParentPath
		{
			get { return parentPath; }
			set { parentPath = value; }
		}

		public string HashValue
		{
			get { return hashValue; }
			set { hashValue = value; }
		}

		public long FileSize
		{
			get { return fileSize; }
			set { fileSize = value; }
		}

		override public string Path
		{
			// Keys, equality and hashing all read Path through this getter, so changing Name or
			// ParentPath changes the item's identity and the PlayerPrefs keys for its saved
			// settings.
			get {
				path = ParentPath + this.Name;
				return path;
			}
			set { path = value; }
		}
	}
}
