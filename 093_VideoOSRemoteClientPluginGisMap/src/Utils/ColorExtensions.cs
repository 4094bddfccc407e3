/*
 * Chooses black or white to contrast with a color, based on its weighted brightness.
 */
using System.Windows.Media;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    public static class ColorExtensions
    {
        public static Color GetContrastColor(this Color color, double whitePreferencePercent)
        {
            double whitePreference = whitePreferencePercent / 200.00;
            byte contrastColor = 0;

            // Inverted luminance, from 0 for white to 1 for black; e.g. (128,128,128) gives about
            // 0.498, so black is chosen, but a 10 percent white preference adds 0.05 and picks
            // white.
            double gray = 1 - (0.299 * color.R + 0.587 * color.G + 0.114 * color.B) / 255;
            gray += whitePreference;

            if (gray < 0.5)
            {
                contrastColor = (byte)0;
            }
            else
            {
                contrastColor = (byte)255;
            }

            var contrast = Color.FromArgb(255, contrastColor, contrastColor, contrastColor);

            return contrast;
        }
    }
}
