/*
 * String identifiers for the VR SDK in use, plus a fallback for an unrecognised one.
 */
namespace VRPlayer.Constants
{
    public class VRSDKType
    {
        public const string OVR     = "ovr";
        public const string GVR     = "gvr";
        public const string MVR     = "mvr";
        public const string UNKNOWN = "unknown";
    }
}
