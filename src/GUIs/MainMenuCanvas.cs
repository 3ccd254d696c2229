/*
 * Lays out the main menu's tiles in a grid of four columns under this object. ReloadingItems
 * destroys the previous tiles and reads the category, folder and style from VideoSourceManager. It
 * then makes one folder tile per folder or one video tile per video. Update calls it whenever the
 * manager's item count differs from the count last loaded. That count starts at -1, so the first
 * frame always loads. AirPlay video tiles also start a coroutine that fills in their duration and
 * thumbnail once both downloads finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VRPlayer.DataModels;
using VRPlayer.MedaiPlayer;
using VRPlayer.Scenes;

namespace VRPlayer.GUIs {
    /// <summary>
    /// The main menu's tiles: one per folder at the top of folder style, else one per video of the
    /// current list. Reloads by itself when the item count changes, since data arrives later.
    /// </summary>
    public class MainMenuCanvas : MonoBehaviour {
        private const int COLUMNS = 4;
        private const float ITEM_WIDTH = 2.2f;
        private const float ITEM_HEIGHT = 1.6f;

        public GameObject videoItemPrefab;
        public GameObject folderItemPrefab;
        public MainMenuScene mainMenuScene;

        private readonly List<GameObject> items = new List<GameObject>();
        private int loadedItemCount = -1;

        private void Awake() {
            if (videoItemPrefab == null) {
                throw new MissingComponentException("VideoItemPrefab not attached!");
            }
            if (folderItemPrefab == null) {
                throw new MissingComponentException("FolderItemPrefab not attached!");
            }
            if (mainMenuScene == null) {
                throw new MissingComponentException("MainMenuScene not attached!");
            }
        }

        void Update() {
            // Only the count is compared, so a list whose contents change while its size stays the
            // same is not rebuilt here.
            if (VideoSourceManager.Instance.CurrentItemCount() != loadedItemCount) {
                ReloadingItems();
            }
        }

        public void ReloadingItems() {
            foreach (GameObject item in items) {
                // Destroy takes effect at the end of the frame, so old and new tiles briefly exist
                // together. The list is cleared now so later reloads do not destroy them again.
                Destroy(item);
            }
            items.Clear();

            VideoSourceManager manager = VideoSourceManager.Instance;
            loadedItemCount = manager.CurrentItemCount();
            if (manager.IsFolderList()) {
                List<VideoFolder> folders = manager.GetFolders(manager.CurrentCategory);
                for (int i = 0; i < folders.Count; i++) {
                    AddItem(folderItemPrefab, i).GetComponent<MainMenuFolderItem>().SetVideoFolder(folders[i]);
                }
            }
            else {
                List<BaseVideoMedia> videos = manager.CurrentVideoList();
                for (int i = 0; i < videos.Count; i++) {
                    MainMenuVideoItem videoItem = AddItem(videoItemPrefab, i).GetComponent<MainMenuVideoItem>();
                    videoItem.SetMediaVideo(videos[i]);
                    // Each video tile gets the scene's camera fade and its index in the current
                    // list.
                    videoItem.SetVRCameraFade(mainMenuScene.UsedCameraFade);
                    videoItem.SetMediaVideoIndex(i);
                    videoItem.IsAutoRefreshTumbnail = true;
                    if (manager.CurrentCategory == MediaType.AIR_PLAY_VIDEO) {
                        StartCoroutine(LoadLocalStreamingData(videoItem, videos[i]));
                    }
                }
            }
            // The empty text shows only when nothing was loaded, whether folders or videos.
            mainMenuScene.emptyVideoText.gameObject.SetActive(loadedItemCount == 0);
        }

        private GameObject AddItem(GameObject prefab, int index) {
            GameObject item = Instantiate(prefab);
            item.transform.SetParent(transform);
            item.transform.position = transform.position
                + new Vector3(index % COLUMNS * ITEM_WIDTH, -(index / COLUMNS) * ITEM_HEIGHT, 0);
            items.Add(item);
            return item;
        }

        /// <summary>
        /// The media server's tiles get their duration from its metadata and their thumbnail
        /// from the server.
        /// </summary>
        private IEnumerator LoadLocalStreamingData(MainMenuVideoItem videoItem, BaseVideoMedia video) {
            AirPlayDataService airPlayDataService = VideoSourceWrapper.Instance.AirPlayDataService;
            // The metadata is waited for before the thumbnail. A reload may destroy the tile
            // meanwhile, and a destroyed Unity object compares equal to null, which the check
            // below catches.
            yield return airPlayDataService.DownloadLocalStreamingMetadata(video);
            yield return airPlayDataService.CreateLocalStreamingThumbnail(video);
            if (videoItem != null) {
                videoItem.UpdateThumbnailAndDuration(video);
            }
        }
    }
}
