/*
 * All three setters share ChangeAlpha and change only the alpha channel of the component's color.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VRPlayer.Utils
{
    /// <summary>
    /// Adds a step to a UI element's alpha, kept within 0..1.
    /// </summary>
    public class UIUtils
    {
        public static void ChangeImageAlpha(Image image, float delta)
        {
            // Color is a struct, so the changed copy has to be assigned back to take effect.
            image.color = ChangeAlpha(image.color, delta);
        }

        public static void ChangeTextAlpha(Text text, float delta)
        {
            text.color = ChangeAlpha(text.color, delta);
        }

        public static void ChangeRawImageAlpha(RawImage rawImage, float delta)
        {
            rawImage.color = ChangeAlpha(rawImage.color, delta);
        }

        private static Color ChangeAlpha(Color color, float delta)
        {
            // Clamped so repeated steps stop at the bounds: alpha 0.9 with delta 0.2 gives 1, and
            // 0.1 with -0.3 gives 0.
            color.a = Mathf.Clamp(color.a + delta, 0f, 1f);
            return color;
        }
    }
}
