using UnityEngine;
using UnityEngine.UI;

namespace VRPlayer.GUIs {
    /// <summary>
    /// Holds the video; BaseScene hands it the rig's GvrViewer and the hint text.
    /// </summary>
    public class VideoContainer : MonoBehaviour {
        public GvrViewer gvrViewer;
        public Text gvrRepositionHintPanel;
    }
}
