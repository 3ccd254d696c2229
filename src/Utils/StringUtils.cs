using System;

namespace VRPlayer.Utils
{
    public class StringUtils
    {
        private const string ELLIPSIS = "...";

        /// <summary>
        /// The file name without its folder and extension: "/a/b/c.mp4" gives "c".
        /// </summary>
        public static string GetBriefFileName(string fileName)
        {
            return System.IO.Path.GetFileNameWithoutExtension(fileName);
        }

        /// <summary>
        /// A title longer than maxLength is cut and ends with "...", maxLength characters in all.
        /// </summary>
        public static string GetTitleAbbreviate(string title, int maxLength)
        {
            if (title == null || title.Length <= maxLength)
            {
                return title;
            }
            return title.Substring(0, Math.Max(0, maxLength - ELLIPSIS.Length)) + ELLIPSIS;
        }

        /// <summary>
        /// Breaks a title longer than one line after oneLineLength characters; the second line is
        /// abbreviated so that the two hold at most twoLinesLength characters.
        /// </summary>
        public static string GetTitleAbbreviateForTwoLines(string title, int oneLineLength, int twoLinesLength)
        {
            if (title == null || title.Length <= oneLineLength)
            {
                return title;
            }
            return title.Substring(0, oneLineLength) + "\n"
                + GetTitleAbbreviate(title.Substring(oneLineLength), twoLinesLength - oneLineLength);
        }

        /// <summary>
        /// "mm:ss"; minutes go past 59 rather than adding hours, so 3725 gives "62:05".
        /// </summary>
        public static string GetMinSecFromSeconds(int seconds)
        {
            return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
        }
    }
}
