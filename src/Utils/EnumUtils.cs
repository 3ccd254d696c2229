using System;

namespace VRPlayer.Utils
{
    public class EnumUtils
    {
        /// <summary>
        /// The member named by value, or defaultValue when value names none.
        /// </summary>
        public static T TryParseEnum<T>(string value, T defaultValue) where T : struct
        {
            T result;
            if (Enum.TryParse(value, out result) && Enum.IsDefined(typeof(T), result))
            {
                return result;
            }
            return defaultValue;
        }
    }
}
