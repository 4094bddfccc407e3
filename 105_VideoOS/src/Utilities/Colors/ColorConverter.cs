/*
 * Converts colours between 8-bit RGB channels and HSL. RGB.ToHSL normalises the channels to 0–1,
 * takes lightness from the extremes, saturation from their spread, and hue from which channel is
 * largest. HSL.ToRGB reverses this by sampling HueToRGB once per channel, with the hue shifted by
 * a third for red and blue. An HSL can also come from an "h,s,l" string via StringArrayToHsl; S
 * and L are divided by 100 to reach the 0–1 scale that ToHSL produces and ToRGB expects.
 */
using System;

namespace VideoOS.Utilities.Colors
{
    public static class ColorConverter
    {
        public struct RGB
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

            public bool Equals(RGB rgb)
            {
                return R == rgb.R && G == rgb.G && B == rgb.B;
            }

            public HSL ToHSL()
            {
                double H, S, L;

                double rNorm = ((float)R) / 255.0f; // normalized from 0-1
                double gNorm = ((float)G) / 255.0f; // normalized from 0-1
                double bNorm = ((float)B) / 255.0f; // normalized from 0-1

                double minRgb = Math.Min(Math.Min(rNorm, gNorm), bNorm);    // Min. value of RGB
                double maxRgb= Math.Max(Math.Max(rNorm, gNorm), bNorm);    // Max. value of RGB
                double deltaMaxRgb = maxRgb - minRgb;         // Delta RGB value

                L = ((maxRgb + minRgb) / 2.0);

                // Equal extremes mean grey: RGB(128,128,128) gives H=0, S=0, L≈0.502.
                if (deltaMaxRgb == 0)    // This is a gray, no chroma...
                {
                    H = 0;
                    S = 0;
                }
                else        // Chromatic data...
                {
                    // Dividing by the sum, or by its distance from 2, lets both halves of the
                    // lightness range reach S=1; RGB(255,0,0) gives L=0.5 and S=1/(1+0)=1.
                    if (L <= 0.5)
                        S = deltaMaxRgb / (maxRgb + minRgb);
                    else
                        S = deltaMaxRgb / (2.0 - maxRgb - minRgb);

                    // Hue is first worked out in turns: the largest channel picks 0, 1/3 or 2/3,
                    // and the difference of the other two channels shifts it by up to 1/6.
                    if (rNorm == maxRgb) 
                        H = (gNorm - bNorm) / 6.0 / deltaMaxRgb;
                    else if (gNorm == maxRgb)
                        H = (1.0f / 3.0f) + (bNorm - rNorm) / 6.0 / deltaMaxRgb;
                    else
                        H = (2.0f / 3.0f) + (rNorm - gNorm) / 6.0 / deltaMaxRgb;

                    // One wrap brings the hue back into 0–1: RGB(255,0,128) gives about -0.084,
                    // then 0.916, which truncates to 329 degrees.
                    if (H < 0) 
                        H++;
                    if (H > 1) 
                        H--;

                    H = (int)(H * 360);
                }
                return new HSL(H, S, L);

            }
        }

        public struct HSL
        {
            public HSL(double h, double s, double l)
            {
                if (h < 0 || h > 365) 
                    throw new ArgumentException("H must be a degree betwen 0 and 360");
                if (s<0 || s>100 || l<0 || l>100)
                    throw new ArgumentException("S and L must be a percentage between 0 and 100");

                H = h;
                S = s;
                L = l;
            }

            public HSL(string hslString)
            {
                if (string.IsNullOrEmpty(hslString)) 
                    throw new ArgumentNullException(nameof(hslString));

                // "210,50,40" gives H=210, S=0.5, L=0.4; this path does not go through the range
                // checks of the numeric constructor.
                double[] hslArray = StringArrayToHsl(hslString);
                H = hslArray[0];
                S = hslArray[1]/100;
                L = hslArray[2]/100;
            }

            public double H { get; }

            public double S { get; }

            public double L { get; }

            public bool Equals(HSL hsl)
            {
                return H == hsl.H && S == hsl.S && L == hsl.L;
            }

            public RGB ToRGB()
            {
                int r, g, b;

                if (S == 0)
                {
                    int level = (int) (L*255);
                    r = level;
                    g = level;
                    b = level;
                }
                else
                {
                    double v1, v2;
                    double hue = (double) H/360;

                    // For H=0, S=1, L=0.5 this gives v2=1 and v1=0; red samples the curve at 1/3
                    // and gets 255, while green at 0 and blue at 2/3 (after wrapping from -1/3)
                    // both get 0.
                    v2 = (L < 0.5) ? (L*(1 + S)) : ((L + S) - (L*S));
                    v1 = 2*L - v2;

                    r = (int) (255*HueToRGB(v1, v2, hue + (1.0/3)));
                    g = (int) (255*HueToRGB(v1, v2, hue));
                    b = (int) (255*HueToRGB(v1, v2, hue - (1.0/3)));
                }
                return new RGB((byte) r, (byte) g, (byte) b);
            }
        }

        /// <summary>
        /// Exactly three comma-separated parts are required, so "10,20" throws; a part that
        /// double.TryParse cannot read becomes 0.
        /// </summary>
        private static double[] StringArrayToHsl(string baseHslColor)
        {
            string[] hslArray = baseHslColor.Split(',');
            if (hslArray.Length != 3)
                throw new ArgumentException("HSL string must be three comma-delimited integers");
            double h, s, l;
            double.TryParse(hslArray[0], out h);
            double.TryParse(hslArray[1], out s);
            double.TryParse(hslArray[2], out l);
            return new [] {h, s, l};
        }

        /// <summary>
        /// vH is wrapped once into 0–1, which is enough for hue ± 1/3 with hue in 0–1. The curve
        /// then rises from v1 to v2 below 1/6, holds v2 up to 1/2, falls back to v1 by 2/3, and
        /// stays at v1 after that.
        /// </summary>
        private static double HueToRGB(double v1, double v2, double vH)
        {
            if (vH < 0)
                vH += 1;
            else if (vH > 1)
                vH -= 1;
            if ((6 * vH) < 1)
                return (v1 + (v2 - v1) * 6 * vH);
            if ((2*vH) < 1)
                return v2;
            if ((3 * vH) < 2)
                return (v1 + (v2 - v1) * ((2.0 / 3) - vH) * 6);
            return v1;
        }
    }
}
