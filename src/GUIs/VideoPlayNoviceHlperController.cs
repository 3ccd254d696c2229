using UnityEngine;

namespace VRPlayer.GUIs {
    /// <summary>
    /// The video scene's help; BaseScene hands it the recenter controller.
    /// </summary>
    public class VideoPlayNoviceHlperController : MonoBehaviour {
        public RecenterController gvrRecenterController;
    }
}
