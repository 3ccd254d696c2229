using System;
using System.Collections.Generic;
using UnityEngine;
using VRPlayer.DataModels;

namespace VRPlayer.MedaiPlayer
{
    /// <summary>
    /// Holds every video by category and folder, the data services that fill them, and what the
    /// main menu currently shows.
    /// </summary>
    public class VideoSourceManager : Singleton<VideoSourceManager>
    {
        private readonly Dictionary<MediaType, VideoCategory> videoCategoryDict = new Dictionary<MediaType, VideoCategory>();
        private readonly Dictionary<MediaType, List<VideoFolder>> videoFolderDict = new Dictionary<MediaType, List<VideoFolder>>();

        /// <summary>
        /// Every category is present from the start, with no videos and no folders.
        /// </summary>
        void Awake()
        {
            foreach (MediaType mediaType in Enum.GetValues(typeof(MediaType)))
            {
                videoCategoryDict.Add(mediaType, new VideoCategory());
                videoFolderDict.Add(mediaType, new List<VideoFolder>());
            }
        }

        public LocalDataService LocalDataService { get; set; }
        public FeaturedDataService SampleDataService { get; set; }
        public AirPlayDataService AirPlayDataService { get; set; }
        public NoviceHelpDataService NoviceHelpDataService { get; set; }

        public bool IsSearching { get; set; }
        public BaseVideoMedia IntentVideo { get; set; }
        public BaseVideoMedia NoviceHelpVideo { get; set; }
        public OutsideChain OutsideChain { get; set; }
        public LocalVideoMedia OutsideChainVideo { get; set; }

        public MediaType CurrentCategory { get; set; }
        public VideoFolder CurrentFolder { get; set; }
        public VideoBrowseStyle BrowseStyle { get; set; }

        /// <summary>
        /// The video chosen with SetIndex, for the VideoPlayer scene.
        /// </summary>
        public BaseVideoMedia CurrentVideo { get; private set; }

        public Dictionary<MediaType, VideoCategory> VideoCategoryDict()
        {
            return videoCategoryDict;
        }

        public void AddVideoToCategory(BaseVideoMedia videoMedia, MediaType mediaType)
        {
            videoCategoryDict[mediaType].AddVideo(videoMedia);
        }

        public List<VideoFolder> GetFolders(MediaType mediaType)
        {
            return videoFolderDict[mediaType];
        }

        /// <summary>
        /// The folder of the video's directory under the video's category, made when new. The
        /// directory is Path up to its last slash; the folder name is its last segment.
        /// </summary>
        public VideoFolder GetFolderFromVideo(BaseVideoMedia videoMedia)
        {
            string pathName = videoMedia.Path.Substring(0, videoMedia.Path.LastIndexOf('/') + 1);
            List<VideoFolder> folders = GetFolders(GetMediaType(videoMedia));
            VideoFolder videoFolder = folders.Find(folder => folder.PathName == pathName);
            if (videoFolder == null)
            {
                string trimmed = pathName.TrimEnd('/');
                videoFolder = new VideoFolder(pathName, trimmed.Substring(trimmed.LastIndexOf('/') + 1));
                folders.Add(videoFolder);
            }
            return videoFolder;
        }

        private static MediaType GetMediaType(BaseVideoMedia videoMedia)
        {
            if (videoMedia is AirPlayVideoMedia)
            {
                return MediaType.AIR_PLAY_VIDEO;
            }
            if (videoMedia is FeaturedVideoMedia)
            {
                return MediaType.FEATURED_VIDEO;
            }
            return MediaType.LOCAL_VIDEO;
        }

        /// <summary>
        /// True while the menu lists folders: folder style at the top of a category that has them.
        /// Featured videos have no folders.
        /// </summary>
        public bool IsFolderList()
        {
            return BrowseStyle == VideoBrowseStyle.FolderStyle && CurrentFolder == null
                && CurrentCategory != MediaType.FEATURED_VIDEO;
        }

        /// <summary>
        /// Featured: the videos GetFeaturedVideoAtIndex serves; inside a folder: its videos;
        /// otherwise the category's videos.
        /// </summary>
        public List<BaseVideoMedia> CurrentVideoList()
        {
            if (CurrentCategory == MediaType.FEATURED_VIDEO)
            {
                List<BaseVideoMedia> featuredVideos = new List<BaseVideoMedia>();
                int count = SampleDataService == null ? 0 : SampleDataService.GetCurrentPageFeaturedVideoCount();
                for (int i = 0; i < count; i++)
                {
                    featuredVideos.Add(SampleDataService.GetFeaturedVideoAtIndex(i));
                }
                return featuredVideos;
            }
            if (BrowseStyle == VideoBrowseStyle.FolderStyle && CurrentFolder != null)
            {
                return CurrentFolder.VideoMediaList;
            }
            return videoCategoryDict[CurrentCategory].VideoMediaList;
        }

        public int CurrentVideoCount()
        {
            return CurrentVideoList().Count;
        }

        /// <summary>
        /// What the menu shows: the folders while IsFolderList, else the videos.
        /// </summary>
        public int CurrentItemCount()
        {
            return IsFolderList() ? GetFolders(CurrentCategory).Count : CurrentVideoCount();
        }

        public void SetIndex(int index)
        {
            CurrentVideo = CurrentVideoList()[index];
        }
    }
}
