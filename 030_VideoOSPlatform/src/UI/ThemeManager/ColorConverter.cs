using System;

namespace VideoOS.Platform.UI
{
    /// <summary>
    /// HSL to RGB conversion for the brush families that ThemeManager builds from the OEM colours.
    /// </summary>
    internal static class ColorConverter
    {
        /// <summary>
        /// Hue in degrees (0 to 360), saturation and lightness as fractions from 0 to 1.
        /// </summary>
        internal struct HSL
        {
            public HSL(double h, double s, double l)
            {
                H = h;
                S = s;
                L = l;
            }

            public double H { get; }

            public double S { get; }

            public double L { get; }
        }

        internal struct RGB
        {
            public RGB(byte r, byte g, byte b)
            {
                R = r;
                G = g;
                B = b;
            }

            public byte R { get; }

            public byte G { get; }

            public byte B { get; }
        }

        public static RGB HSLToRGB(HSL hsl)
        {
            var lightness = Clamp(hsl.L);
            var saturation = Clamp(hsl.S);
            if (saturation == 0)
            {
                var level = (byte)Math.Round(lightness * 255);
                return new RGB(level, level, level);
            }

            var hue = (hsl.H % 360 + 360) % 360 / 360;
            var v2 = lightness < 0.5 ? lightness * (1 + saturation) : lightness + saturation - lightness * saturation;
            var v1 = 2 * lightness - v2;

            return new RGB(
                (byte)Math.Round(255 * HueToRGB(v1, v2, hue + 1.0 / 3)),
                (byte)Math.Round(255 * HueToRGB(v1, v2, hue)),
                (byte)Math.Round(255 * HueToRGB(v1, v2, hue - 1.0 / 3)));
        }

        private static double HueToRGB(double v1, double v2, double hue)
        {
            if (hue < 0)
            {
                hue += 1;
            }
            else if (hue > 1)
            {
                hue -= 1;
            }

            if (6 * hue < 1)
            {
                return v1 + (v2 - v1) * 6 * hue;
            }

            if (2 * hue < 1)
            {
                return v2;
            }

            if (3 * hue < 2)
            {
                return v1 + (v2 - v1) * (2.0 / 3 - hue) * 6;
            }

            return v1;
        }

        private static double Clamp(double fraction)
        {
            return Math.Max(0, Math.Min(1, fraction));
        }
    }
}
