/*
 * Shows one folder tile in the main menu: a grid of thumbnail slots, the folder's shortened name,
 * and a cover panel that fades in while the tile is gazed at. Awake finds the UI parts and fills
 * each slot with the default icon. SetVideoFolder must then supply the folder before the first
 * Update, because Update reads its video list every frame. Update starts at most one thumbnail
 * load per frame and drives the pop and fade effects from the hover state. A click makes the
 * folder current in VideoSourceWrapper and asks the enclosing MainMenuCanvas to rebuild its items.
 */
using Fabric.Crashlytics;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using VRPlayer.DataModels;
using VRPlayer.MedaiPlayer;
using VRPlayer.Utils;
using VRStandardAssets.Utils;

namespace VRPlayer.GUIs {
    /// <summary>
    /// Folder item base.
    /// </summary>
    public class MainMenuFolderItem : MainMenuBaseItem {
        private const int CUBE_SIZE = 3;
        private const float COVER_PANEL_ALPHA = 0.7f;
        private const float COVER_TITLE_ALPHA = 1.0f;
        private const float PANEL_ALPHA_CHANGE_SPEED = 0.01f;
        private const float TITLE_ALPHA_CHANGE_SPEED = 0.05f;
        private const int FOLDER_TITLE_MAX_LENGTH = 25;
        private VideoFolder videoFolder;
        public Texture2D defaultIconTexture;
        public MeshRenderer[] thumbnailRenders;
        private VRInteractiveItem vrInteractiveItem;
        private Image coverPanel;
        private Text nameTitle;
        /// <summary>
        /// True while a pop up or pop back has started for the current hover state; Update clears
        /// it when the hover state changes, so the opposite movement can begin.
        /// </summary>
        private bool isPlayingHoverAnimation;
        private bool wasHovered;
        private bool loadFolderTitleFinish;
        /// <summary>
        /// Index of the next video whose thumbnail load will start; each load claims its index by
        /// post-incrementing this.
        /// </summary>
        private int loadedIndex = 0;
        
        private void Awake() {
            if (thumbnailRenders == null) {
                throw new MissingComponentException("ThumbnailRenders not attached!");
            }
            if (defaultIconTexture == null) {
                throw new MissingComponentException("DefaultIconTexture not attached!");
            }

            // The search starts at this object itself, so the first Image found, which becomes the
            // cover panel, may be on the tile root rather than on a child.
            Image[] images = GetComponentsInChildren<Image>();
            if (images.Length < 1) {
                throw new MissingComponentException("Missing panel image!");
            }
            coverPanel = images[0];

            // Passing true includes inactive children; this matters because Update switches the
            // title off whenever it fades out.
            Text[] texts = GetComponentsInChildren<Text>(true);
            if (texts.Length < 1) {
                throw new MissingComponentException("Missing cover text!");
            }
            nameTitle = texts[0];

            foreach (MeshRenderer render in thumbnailRenders) {
                // Renderer.material gives each renderer its own material instance, so setting the
                // texture here leaves other tiles that share the asset unchanged.
                render.material.mainTexture = defaultIconTexture;
                render.material.color = Color.white;
            }
        }

        void OnEnable() {
            vrInteractiveItem = GetComponent<VRInteractiveItem>();
            vrInteractiveItem.OnClick += HandleClick;
        }

        void OnDisable() {
            vrInteractiveItem.OnClick -= HandleClick;
        }

        /// <summary>
        /// Set folder, update folder title and thumbnails
        /// </summary>
        public void SetVideoFolder(VideoFolder folder) {
            videoFolder = folder;
            if (!loadFolderTitleFinish) {
                // Folder names are URL-escaped, so they are unescaped before being cut to 25
                // characters for display.
                nameTitle.text = StringUtils.GetTitleAbbreviate(Uri.UnescapeDataString(videoFolder.FolderName),
                    FOLDER_TITLE_MAX_LENGTH);
            }
        }

