/*
 * Forwards error messages unchanged to Unity's Debug.LogError.
 */
using UnityEngine;

namespace VRPlayer.Utils
{
    public class DebugUtil
    {
        public static void LogError(string message)
        {
            Debug.LogError(message);
        }
    }
}
