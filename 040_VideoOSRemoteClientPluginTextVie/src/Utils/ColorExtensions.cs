/*
 * Color helpers that choose black or white to contrast with a background by weighted luminance,
 * optionally biased toward white, and that compare two colors channel by channel.
 */
using System;
using System.Windows.Media;

namespace VideoOS.RemoteClient.Plugin.TextViewItem.Utils
{
    public static class ColorExtensions
    {
        public static Color GetContrastColor(this Color color)
        {
            // Weighted channel sum scaled to 0..1: pure white gives 1 and pure black gives 0, and
            // alpha is ignored.
            var luminance = (0.299 * color.R + 0.587 * color.G + 0.114 * color.B) / 255;
            byte colorValue = 0;
            var decision = 1 - luminance;
            // Light colors get black and dark ones get white; mid gray 128 gives luminance 0.502
            // and decision 0.498, so black, while luminance exactly 0.5 gives white.
            if (decision < 0.5)
                colorValue = 0;
            else
                colorValue = 255;

            return Color.FromArgb(255, colorValue, colorValue, colorValue);
        }

        public static Color GetContrastColor(this Color color, double whitePreferencePercent)
        {
            // Half the percent shifts the threshold: 20 adds 0.1, so white is kept up to luminance
            // 0.6.
            var diff = whitePreferencePercent / 200;

            var luminance = (0.299 * color.R + 0.587 * color.G + 0.114 * color.B) / 255;
            byte colorValue = 0;
            var decision = 1 - luminance + diff;
            if (decision < 0.5)
                colorValue = 0;
            else
                colorValue = 255;

            return Color.FromArgb(255, colorValue, colorValue, colorValue);
        }

        public static bool IsSimilarTo(this Color color, Color compareColor, int tolerance)
        {
            // Every RGB channel must differ by strictly less than tolerance, so a tolerance of 0
            // or less never matches, and alpha is not compared.
            return Math.Abs(color.R - compareColor.R) < tolerance &&
                   Math.Abs(color.G - compareColor.G) < tolerance &&
                   Math.Abs(color.B - compareColor.B) < tolerance;
        }
    }
}
