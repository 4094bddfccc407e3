using System;
using System.Drawing;

namespace VideoOS.Mobile.TrayController.Common.Utilities
{
    /// <summary>
    /// A color as hue (degrees, 0 to 360), saturation and luminosity (0 to 1), turned to and from RGB; the status
    /// graph shades its line from green to red by hue.
    /// </summary>
    public class HslColor
    {
        public HslColor(double hue, double saturation, double luminosity)
        {
            Hue = hue;
            Saturation = saturation;
            Luminosity = luminosity;
        }

        public HslColor(Color color)
            : this(color.GetHue(), color.GetSaturation(), color.GetBrightness())
        {
        }

        public double Hue { get; set; }
        public double Saturation { get; set; }
        public double Luminosity { get; set; }

        public static implicit operator HslColor(Color color) => new HslColor(color);

        public static implicit operator Color(HslColor hsl) => hsl.ToColor();

        private Color ToColor()
        {
            var chroma = (1 - Math.Abs(2 * Luminosity - 1)) * Saturation;
            var sector = ((Hue % 360 + 360) % 360) / 60;
            var second = chroma * (1 - Math.Abs(sector % 2 - 1));
            double r = 0, g = 0, b = 0;
            switch ((int)sector)
            {
                case 0: r = chroma; g = second; break;
                case 1: r = second; g = chroma; break;
                case 2: g = chroma; b = second; break;
                case 3: g = second; b = chroma; break;
                case 4: r = second; b = chroma; break;
                default: r = chroma; b = second; break;
            }
            var m = Luminosity - chroma / 2;
            return Color.FromArgb(ToByte(r + m), ToByte(g + m), ToByte(b + m));
        }

        private static int ToByte(double value) => (int)Math.Round(Math.Max(0, Math.Min(1, value)) * 255);
    }
}
