using UnityEngine;

namespace VRPlayer.GUIs {
    /// <summary>
    /// BaseScene hands it the recenter controller.
    /// </summary>
    public class RecenterButton : MonoBehaviour {
        public GameObject gvrRecenterController;
    }
}
