/*
 * Keeps no state of its own: every member goes through the Manager property to
 * VideoSourceManager.Instance, reading or writing the browse style, category, folder, intent video
 * and data services held there. Awake fills the manager's four service slots first and only then
 * starts the coroutine that loads and afterwards refreshes the local videos. The browse style
 * setter also persists the choice, while category and folder changes stay in memory only.
 */
using System.Collections;
using UnityEngine;
using VRPlayer.Constants;
using VRPlayer.DataModels;

namespace VRPlayer.MedaiPlayer
{
    /// <summary>
    /// The scenes' way to the video sources: creates the manager's data services once, starts
    /// loading the device's videos, and keeps the browse state.
    /// </summary>
    public class VideoSourceWrapper : Singleton<VideoSourceWrapper>
    {
        /// <summary>
        /// Looked up on every use rather than cached, so the wrapper talks to whatever
        /// VideoSourceManager.Instance currently returns.
        /// </summary>
        private VideoSourceManager Manager
        {
            get { return VideoSourceManager.Instance; }
        }

        void Awake()
        {
            // Each service is built with the manager itself, and the slots are filled before the
            // coroutine starts because LoadLocalVideo reaches the local service through the
            // LocalDataService property, which reads the manager's slot.
            VideoSourceManager manager = Manager;
            manager.LocalDataService = new LocalDataService(manager);
            manager.SampleDataService = new FeaturedDataService(manager);
            manager.AirPlayDataService = new AirPlayDataService(manager);
            manager.NoviceHelpDataService = new NoviceHelpDataService(manager);
            StartCoroutine(LoadLocalVideo());
        }

        private IEnumerator LoadLocalVideo()
        {
            // RefreshLocalVideo is called only after this coroutine resumes from the first yield,
            // so the refresh comes after the initial load.
            yield return LocalDataService.LoadingLocalVideo();
            yield return LocalDataService.RefreshLocalVideo();
        }

        public LocalDataService LocalDataService
        {
            get { return Manager.LocalDataService; }
        }

        public FeaturedDataService SampleDataService
        {
            get { return Manager.SampleDataService; }
        }

        public AirPlayDataService AirPlayDataService
        {
            get { return Manager.AirPlayDataService; }
        }

        public NoviceHelpDataService NoviceHelpDataService
        {
            get { return Manager.NoviceHelpDataService; }
        }

        public OutsideChain OutsideChain
        {
            get { return Manager.OutsideChain; }
        }

        public bool IsFolderStyle()
        {
            return Manager.BrowseStyle == VideoBrowseStyle.FolderStyle;
        }

        public bool IsFlatStyle()
        {
            return Manager.BrowseStyle == VideoBrowseStyle.FlatStyle;
        }

        public VideoBrowseStyle GetVideoBrowseStyle()
        {
            return Manager.BrowseStyle;
        }

        /// <summary>
        /// Saved under BROWSE_STYLE_PREF_KEY as the enum's name, which LoadingScene reads back.
        /// </summary>
        public void SetVideoBrowseStyle(VideoBrowseStyle browseStyle)
        {
            Manager.BrowseStyle = browseStyle;
            PlayerPrefs.SetString(PlayerPrefKey.BROWSE_STYLE_PREF_KEY, browseStyle.ToString());
        }

        public MediaType GetCurrentCategory()
        {
            return Manager.CurrentCategory;
        }

        public void SetCurrentCategory(MediaType mediaType)
        {
            Manager.CurrentCategory = mediaType;
        }

        public VideoFolder GetCurrentFolder()
        {
            return Manager.CurrentFolder;
        }

        public void SetCurrentFolder(VideoFolder videoFolder)
        {
            Manager.CurrentFolder = videoFolder;
        }

        public bool IsIntentType()
        {
            return Manager.IntentVideo != null;
        }

        public void RequestOutsideChain()
        {
            // Started on this component, so the request coroutine is tied to the wrapper's
            // lifetime rather than to the service object.
            StartCoroutine(AirPlayDataService.RequestOutsideChain());
        }
    }
}
