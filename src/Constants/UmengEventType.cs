/*
 * Event names and parameter keys for Umeng analytics. The names cover launch and menu clicks,
 * player controls, plays and play time by source, first-run milestones, pushed links, novice help,
 * lock mode and language. Most constants are event names. Two of them, video_path and
 * error_content, are keys for values attached to an event. AirPlayDataService sends error_content
 * with the air-player error event, and sends the PC-push event when a pushed link arrives.
 */
using UnityEngine;

namespace VRPlayer.Constants
{
    public class UmengEventType
    {
        /// <summary>
        /// Launch, refresh and main-menu click events; the refresh variants tell apart which list
        /// was refreshed: air play, local or sample.
        /// </summary>
        public const string UNITY_LAUNCH_VR                       = "unity_launch_vr";                
        public const string UNITY_CLICK_LOCAL_VIDEO              = "unity_click_local_video";      
        public const string UNITY_CLICK_REFRESH                  = "unity_click_refresh"; 
        public const string UNITY_CLICK_REFRESH_AIRPLAY          = "unity_click_refresh_airplay"; 
        public const string UNITY_CLICK_REFRESH_LOCAL            = "unity_click_refresh_local";  
        public const string UNITY_CLICK_REFRESH_SAMPLE            = "unity_click_refresh_sample"; 
        public const string UNITY_CLICK_FEATURED_VIDEO           = "unity_click_featured_video"; 
        public const string UNITY_CLICK_AIRPLAYER                = "unity_click_airplayer";  
        public const string UNITY_CLICK_SWITCH_BROWSER_MODE      = "unity_click_switch_browser_mode";
        public const string UNITY_CONNECT_AIRPLAYER              = "unity_connect_airplayer";     
        /// <summary>
        /// The play event is paired with the video_path key on the next line, which names the
        /// parameter carrying the played path.
        /// </summary>
        public const string UNITY_PLAYER_VIDEO                   = "unity_player_video"; 
        public const string UNITY_PLAYER_VIDEO_VIDEO_PATH        = "video_path";
        public const string UNITY_CLICK_SUBTITLE                 = "unity_click_subtitle"; 
        /// <summary>
        /// Parameter key holding the error text plus the server location; it is sent with the
        /// air-player error event below.
        /// </summary>
        public const string UNITY_AIRPLAYER_ERROR_ERROR_CONTENT  = "error_content";                         
        public const string UNITY_AIRPLAYER_ERROR                = "unity_airplayer_error";           
        /// <summary>
        /// Server discovery events, split by whether the search ran over HTTP or was started by
        /// hand.
        /// </summary>
        public const string UNITY_HTTP_SEARCH_AIRPLAYER          = "unity_http_search_airplayer";      
        public const string UNITY_MANUAL_SEARCHED                = "unity_manual_searched";     
        /// <summary>
        /// Player control events, one per action: menu, pause, play, restart, previous, next,
        /// volume, distance, seeking, nods and recentering.
        /// </summary>
        public const string UNITY_MENU                           = "unity_menu";  
        public const string UNITY_PAUSE                          = "unity_pause"; 
        public const string UNITY_PLAY                           = "unity_play";  
        public const string UNITY_RESTART                        = "unity_restart";
        public const string UNITY_PRE                            = "unity_pre";   
        public const string UNITY_NEXT                           = "unity_next";   
        public const string UNITY_VOLUME                         = "unity_volume";       
        public const string UNITY_DISTANCE                       = "unity_distance";    
        public const string UNITY_PROGRESS_AJUSTS                = "unity_progress_ajusts";  
        public const string UNITY_NODS                           = "unity_nods";    
        public const string UNITY_RECENTER                       = "unity_recenter";   
        /// <summary>
        /// Play counts split by video source: sample, air play and local.
        /// </summary>
        public const string UNITY_SMAPLE_PLAYS                   = "unity_smaple_plays";  
        public const string UNITY_AIRPLAY_PLAYS                  = "unity_airplay_plays";   
        public const string UNITY_LOCAL_PLAYS                    = "unity_local_plays";     
        /// <summary>
        /// One-off milestones, matching the first-run flags kept in PlayerPrefKey.
        /// </summary>
        public const string UNITY_FIRST_OPEN_APP                 = "unity_first_open_app";   
        public const string UNITY_FIRST_PLAY_VR_VIDEO            = "unity_first_play_vr_video";   
        public const string UNITY_TRACK_CLICK                    = "UNITY_TRACK_CLICK";   
        /// <summary>
        /// A PC push event fires when the connected server returns a usable pushed link; the next
        /// event records a successful play.
        /// </summary>
        public const string UNITY_RECEIVE_PC_PUSH               = "unity_receive_pc_push";  
        public const string UNITY_RECEIVE_SUCCESS_PLAY          = "unity_receive_success_play"; 
        public const string UNITY_AUDIO_TRACK_UI                =    "unity_audio_track_ui";   
        public const string UNITY_SUBTITLE_UI                   =    "unity_subtitle_ui";   
        public const string UNITY_PLAYER_RECENTER               =    "unity_player_recenter";   
        public const string UNITY_PLAYER_RECENTER_TIME          =    "unity_player_recenter_time";
        /// <summary>
        /// Play-time events, split by source the same way the play counts are, with hot links
        /// added.
        /// </summary>
        public const string UNITY_PLAY_LOCAL_TIME               =    "unity_play_local_time";
        public const string UNITY_PLAY_AIRPLAY_TIME             =    "unity_play_airplay_time";
        public const string UNITY_PLAY_HOT_LINK_TIME            =    "unity_play_hot_link_time";
        public const string UNITY_PLAY_SAMPLE_TIME              =    "unity_play_sample_time";
        public const string UNITY_CACHING_COUNT                 =    "unity_caching_count";
        /// <summary>
        /// Novice-help, skip, lock-mode and language events.
        /// </summary>
        public const string UNITY_NOVICE_HELP                   = "unity_novice_help";
        public const string UNITY_NOVICE_SKIP                  = "unity_novice_skip";
        public const string UNITY_LOCK_MODE                  = "unity_lock_mode";
        public const string UNITY_UNLOCK_MODE                  = "unity_unlock_mode";
        public const string UNITY_MULTI_LANGUAGE                  = "unity_multi_language";
    }
}