        private IEnumerator UpdateThumbnail() {
            // The index is claimed before the first yield, so loads started on consecutive frames
            // land in distinct slots even while earlier ones are still waiting.
            int index = loadedIndex++;
            BaseVideoMedia videoMedia = videoFolder.VideoMediaList[index];
            if (videoMedia.ThumbnailPath != null && !String.Empty.Equals(videoMedia.ThumbnailPath)) {
                string path = videoMedia.ThumbnailPath;
                // Only local paths are fetched, as file URLs; for http and https paths the slot
                // gets whatever Thumbnail the media already holds.
                if (path != string.Empty && !path.StartsWith("http://") && !path.StartsWith("https://")) {
                    WWW www = new WWW("file://" + path);
                    yield return www;

                    // If reading the texture fails, the error goes to Crashlytics and the debug
                    // log, and the slot then shows the media's earlier Thumbnail value.
                    try {
                        videoMedia.Thumbnail = www.texture;
                    }
                    catch (Exception e) {
                        Crashlytics.Log("Exception when reading texture from WWW:" + path + " exception:" + e.ToString());
                        Crashlytics.RecordCustomException("WWWTextureException", string.Empty, string.Empty + e);
                        DebugUtil.LogError("Unable to read www texture from file: " + path + " exception:" + e);
                    }
                    www.Dispose();
                }

                // Update starts a load only for an index that has a slot.
                thumbnailRenders[index].material.mainTexture = videoMedia.Thumbnail;
            }
        }

        void Update() {
            // Clears the flag when IsOver differs from last frame's value; for example, if the
            // gaze leaves in the middle of a pop up, the pop back can start at once.
            isPlayingHoverAnimation &= vrInteractiveItem.IsOver == wasHovered;

            // Starts one thumbnail load per frame while unloaded slots remain; loadedIndex advances
            // as each load starts, so every video is loaded once, into its own slot, and one
            // without a thumbnail leaves its slot at the default icon.
            if (loadedIndex < videoFolder.VideoMediaList.Count &&
                loadedIndex < thumbnailRenders.Length) {
                StartCoroutine(UpdateThumbnail());
            }

            if (vrInteractiveItem.IsOver) {
                // The tile pops forward only while its z is above -0.5 and pops back only while z
                // is below 0; the flag limits each movement to one start per hover change.
                if (gameObject.transform.position.z > -0.5f && !isPlayingHoverAnimation) {
                    isPlayingHoverAnimation = true ;
                    OnPopUp(gameObject.transform.position.z);
                }

                // The title is turned back on before its fade-in, because the un-hovered branch
                // switches it off once it is nearly transparent.
                if (!nameTitle.gameObject.activeSelf) {
                    nameTitle.gameObject.SetActive(true);
                }
                
                // On each hovered frame below its target, the panel alpha is raised toward 0.7 in
                // steps of 0.01 and the title alpha toward 1 in steps of 0.05, so the title
                // reaches full opacity sooner.
                if (coverPanel.color.a < COVER_PANEL_ALPHA) {
                    UIUtils.ChangeImageAlpha(coverPanel, PANEL_ALPHA_CHANGE_SPEED);
                }
                if (nameTitle.color.a < COVER_TITLE_ALPHA) {
                    UIUtils.ChangeTextAlpha(nameTitle, TITLE_ALPHA_CHANGE_SPEED);
                }

            } else {
                if (gameObject.transform.position.z < 0 && !isPlayingHoverAnimation) {
                    isPlayingHoverAnimation = true;
                    OnPopBack(gameObject.transform.position.z);
                }
                
                if (coverPanel.color.a > 0.0f) {
                    UIUtils.ChangeImageAlpha(coverPanel, -PANEL_ALPHA_CHANGE_SPEED);
                }
                if (nameTitle.color.a > 0.0f) {
                    UIUtils.ChangeTextAlpha(nameTitle, -TITLE_ALPHA_CHANGE_SPEED);
                }

                // This is checked on every un-hovered frame after the fade step; once alpha drops
                // below 0.01 the title is turned off.
                if (nameTitle.color.a < 0.010f) {
                    nameTitle.gameObject.SetActive(false);
                }
            }

            // Stored so that the next frame can detect a change in hover state.
            wasHovered = vrInteractiveItem.IsOver;
        }

        protected void HandleClick() {
            VideoSourceWrapper.Instance.SetCurrentFolder(videoFolder);

            {
                // The canvas is looked up on each click; if no canvas sits above this tile, the
                // folder is still made current but nothing is reloaded.
                MainMenuCanvas mainMenuCanvas = GetComponentInParent<MainMenuCanvas>();
                if (mainMenuCanvas == null) {
                    return;
                }
                mainMenuCanvas.ReloadingItems();
            }
        }
    }
}
