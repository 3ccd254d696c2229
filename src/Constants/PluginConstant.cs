/*
 * Fully qualified Java class names used to reach Android classes: the Unity player activity host
 * and a gallery plugin.
 */
namespace VRPlayer.Constants
{
    public class PluginConstant
    {
        public const string UNITY_PLAYER                    = "com.unity3d.player.UnityPlayer";
        public const string ANDROID_GALLERY_PLUGIN          = "com.synovel.gallery_plugin.GalleryPlugin";
    }
}
