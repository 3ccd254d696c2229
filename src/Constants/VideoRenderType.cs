/*
 * String names for video layouts: flat, 360-degree and 180-degree, each either mono or stereo in
 * side-by-side or over-under form. A validator checks input against them.
 */
namespace VRPlayer.Constants
{
    public class VideoRenderType
    {
        public const string MONO                        = "mono";
        public const string STEREO_SBS                  = "stereo_sbs";
        public const string STEREO_OU                   = "stereo_ou";
        public const string PANORAMIC                   = "panoramic";
        public const string PANORAMIC_STEREO_OU         = "panoramic_stereo_ou";
        public const string PANORAMIC_STEREO_SBS        = "panoramic_stereo_sbs";
        public const string ONE_EIGHTY                  = "one_eighty";
        public const string ONE_EIGHTY_STEREO_SBS       = "one_eighty_stereo_sbs";
        public const string ONE_EIGHTY_STEREO_OU        = "one_eighty_stereo_ou";

        /// <summary>
        /// Accepts only the nine constants above. The comparison is ordinal and case-sensitive, so
        /// null, empty or "Mono" all return false.
        /// </summary>
        public static bool IsValidValue(string v)
        {
            return v == MONO || v == STEREO_SBS || v == PANORAMIC || v == PANORAMIC_STEREO_OU || v == ONE_EIGHTY || v == ONE_EIGHTY_STEREO_SBS || v == STEREO_OU || v == PANORAMIC_STEREO_SBS || v == ONE_EIGHTY_STEREO_OU;
        }
    }
}
