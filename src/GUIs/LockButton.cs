using UnityEngine;

namespace VRPlayer.GUIs {
    /// <summary>
    /// BaseScene hands it the main camera.
    /// </summary>
    public class LockButton : MonoBehaviour {
        public Transform gvrMainCameraRectTransform;
    }
}
