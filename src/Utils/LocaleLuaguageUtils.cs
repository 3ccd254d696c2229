using UnityEngine;

namespace VRPlayer.Utils
{
    public class LocaleLuaguageUtils
    {
        /// <summary>
        /// True when the system language is Chinese, simplified or traditional.
        /// </summary>
        public static bool isCN()
        {
            SystemLanguage language = Application.systemLanguage;
            return language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified
                || language == SystemLanguage.ChineseTraditional;
        }
    }
}
