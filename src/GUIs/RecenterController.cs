using UnityEngine;

namespace VRPlayer.GUIs {
    /// <summary>
    /// Recenters the video; BaseScene hands it the scene's VideoContainer.
    /// </summary>
    public class RecenterController : MonoBehaviour {
        public VideoContainer videoContainer;
    }
}
