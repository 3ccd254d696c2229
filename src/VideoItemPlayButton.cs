/*
 * A play button on a video tile grows slightly while gazed at and shrinks back when the gaze
 * leaves. A click stores the tile's video index in VideoSourceManager, fades the camera out, and
 * loads the video player scene once the fade completes. The owning tile supplies the fade and the
 * index through the setters.
 */
using UnityEngine;
using VRStandardAssets.Utils;

public class VideoItemPlayButton : MonoBehaviour {

	private const float CAMERA_FADE_DURATION = 1f;
	private const float SCALE_ORG_VALUE = 0.5f;
	private const float SCALE_MAX_VALUE = 0.6f;
	private const float SCALE_CHANGE_SPEED = 0.01f;

	private VRInteractiveItem vrInteractiveItem;
	private VRCameraFade vrCameraFade;
	private int videoIndex;

	void OnEnable() {
		vrInteractiveItem = GetComponent<VRInteractiveItem>();
		vrInteractiveItem.OnClick += HandleClick;
	}

	void OnDisable() {
		vrInteractiveItem.OnClick -= HandleClick;
	}

	public void SetVRCameraFade(VRCameraFade fade) {
		this.vrCameraFade = fade;
	}

	public void SetMediaVideoIndex(int index) {
		this.videoIndex = index;
	}

	/// <summary>
	/// Null until OnEnable has run; MainMenuVideoItem checks for that before reading IsOver.
	/// </summary>
	public VRInteractiveItem GetVRInteractiveItem {
		get {
			return this.vrInteractiveItem;
		}
	}

	protected void HandleClick() {
		// A click is ignored when no fade is set or a fade is running, so repeated clicks cannot
		// subscribe the scene loader twice.
		if (vrCameraFade == null || vrCameraFade.IsFading) {
			return;
		}
		VRPlayer.Singleton<VRPlayer.MedaiPlayer.VideoSourceManager>.Instance.SetIndex(videoIndex);
        vrCameraFade.OnFadeComplete += VRPlayer.Utils.SceneUtils.LoadVideoPlayer;
        vrCameraFade.FadeOut(CAMERA_FADE_DURATION, false);
	}

	void Update() {
		float scaleX = transform.localScale.x;
		float scaleY = transform.localScale.y;
        if (vrInteractiveItem.IsOver) {
			// Scale grows by 0.01 per frame while both axes are at most 0.6, so it can end one
			// step past that, at about 0.61; shrinking likewise stops near 0.49. Z is always set
			// back to 1.
			if (scaleX <= SCALE_MAX_VALUE && scaleY <= SCALE_MAX_VALUE) {
				scaleX += SCALE_CHANGE_SPEED;
				scaleY += SCALE_CHANGE_SPEED;
				transform.localScale = new Vector3(scaleX, scaleY, 1);
			}
		} else {
			if (scaleX >= SCALE_ORG_VALUE && scaleY >= SCALE_ORG_VALUE) {
				scaleX -= SCALE_CHANGE_SPEED;
				scaleY -= SCALE_CHANGE_SPEED;
				transform.localScale = new Vector3(scaleX, scaleY, 1);
			}
		}
	}
}
