using UnityEngine.SceneManagement;
using VRPlayer.Constants;

namespace VRPlayer.Utils
{
    /// <summary>
    /// Scene loads by SceneType; they fit VRCameraFade.OnFadeComplete.
    /// </summary>
    public class SceneUtils
    {
        public static void LoadVideoPlayer()
        {
            SceneManager.LoadScene(SceneType.VIDEO_PLAYER);
        }

        public static void LoadMainMenu()
        {
            SceneManager.LoadScene(SceneType.MAIN_MENU);
        }
    }
}
