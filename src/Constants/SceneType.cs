/*
 * Scene names as strings for the novice help, loading, main menu and video player scenes.
 */
using UnityEngine;


namespace VRPlayer.Constants
{
    public class SceneType
    {
        public const string NOVICE_HELP      = "NoviceHelp";
        public const string LOADING          = "Loading";
        public const string MAIN_MENU        = "MainMenu";
        public const string VIDEO_PLAYER     = "VideoPlayer";
    }
}
