using UnityEngine;

namespace VRPlayer.GUIs {
    /// <summary>
    /// The video controls; BaseScene hands it the reticle.
    /// </summary>
    public class VideoPlayController : MonoBehaviour {
        public GameObject recenterButton;
        public LockButton lockButton;
        public GameObject gvrReticleImage;
    }
}
