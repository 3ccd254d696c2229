/*
 * Models one playable video and keeps two per-video settings, playback position and render type,
 * in Unity PlayerPrefs under keys built from the video's Path. The LastWatched getter reads the
 * saved value on every access, and its setter clamps the value and writes it back. RenderType
 * caches its value in a field after the first read, and falls back to MONO and saves that when
 * nothing valid is stored. SetProjection and SetStereo rewrite the render type along one axis
 * while keeping the other, and go through the RenderType setter so the change is saved. Equality
 * and hashing use Path only, and the category and folder lists rely on that for their lookups.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using VRPlayer.Constants;
using VRPlayer.Utils;

namespace VRPlayer.DataModels
{
	/// <summary>
	/// Serializable so that JsonUtility can fill the public lowercase fields, including those
	/// inherited by FeaturedVideoMedia; the properties wrap these fields.
	/// </summary>
	[Serializable]
	public class BaseVideoMedia
	{
		public string id;
		public string name;
		public string thumbnailPath;
		public long duration;
		public string path;
		protected string currentSubtitle;
        public List<string> subtitles;
		/// <summary>
		/// Only a copy of the last value read from or written to PlayerPrefs; the getter overwrites
		/// it from storage on every access.
		/// </summary>
		private int lastWatched;
		/// <summary>
		/// Null until RenderType is first read or set; once it is non-null, the getter returns it
		/// without touching PlayerPrefs.
		/// </summary>
		protected string renderType;

		public BaseVideoMedia() {}

        public List<string> Subtitles {
            get {
                return subtitles;
            }
            set {
                subtitles = value;
            }
        }


        public TrackItem[] AudioTracks {
            get;
            set;
        }

        virtual public string CurrentSubtitle {
            get {
                return currentSubtitle;
            } 
            set {
                currentSubtitle = value;
            }
        }

        public string CurrentAudioTrack {
            get;
            set;
        }

        public Texture2D Thumbnail {
            get;
            set;
        }

		virtual public string Id
		{
			get { return id; }
			set { id = value; }
		}

		virtual public string Name
		{
			get { return name; }
			set { name = value; }
		}

		virtual public string ThumbnailPath
		{
			get { return thumbnailPath; }
			set { thumbnailPath = value; }
		}

		virtual public long Duration
		{
			get { return duration; }
			set { duration = value; }
		}

		virtual public string Path
		{
			get { return path; }
			set { path = value; }
		}

		/// <summary>
		/// PlayerPrefs key for the playback position: Path "/movies/a.mp4" gives
		/// "/movies/a.mp4:LastWatched". Because the key follows the virtual Path, items with the
		/// same path share one saved position, and a subclass whose Path changes reads a different
		/// key.
		/// </summary>
		virtual public string LastWatchedHashCode
		{
			get { return Path + ":LastWatched"; }
		}

		/// <summary>
		/// Same scheme for the saved render type: Path plus ":RenderType".
		/// </summary>
		virtual public string RenderTypeHashCode
		{
			get { return Path + ":RenderType"; }
		}

		public int LastWatched
		{
			get
			{
				// A missing key and an unparsable stored string both yield 0; only the unparsable
				// case is logged.
				if (PlayerPrefs.HasKey(LastWatchedHashCode))
				{
					String str = PlayerPrefs.GetString(LastWatchedHashCode);
					int num;
					if (int.TryParse(str, out num))
					{
						lastWatched = num;
					}
					else 
					{
						VRPlayer.Utils.DebugUtil.LogError("PlayerPrefs corrupted LastWatched: " + str);
						lastWatched = 0;
					}
				}
				else
				{
					lastWatched = 0;
				}
				return lastWatched;
			}
			set
			{
				// Clamped to [0, Duration]; with Duration 0 every value stores as 0. The
				// comparison is against the saved value, so a write that equals it is not
				// persisted again.
				var clampedValue = Math.Max(0, Math.Min(value, Duration));
				if (LastWatched != clampedValue)
				{
					// The cast cannot overflow: the clamped value is at least 0 and at most value,
					// which is an int.
					lastWatched = (int) clampedValue;
					PersistLastWatched();
				}
			}
		}

		public virtual string RenderType
		{
			get
			{
				// A cached value skips storage entirely, so once this instance has read it, later
				// PlayerPrefs writes to the same key by other instances are not seen here.
				if (renderType != null)
				{
					return renderType;
				}
				// default render type
				if (PlayerPrefs.HasKey(RenderTypeHashCode))
				{
					String str = PlayerPrefs.GetString(RenderTypeHashCode);
					// A stored value that VideoRenderType rejects is replaced by MONO and written
					// back, so this instance logs it only once and later reads find a valid value.
					if (VideoRenderType.IsValidValue(str))
					{
						renderType = str;
					}
					else 
					{
						VRPlayer.Utils.DebugUtil.LogError("VideoMedia bad PlayerPrefs value:" + str);
						renderType = VideoRenderType.MONO;
						PersistRenderType();
					}
				}
				else
				{
					renderType = VideoRenderType.MONO;
					PersistRenderType();
				}

				return renderType;
			}
			set
			{
				// Invalid values throw before anything changes. The comparison is against the
				// cached field, which is still null if the getter was never called, so the first
				// valid set always persists.
				if (!VideoRenderType.IsValidValue(value))
				{
					throw new ArgumentException("Setting invalid RenderType value:" + value);
				}
				if (value != renderType)
				{
					renderType = value;
					PersistRenderType();
				}
			}
		}

		protected void PersistRenderType()
		{
			PlayerPrefs.SetString(RenderTypeHashCode, renderType);
		}

		protected void PersistLastWatched()
		{
			PlayerPrefs.SetString(LastWatchedHashCode, lastWatched.ToString());
		}

		/// <summary>
		/// Maps the current render type to the one with the requested projection and the same
		/// stereo layout. For example, STEREO_SBS with _360 becomes PANORAMIC_STEREO_SBS, and
		/// ONE_EIGHTY_STEREO_OU with NONE becomes STEREO_OU. Any other projection value leaves the
		/// table null and nothing changes.
		/// </summary>
		public void SetProjection(VideoProjectionType projection) {
			Dictionary<string, string> changeRenderTypeDict = null;
			if(projection == VideoProjectionType.NONE) {
				changeRenderTypeDict = new Dictionary<string, string>();
				changeRenderTypeDict.Add(VideoRenderType.MONO, VideoRenderType.MONO);
				changeRenderTypeDict.Add(VideoRenderType.STEREO_SBS, VideoRenderType.STEREO_SBS);
				changeRenderTypeDict.Add(VideoRenderType.STEREO_OU, VideoRenderType.STEREO_OU);
				changeRenderTypeDict.Add(VideoRenderType.PANORAMIC, VideoRenderType.MONO);
				changeRenderTypeDict.Add(VideoRenderType.PANORAMIC_STEREO_OU, VideoRenderType.STEREO_OU);
				changeRenderTypeDict.Add(VideoRenderType.PANORAMIC_STEREO_SBS, VideoRenderType.STEREO_SBS);
				changeRenderTypeDict.Add(VideoRenderType.ONE_EIGHTY, VideoRenderType.MONO);
				changeRenderTypeDict.Add(VideoRenderType.ONE_EIGHTY_STEREO_SBS, VideoRenderType.STEREO_SBS);
				changeRenderTypeDict.Add(VideoRenderType.ONE_EIGHTY_STEREO_OU, VideoRenderType.STEREO_OU);
			}
			if (projection == VideoProjectionType._180) {
				changeRenderTypeDict = new Dictionary<string, string>();
				changeRenderTypeDict.Add(VideoRenderType.MONO, VideoRenderType.ONE_EIGHTY);
				changeRenderTypeDict.Add(VideoRenderType.STEREO_SBS, VideoRenderType.ONE_EIGHTY_STEREO_SBS);
				changeRenderTypeDict.Add(VideoRenderType.STEREO_OU, VideoRenderType.ONE_EIGHTY_STEREO_OU);
				changeRenderTypeDict.Add(VideoRenderType.PANORAMIC, VideoRenderType.ONE_EIGHTY);
				changeRenderTypeDict.Add(VideoRenderType.PANORAMIC_STEREO_OU, VideoRenderType.ONE_EIGHTY_STEREO_OU);
				changeRenderTypeDict.Add(VideoRenderType.PANORAMIC_STEREO_SBS, VideoRenderType.ONE_EIGHTY_STEREO_SBS);
				changeRenderTypeDict.Add(VideoRenderType.ONE_EIGHTY, VideoRenderType.ONE_EIGHTY);
				changeRenderTypeDict.Add(VideoRenderType.ONE_EIGHTY_STEREO_SBS, VideoRenderType.ONE_EIGHTY_STEREO_SBS);
				changeRenderTypeDict.Add(VideoRenderType.ONE_EIGHTY_STEREO_OU, VideoRenderType.ONE_EIGHTY_STEREO_OU);
			}
			if (projection == VideoProjectionType._360) {
				changeRenderTypeDict = new Dictionary<string, string>();
				changeRenderTypeDict.Add(VideoRenderType.MONO, VideoRenderType.PANORAMIC);
				changeRenderTypeDict.Add(VideoRenderType.STEREO_SBS, VideoRenderType.PANORAMIC_STEREO_SBS);
				changeRenderTypeDict.Add(VideoRenderType.STEREO_OU, VideoRenderType.PANORAMIC_STEREO_OU);
				changeRenderTypeDict.Add(VideoRenderType.PANORAMIC, VideoRenderType.PANORAMIC);
				changeRenderTypeDict.Add(VideoRenderType.PANORAMIC_STEREO_OU, VideoRenderType.PANORAMIC_STEREO_OU);
				changeRenderTypeDict.Add(VideoRenderType.PANORAMIC_STEREO_SBS, VideoRenderType.PANORAMIC_STEREO_SBS);
				changeRenderTypeDict.Add(VideoRenderType.ONE_EIGHTY, VideoRenderType.PANORAMIC);
				changeRenderTypeDict.Add(VideoRenderType.ONE_EIGHTY_STEREO_SBS, VideoRenderType.PANORAMIC_STEREO_SBS);
				changeRenderTypeDict.Add(VideoRenderType.ONE_EIGHTY_STEREO_OU, VideoRenderType.PANORAMIC_STEREO_OU);
			}
			if (changeRenderTypeDict != null) {
				// Reading RenderType may first load or save the default. The indexer throws
				// KeyNotFoundException for a current value outside the nine keys, and the setter
				// saves only when the mapped value differs.
				RenderType = changeRenderTypeDict[RenderType];
			}
		}

		/// <summary>
		/// Counterpart of SetProjection that keeps the projection and swaps the stereo layout. For
		/// example, PANORAMIC with LeftRight becomes PANORAMIC_STEREO_SBS, and
		/// ONE_EIGHTY_STEREO_SBS with NONE becomes ONE_EIGHTY.
		/// </summary>
		public void SetStereo(VideoStereoType stereo) {
			Dictionary<string, string> changeRenderTypeDict = null;
			if(stereo == VideoStereoType.NONE) {
				changeRenderTypeDict = new Dictionary<string, string>();
				changeRenderTypeDict.Add(VideoRenderType.MONO, VideoRenderType.MONO);
				changeRenderTypeDict.Add(VideoRenderType.STEREO_SBS, VideoRenderType.MONO);
				changeRenderTypeDict.Add(VideoRenderType.STEREO_OU, VideoRenderType.MONO);
				changeRenderTypeDict.Add(VideoRenderType.PANORAMIC, VideoRenderType.PANORAMIC);
				changeRenderTypeDict.Add(VideoRenderType.PANORAMIC_STEREO_OU, VideoRenderType.PANORAMIC);
				changeRenderTypeDict.Add(VideoRenderType.PANORAMIC_STEREO_SBS, VideoRenderType.PANORAMIC);
				changeRenderTypeDict.Add(VideoRenderType.ONE_EIGHTY, VideoRenderType.ONE_EIGHTY);
				changeRenderTypeDict.Add(VideoRenderType.ONE_EIGHTY_STEREO_SBS, VideoRenderType.ONE_EIGHTY);
				changeRenderTypeDict.Add(VideoRenderType.ONE_EIGHTY_STEREO_OU, VideoRenderType.ONE_EIGHTY);
			}
			if (stereo == VideoStereoType.LeftRight) {
				changeRenderTypeDict = new Dictionary<string, string>();
				changeRenderTypeDict.Add(VideoRenderType.MONO, VideoRenderType.STEREO_SBS);
				changeRenderTypeDict.Add(VideoRenderType.STEREO_SBS, VideoRenderType.STEREO_SBS);
				changeRenderTypeDict.Add(VideoRenderType.STEREO_OU, VideoRenderType.STEREO_SBS);
				changeRenderTypeDict.Add(VideoRenderType.PANORAMIC, VideoRenderType.PANORAMIC_STEREO_SBS);
				changeRenderTypeDict.Add(VideoRenderType.PANORAMIC_STEREO_OU, VideoRenderType.PANORAMIC_STEREO_SBS);
				changeRenderTypeDict.Add(VideoRenderType.PANORAMIC_STEREO_SBS, VideoRenderType.PANORAMIC_STEREO_SBS);
				changeRenderTypeDict.Add(VideoRenderType.ONE_EIGHTY, VideoRenderType.ONE_EIGHTY_STEREO_SBS);
				changeRenderTypeDict.Add(VideoRenderType.ONE_EIGHTY_STEREO_SBS, VideoRenderType.ONE_EIGHTY_STEREO_SBS);
				changeRenderTypeDict.Add(VideoRenderType.ONE_EIGHTY_STEREO_OU, VideoRenderType.ONE_EIGHTY_STEREO_SBS);
			}
			if (stereo == VideoStereoType.UpDown) {
				changeRenderTypeDict = new Dictionary<string, string>();
				changeRenderTypeDict.Add(VideoRenderType.MONO, VideoRenderType.STEREO_OU);
				changeRenderTypeDict.Add(VideoRenderType.STEREO_SBS, VideoRenderType.STEREO_OU);
				changeRenderTypeDict.Add(VideoRenderType.STEREO_OU, VideoRenderType.STEREO_OU);
				changeRenderTypeDict.Add(VideoRenderType.PANORAMIC, VideoRenderType.PANORAMIC_STEREO_OU);
				changeRenderTypeDict.Add(VideoRenderType.PANORAMIC_STEREO_OU, VideoRenderType.PANORAMIC_STEREO_OU);
				changeRenderTypeDict.Add(VideoRenderType.PANORAMIC_STEREO_SBS, VideoRenderType.PANORAMIC_STEREO_OU);
				changeRenderTypeDict.Add(VideoRenderType.ONE_EIGHTY, VideoRenderType.ONE_EIGHTY_STEREO_OU);
				changeRenderTypeDict.Add(VideoRenderType.ONE_EIGHTY_STEREO_SBS, VideoRenderType.ONE_EIGHTY_STEREO_OU);
				changeRenderTypeDict.Add(VideoRenderType.ONE_EIGHTY_STEREO_OU, VideoRenderType.ONE_EIGHTY_STEREO_OU);
			}
			if (changeRenderTypeDict != null) {
				RenderType = changeRenderTypeDict[RenderType];
			}
		}

		public bool IsStereoRenderType
		{
			get
			{
				// True for the six side-by-side or over-under values; each read of RenderType here
				// can trigger the default load and save described above.
				return (RenderType == VideoRenderType.STEREO_SBS
						|| RenderType == VideoRenderType.STEREO_OU
						|| RenderType == VideoRenderType.PANORAMIC_STEREO_OU
						|| RenderType == VideoRenderType.PANORAMIC_STEREO_SBS
						|| RenderType == VideoRenderType.ONE_EIGHTY_STEREO_SBS
						|| RenderType == VideoRenderType.ONE_EIGHTY_STEREO_OU);
			}
		}

        /// <summary>
        /// Stores the list and sets CurrentSubtitle to the first entry whose
        /// StringUtils.GetBriefFileName result equals that of Name; with a null list or no match,
        /// CurrentSubtitle keeps its previous value.
        /// </summary>
        public void InitSubtitle(List<string> subtitles){
            Subtitles = subtitles;
            if (Subtitles != null) {
                foreach(string subtitle in Subtitles){
                    if(StringUtils.GetBriefFileName(subtitle).Equals(StringUtils.GetBriefFileName(Name))){
                        CurrentSubtitle = subtitle;
                        break;
                    }
                }
            }
        }

		/*
		 * Equality and hash code
		 * 
		 * Unique VideoMedia is defined by its path.
		 */
		
		public override int GetHashCode()
		{
			// Hashes only Path, so that items Equals treats as equal also hash alike; a null Path
			// gives 0 before the multiply.
			int hash = Path != null ? Path.GetHashCode() : 0;
			return 31 * hash;
		}

		/// <summary>
		/// Two items are equal when they are the same reference, when both have a null Path, or
		/// when their Path strings match. The runtime type is not compared, so a local and a
		/// featured item with the same path are equal.
		/// </summary>
		public override bool Equals(object o) {
		    if (this == o) return true;
		    BaseVideoMedia baseVideoMedia = o as BaseVideoMedia;
		    if (baseVideoMedia == null) return false;

            if (Path != null ? !Path.Equals(baseVideoMedia.Path) : baseVideoMedia.Path != null) {
                return false;
            }

            return true;
		}
	}
}
