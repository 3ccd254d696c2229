/*
 * Switches the main menu among its local, featured and AirPlay categories. Awake refuses to
 * continue with any wired field missing, and OnEnable and OnDisable pair up the tab click
 * handlers. Start selects the local category, and it begins connecting when a server was loaded
 * but is not yet connected. Every selection goes through SelectCategory, which updates the shared
 * VideoSourceWrapper, clears the folder and swaps the empty-list text. It then starts any loading
 * the category needs as a coroutine on this object and rebuilds the canvas at once.
 */
using UnityEngine;
using VRPlayer.Constants;
using VRPlayer.DataModels;
using VRPlayer.MedaiPlayer;
using VRPlayer.Scenes;
using VRStandardAssets.Utils;

namespace VRPlayer.GUIs {
    /// <summary>
    /// The local, featured and AirPlay tabs. A click selects the category, starts its loading
    /// when needed and reloads the canvas.
    /// </summary>
    public class CategoryController : MonoBehaviour {
        /// <summary>
        /// The scene builder or the editor sets these. Awake throws MissingComponentException if
        /// any of the six is null, so later methods use them unchecked.
        /// </summary>
        public VRInteractiveItem localVideoTab;
        public VRInteractiveItem featuredVideoTab;
        public VRInteractiveItem airPlayVideoTab;
        public MainMenuScene mainMenuScene;
        public MainMenuCanvas mainMenuCanvas;
        public GameObject folderTitle;

        private void Awake() {
            if (localVideoTab == null || featuredVideoTab == null || airPlayVideoTab == null) {
                throw new MissingComponentException("Category tabs not attached!");
            }
            if (mainMenuScene == null) {
                throw new MissingComponentException("MainMenuScene not attached!");
            }
            if (mainMenuCanvas == null) {
                throw new MissingComponentException("MainMenuCanvas not attached!");
            }
            if (folderTitle == null) {
                throw new MissingComponentException("FolderTitle not attached!");
            }
        }

        /// <summary>
        /// Handlers are added here and removed in OnDisable. A disabled bar therefore ignores
        /// clicks, and re-enabling it does not add a handler twice.
        /// </summary>
        void OnEnable() {
            localVideoTab.OnClick += HandleLocalVideoClick;
            featuredVideoTab.OnClick += HandleFeaturedVideoClick;
            airPlayVideoTab.OnClick += HandleAirPlayVideoClick;
        }

        void OnDisable() {
            localVideoTab.OnClick -= HandleLocalVideoClick;
            featuredVideoTab.OnClick -= HandleFeaturedVideoClick;
            airPlayVideoTab.OnClick -= HandleAirPlayVideoClick;
        }

        /// <summary>
        /// Starts on the local category, and connects to the server given at launch so that the
        /// PC push can arrive.
        /// </summary>
        private void Start() {
            SelectCategory(MediaType.LOCAL_VIDEO);
            AirPlayDataService airPlayDataService = VideoSourceWrapper.Instance.AirPlayDataService;
            // Start only connects. It does not refresh data for a connection that already exists.
            if (!airPlayDataService.AirPlayConnected() && !string.IsNullOrEmpty(airPlayDataService.LoadedAirPlayServer)) {
                StartCoroutine(airPlayDataService.ConnectToServer(airPlayDataService.LoadedAirPlayServer));
            }
        }

        private void HandleLocalVideoClick() {
            PluginUtils.Umeng.Event(UmengEventType.UNITY_CLICK_LOCAL_VIDEO);
            SelectCategory(MediaType.LOCAL_VIDEO);
        }

        private void HandleFeaturedVideoClick() {
            PluginUtils.Umeng.Event(UmengEventType.UNITY_CLICK_FEATURED_VIDEO);
            SelectCategory(MediaType.FEATURED_VIDEO);
        }

        private void HandleAirPlayVideoClick() {
            PluginUtils.Umeng.Event(UmengEventType.UNITY_CLICK_AIRPLAYER);
            SelectCategory(MediaType.AIR_PLAY_VIDEO);
        }

        private void SelectCategory(MediaType category) {
            VideoSourceWrapper wrapper = VideoSourceWrapper.Instance;
            wrapper.SetCurrentCategory(category);
            // The folder is cleared on every selection, even when the current tab is clicked
            // again, so the menu returns to the category's top level.
            wrapper.SetCurrentFolder(null);
            if (category == MediaType.LOCAL_VIDEO) {
                mainMenuScene.ChangeLocalEmptyVideoText();
            }
            else if (category == MediaType.FEATURED_VIDEO) {
                mainMenuScene.ChangeFeaturedEmptyVideoText();
                // Featured data is requested only while it has not loaded. Later clicks reuse what
                // arrived.
                if (!wrapper.SampleDataService.IsLoadedFeatured) {
                    StartCoroutine(wrapper.SampleDataService.RequestFeatureData());
                }
            }
            else {
                mainMenuScene.ChangeAirPlayEmptyVideoText();
                AirPlayDataService airPlayDataService = wrapper.AirPlayDataService;
                // When connected, the list is refreshed. When not connected but a server was
                // loaded, it connects. When neither holds, nothing is loaded and the empty text
                // stays.
                if (airPlayDataService.AirPlayConnected()) {
                    StartCoroutine(airPlayDataService.RefreshAirplayData());
                }
                else if (!string.IsNullOrEmpty(airPlayDataService.LoadedAirPlayServer)) {
                    StartCoroutine(airPlayDataService.ConnectToServer(airPlayDataService.LoadedAirPlayServer));
                }
            }
            // The canvas reloads right away with whatever data is present. Coroutines that finish
            // later change the item count, and MainMenuCanvas.Update reloads again then.
            mainMenuCanvas.ReloadingItems();
        }

        public void RenderFolderStyleUI() {
            // The folder title is shown only in folder style and hidden in flat style.
            folderTitle.SetActive(true);
        }

        public void RenderFlatStyleUI() {
            folderTitle.SetActive(false);
        }
    }
}
