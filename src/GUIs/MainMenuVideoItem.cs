/*
 * Shows one video tile: a thumbnail on the first thumbnail renderer, a name shortened to two
 * lines, the duration, and a play button, with cover and text fading in while the tile or its play
 * button is gazed at. SetMediaVideo fills the tile, and SetVRCameraFade and SetMediaVideoIndex
 * pass on what the play button needs to start playback. When IsAutoRefreshTumbnail is set, Update
 * starts a delayed coroutine that loads a missing thumbnail through WWW into the media object and
 * then refreshes the texture and duration. StopUpdateThumbnail cancels that work and disposes any
 * request still in flight through the shared www field.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using VRPlayer.DataModels;
using VRPlayer.Utils;
using VRStandardAssets.Utils;

namespace VRPlayer.GUIs {
    /// <summary>
    /// Video item 
    /// </summary>
    public class MainMenuVideoItem : MainMenuBaseItem {
        /// <summary>
        /// Seconds the refresh coroutine waits before it loads a thumbnail.
        /// </summary>
        private const float LOAD_THUMBNAIL_MAX_VALUE = 1.5f;
        private const float COVER_PANEL_ALPHA = 1f;
        private const float COVER_TITLE_ALPHA = 1f;
        private const float THUMBNAIL_ALPHA = 1f;
        private const float PANEL_ALPHA_CHANGE_SPEED = 0.3f;
        private const float TITLE_ALPHA_CHANGE_SPEED = 0.05f;
        private const float THUMBNAIL_ALPHA_CHANGE_SPEED = 0.02f;
        private const int VIDEO_TITLE_MAX_LENGTH_IN_ONE_LINE = 25;
        private const int VIDEO_TITLE_MAX_LENGTH_IN_TWO_LINE = 40;
        /// <summary>
        /// Durations are held in milliseconds and shown as whole seconds.
        /// </summary>
        private const int MILLISECONDS_IN_SECOND = 1000;

        private VRInteractiveItem vrInteractiveItem;
        private BaseVideoMedia videoMedia;
        
        private bool isPlayingHoverAnimation;
        private bool wasHovered;

        public RawImage playButton;
        public Image coverPanel;
        public Text nameTitle;
        public Text durationTitle;
        public VideoItemPlayButton playButtonScript;
        /// <summary>
        /// Read by Update; the refresh coroutine clears it as soon as it starts, so each set gives
        /// at most one load attempt.
        /// </summary>
        public bool IsAutoRefreshTumbnail { get; set; }

        /// <summary>
        /// Check all properties need to be set.
        /// </summary>
		private void Awake() {
            if (coverPanel == null) {
                throw new MissingComponentException("CoverPanel not attached!");
            }
            if (nameTitle == null) {
                throw new MissingComponentException("NameTitle not attached!");
            }
            if (durationTitle == null) {
                throw new MissingComponentException("DurationTitle not attached!");
            }
            if (playButton == null) {
                throw new MissingComponentException("PlayButton not attached!");
            }
            if (playButtonScript == null) {
                throw new MissingComponentException("PlayButtonScript not attached!");
            }
        }

        public void SetVRCameraFade(VRCameraFade fade) {
            playButtonScript.SetVRCameraFade(fade);
        }

        public void SetMediaVideoIndex(int index) {
            playButtonScript.SetMediaVideoIndex(index);
        }

        public Material MeshRendererMaterial {
            get {
                // Renderer.material returns an instance owned by this renderer, so textures set
                // through this property affect only this tile.
                return thumbnailRenderers[0].material;
            }
        }

        /// <summary>
        /// Set the video media item to be showed.
        /// </summary>
        public void SetMediaVideo(BaseVideoMedia video) {
            // A later call with the same path leaves the tile untouched; the first call always
            // passes because videoMedia is still null.
            if (videoMedia != null && video.Path == videoMedia.Path) {
                return;
            }
            videoMedia = video;

            // With no Thumbnail yet, the renderer keeps its current texture, which may belong to a
            // video shown earlier on this tile.
            if (video.Thumbnail != null) {
                MeshRendererMaterial.mainTexture = video.Thumbnail;
            }
            // The unescaped name is cut to fit 25 characters on one line or 40 over two lines,
            // then trimmed.
            nameTitle.text = StringUtils.GetTitleAbbreviateForTwoLines(
                System.Uri.UnescapeDataString(video.Name), VIDEO_TITLE_MAX_LENGTH_IN_ONE_LINE,
                VIDEO_TITLE_MAX_LENGTH_IN_TWO_LINE).Trim();
            // The cast truncates, so a Duration of 125999 ms becomes 125 seconds before
            // formatting.
            durationTitle.text =
                StringUtils.GetMinSecFromSeconds((int)(video.Duration / MILLISECONDS_IN_SECOND)).Trim();
        }

        /// <summary>
        /// Held in a field rather than a local variable, so StopUpdateThumbnail can dispose a
        /// request that LoadImage has not finished.
        /// </summary>
        WWW www;

        /// <summary>
        /// Stops the load under way (also while it waits to start), disposing its request, and
        /// clearing the flag keeps Update from starting another.
        /// </summary>
        public void StopUpdateThumbnail() {
            StopAllCoroutines();
            if (www != null) {
                www.Dispose();
                www = null;
            }
            IsAutoRefreshTumbnail = false;
        }

        /// <summary>
        /// Load image from video thumbnail path.
        /// </summary>
        private IEnumerator LoadImage() {
            string path = videoMedia.ThumbnailPath;
            // Local paths need the file scheme; anything else, including http, https and the empty
            // string, goes to WWW as given.
            if (path != string.Empty && !path.StartsWith("http://") && !path.StartsWith("https://")) {
                www = new WWW("file://" + path);
            } else {
                www = new WWW(path);
            }
            yield return www;
            // On a WWW error the media's Thumbnail is left as it was, so another attempt can start
            // if the flag is set again.
            if (string.IsNullOrEmpty(www.error)) {
                videoMedia.Thumbnail = www.texture;
            }
            www.Dispose();
        }

        void OnEnable() {
            vrInteractiveItem = GetComponent<VRInteractiveItem>();
        }

        void OnDisable() {
        }

        private IEnumerator UpdateThumbnailAndDuration() {
            // The flag is cleared before the first yield, which stops Update from starting more
            // copies on the frames that follow.
            if(IsAutoRefreshTumbnail) {
                IsAutoRefreshTumbnail = false;
                yield return new WaitForSeconds(LOAD_THUMBNAIL_MAX_VALUE);

                // Yielding the IEnumerator runs LoadImage as a nested coroutine and resumes here
                // when it ends.
                yield return LoadImage();

                if (videoMedia.Thumbnail != null && videoMedia.ThumbnailPath != null
                    && !string.Empty.Equals(videoMedia.ThumbnailPath)) {
                    Texture thumbnail = videoMedia.Thumbnail;
                    MeshRendererMaterial.mainTexture = thumbnail;
                    // Yielding an ordinary object makes Unity resume the coroutine on the next
                    // frame.
                    yield return thumbnail;
                }

                // Only a changed string is written to the label.
                string expDuration = StringUtils.GetMinSecFromSeconds((int)(videoMedia.Duration / MILLISECONDS_IN_SECOND));
                if (durationTitle != null && durationTitle.text != expDuration) {
                    durationTitle.text = expDuration;
                }
            }
        }

        /// <summary>
        /// Applies an already loaded thumbnail and the duration at once, with no loading and no
        /// delay.
        /// </summary>
        public void UpdateThumbnailAndDuration(BaseVideoMedia video) {
            if (video.Thumbnail != null && video.ThumbnailPath != null
                    && !string.Empty.Equals(video.ThumbnailPath)) {
                MeshRendererMaterial.mainTexture = video.Thumbnail;
            }

            string expDuration = StringUtils.GetMinSecFromSeconds((int)(video.Duration / MILLISECONDS_IN_SECOND));
            if (durationTitle != null && durationTitle.text != expDuration) {
                durationTitle.text = expDuration;
            }
        }

        private void Update() {
            if (IsAutoRefreshTumbnail) {
                // A load starts only for media that has a path but no Thumbnail, and only while
                // the tile is active and enabled, since Unity cannot start a coroutine on an
                // inactive object.
                if (videoMedia.Thumbnail == null && 
                    videoMedia.ThumbnailPath != null && !string.Empty.Equals(videoMedia.ThumbnailPath) && isActiveAndEnabled) {
                    StartCoroutine(UpdateThumbnailAndDuration());
                }
                else if (videoMedia.Thumbnail != null) {
                    // Once a Thumbnail exists, it is applied again on every frame for as long as
                    // the flag stays set.
                    MeshRendererMaterial.mainTexture = videoMedia.Thumbnail;
                }
            }

            // Only the tile's own IsOver is tracked here, so moving the gaze between the tile and
            // its play button clears the flag, even though both count as hovering below.
            isPlayingHoverAnimation &= vrInteractiveItem.IsOver == wasHovered;
            if (vrInteractiveItem.IsOver || (playButtonScript.GetVRInteractiveItem != null && playButtonScript.GetVRInteractiveItem.IsOver)) {
                if (gameObject.transform.position.z > -0.5f && !isPlayingHoverAnimation) {
                    isPlayingHoverAnimation = true;
                    OnPopUp(gameObject.transform.position.z);
                }
                
                // Name and duration are switched on together, based on the name's state.
                if (!nameTitle.gameObject.activeSelf) {
                    nameTitle.gameObject.SetActive(true);
                    durationTitle.gameObject.SetActive(true);
                }
                
                if (!playButton.gameObject.activeSelf) {
                    playButton.gameObject.SetActive(true);
                }

                if (coverPanel.color.a < COVER_PANEL_ALPHA) {
                    // The panel fades in at 0.3 per step, much faster than the texts at 0.05; the
                    // play button reuses the title speed.
                    UIUtils.ChangeImageAlpha(coverPanel, PANEL_ALPHA_CHANGE_SPEED);
                }
                if (nameTitle.color.a < COVER_TITLE_ALPHA) {
                    UIUtils.ChangeTextAlpha(nameTitle, TITLE_ALPHA_CHANGE_SPEED);
                }
                if (durationTitle.color.a < COVER_TITLE_ALPHA) {
                    UIUtils.ChangeTextAlpha(durationTitle, TITLE_ALPHA_CHANGE_SPEED);
                }
                if (playButton.color.a < THUMBNAIL_ALPHA) {
                    UIUtils.ChangeRawImageAlpha(playButton, TITLE_ALPHA_CHANGE_SPEED);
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
                if (durationTitle.color.a > 0.0f) {
                    UIUtils.ChangeTextAlpha(durationTitle, -TITLE_ALPHA_CHANGE_SPEED);
                }

                if (nameTitle.color.a < 0.010f) {
                    nameTitle.gameObject.SetActive(false);
                    durationTitle.gameObject.SetActive(false);
                }

                if (playButton.color.a > 0.0f) {
                    UIUtils.ChangeRawImageAlpha(playButton, -TITLE_ALPHA_CHANGE_SPEED);
                }
                // The play button is hidden on every un-hovered frame, so the alpha step above
                // only lowers the value it starts from on the next hover.
                playButton.gameObject.SetActive(false);
                
            }
            wasHovered = vrInteractiveItem.IsOver;
        }
    }
}
