/*
 * Projection kinds a video can have: NONE, _180 or _360.
 */
namespace VRPlayer.Constants
{
    public enum VideoProjectionType
    {
        NONE,
        _180,
        _360
    }
}
