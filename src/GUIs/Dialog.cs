using UnityEngine;

namespace VRPlayer.GUIs {
    /// <summary>
    /// The dialog MainMenuScene shows when a link pushed from the PC has arrived.
    /// </summary>
    public class Dialog : MonoBehaviour {
    }
}
