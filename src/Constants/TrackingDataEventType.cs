/*
 * Event names for the app's own tracking data. They cover login, video loading and progress,
 * air-play connection results, category and browse-style clicks, and subtitle clicks. Every value
 * is lowercase snake case.
 */
using UnityEngine;

namespace VRPlayer.Constants
{
    public class TrackingDataEventType
    {
        public const string USER_LOGIN             = "user_login";
        public const string PLAY_VIDEO             = "play_video";
        public const string VIDEO_LOADED           = "video_loaded";
        /// <summary>
        /// Played time is reported under two separate names, one as absolute seconds and one as a
        /// share of the video.
        /// </summary>
        public const string VIDEO_PLAYED_SECONDS   = "video_played_seconds";
        public const string VIDEO_PLAYED_PERCENTAGE= "video_played_percentage";
        public const string AIR_PLAY_CLICK         = "air_play_click";
        public const string AIR_PLAY_CONNECT       = "air_play_connect";
        public const string AIR_PLAY_CONNECT_ERROR = "air_play_connect_error";
        public const string CATEGORY_CLICK         = "category_click";
        public const string BROWSE_STYLE           = "browse_style";
        public const string BROWSE_STYLE_CLICK     = "browse_style_click";

        public const string SUBTITLE_CLICK         = "subtitle_click";
    }
}
