/*
 * Stereo layouts of a video frame: NONE, LeftRight or UpDown.
 */
namespace VRPlayer.Constants
{
    public enum VideoStereoType
    {
        NONE,
        LeftRight,
        UpDown
    }
}
