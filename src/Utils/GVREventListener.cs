using UnityEngine;

namespace VRPlayer.Utils
{
    /// <summary>
    /// Added to every scene with a GVR rig by BaseScene; it listens for nothing yet.
    /// </summary>
    public class GVREventListener : MonoBehaviour
    {
    }
}
