/*
 * The three video sources that the main menu's category tabs select.
 */
namespace VRPlayer.DataModels
{
    public enum MediaType
    {
        LOCAL_VIDEO,
        FEATURED_VIDEO,
        AIR_PLAY_VIDEO
    }
}
