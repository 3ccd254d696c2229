/*
 * Resolves UI text keys through one static table. Each lookup reads the system language again, so
 * the choice follows the device setting at the time of the call.
 */
using System.Collections.Generic;
using VRPlayer.Utils;

namespace VRPlayer.i18n
{
    /// <summary>
    /// The texts of the UI in Chinese and English, picked by the system language. An unknown key
    /// returns the key itself.
    /// </summary>
    public class Translation
    {
        /// <summary>
        /// Every array holds the Chinese text at index 0 and the English text at index 1; a new key
        /// needs both, or an English lookup indexes past the end of the array.
        /// </summary>
        private static readonly Dictionary<string, string[]> texts = new Dictionary<string, string[]>()
        {
            { "CATEGORY_ALL", new string[] { "全部视频", "All Videos" } },
            { "CATEGORY_CAMERA", new string[] { "精选视频", "Featured" } },
            { "EMPTY_LOCAL_VIDEO", new string[] { "手机里没有找到视频", "No videos found on this phone" } },
            { "EMPTY_FEATURED_VIDEO", new string[] { "暂时没有精选视频", "No featured videos yet" } },
            { "AIRPLAY_EMPTY_VIDEO", new string[] { "电脑上没有共享的视频", "No videos shared from the PC" } },
            { "NUX_CHANGE_BROWSE_STYLE", new string[] { "点击这里切换文件夹和列表浏览", "Click here to switch between folders and list" } },
            { "NUX_LOOK_AROUND", new string[] { "转动头部浏览视频", "Look around to browse the videos" } },
            { "NUX_CONTROLLER_BROWSE", new string[] { "用手柄指向并点击来浏览", "Point and click with the controller to browse" } },
            { "NUX_CONTROLLER_RESET", new string[] { "长按主页键重置视角", "Hold the home button to recenter" } },
            { "ROOT_FOLDER_TITLE", new string[] { "全部文件夹", "All Folders" } },
            { "DEFINITION", new string[] { "清晰度", "Definition" } },
            { "DEFINITION_LD", new string[] { "流畅", "LD" } },
            { "DEFINITION_SD", new string[] { "标清", "SD" } },
            { "DEFINITION_HD", new string[] { "高清", "HD" } },
            { "DEFINITION_FHD", new string[] { "超清", "FHD" } },
            { "DEFINITION_4K", new string[] { "4K", "4K" } }
        };

        public static string GetLanguage(string key)
        {
            string[] text;
            // Keys are matched case-sensitively; a null key throws from TryGetValue rather than
            // falling through to the key itself.
            if (!texts.TryGetValue(key, out text))
            {
                return key;
            }
            // For example, DEFINITION_FHD gives "FHD" on an English system and the index 0 text on
            // a Chinese one; any non-Chinese language gets English.
            return LocaleLuaguageUtils.isCN() ? text[0] : text[1];
        }
    }
}
