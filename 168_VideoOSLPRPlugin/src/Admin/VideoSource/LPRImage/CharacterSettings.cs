/*
 * Holds a sample licence-plate text and a minimum and maximum character height, given as fractions
 * that the parameterised constructor clamps to the range 0 to 1.
 */
using System;

namespace VideoOS.LPR.Plugin.Admin.VideoSource.LPRImage
{
    public class CharacterSettings
    {
        public CharacterSettings()
        {
            LicensePlate = "ABC 123";
            MinHeight = 0.1;
            MaxHeight = 0.5;
        }

        public CharacterSettings(double minHeight, double maxHeight, string licensePlate )
        {
            // Each height is clamped on its own, so 1.4 becomes 1.0 and -0.2 becomes 0.0.
            // MinHeight is not compared with MaxHeight.
            MinHeight = Math.Max(Math.Min(minHeight, 1.0), 0.0);
            MaxHeight = Math.Max(Math.Min(maxHeight, 1.0), 0.0);
            LicensePlate = licensePlate;
        }

        public string LicensePlate { get; private set; }

        public double MinHeight { get; private set; }

        public double MaxHeight { get; private set; }
    }
}
