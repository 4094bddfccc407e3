using System;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Provides methods for the device coverage.
    /// </summary>
    public static class DeviceCoverageHelper
    {
        /// <summary>
        /// Feet per meter; for example, 10 m gives 32.80839895 ft.
        /// </summary>
        private const double FeetPerMeter = 3.280839895;
        /// <summary>
        /// The maximum device coverage depth, 1 000 000 000 meters, which is used to visualize the entire view.
        /// </summary>
        public const double MaximumDeviceCoverageDepth = 1E+09;

        /// <summary>
        /// Returns the coverage direction as a string.
        /// </summary>
        /// <param name="coverageDirection">The coverage direction value.</param>
        /// <param name="formatProvider">The format provider.</param>
        /// <returns>The string.</returns>
        public static string CoverageDirectionToDisplayText(double coverageDirection, IFormatProvider formatProvider)
        {
            // The stored direction is a fraction of a full turn; for example, 0.25 is shown as 90.
            return NormalizedAngleToDregrees(coverageDirection).ToString(formatProvider);
        }

        /// <summary>
        /// Converts a string value to a coverage direction value.
        /// </summary>
        /// <param name="displayText">The string value to convert.</param>
        /// <param name="formatProvider">The format provider.</param>
        /// <param name="coverageDirection">The coverage direction value.</param>
        /// <returns>True if the value is valid.</returns>
        public static bool TryDisplayTextToCoverageDirection(string displayText, IFormatProvider formatProvider, out double coverageDirection)
        {
            if (!Double.TryParse(displayText, System.Globalization.NumberStyles.Any, formatProvider, out coverageDirection))
            {
                return false;
            }
            // Text must be between 0 and 360 degrees inclusive. It is then stored as a fraction,
            // so 90 becomes 0.25.
            if (coverageDirection < 0 || coverageDirection > 360.0)
            {
                return false;
            }
            // This division is the inverse of NormalizedAngleToDregrees. A round trip of 360 gives
            // 1.0, which is shown as 360 again.
            coverageDirection = coverageDirection / 360.0;
            return true;
        }

        /// <summary>
        /// Returns the field of view as a string.
        /// </summary>
        /// <param name="coverageFieldOfView">The field of view value.</param>
        /// <param name="formatProvider">The format provider.</param>
        /// <returns>The string.</returns>
        public static string CoverageFieldOfViewToDisplayText(double coverageFieldOfView, IFormatProvider formatProvider)
        {
            return NormalizedAngleToDregrees(coverageFieldOfView).ToString(formatProvider);
        }

        /// <summary>
        /// Converts a string value to a field of view value.
        /// </summary>
        /// <param name="displayText">The string value to convert.</param>
        /// <param name="formatProvider">The format provider.</param>
        /// <param name="coverageFieldOfView">The field of view value.</param>
        /// <returns>True if the value is valid.</returns>
        public static bool TryDisplayTextToCoverageFieldOfView(string displayText, IFormatProvider formatProvider, out double coverageFieldOfView)
        {
            if (!Double.TryParse(displayText, System.Globalization.NumberStyles.Any, formatProvider, out coverageFieldOfView))
            {
                return false;
            }
            // Same range and scaling as the direction; 45 degrees is stored as 0.125.
            if (coverageFieldOfView < 0 || coverageFieldOfView > 360.0)
            {
                return false;
            }
            coverageFieldOfView = coverageFieldOfView / 360.0;
            return true;
        }

        /// <summary>
        /// Returns the coverage depth as a string.
        /// </summary>
        /// <param name="coverageDepth">The coverage depth value.</param>
        /// <param name="toFeet">True if the value should be converted to feets.</param>
        /// <param name="formatProvider">The format provider.</param>
        /// <returns>The string.</returns>
        public static string CoverageDepthToDisplayText(double coverageDepth, bool toFeet, IFormatProvider formatProvider)
        {
            // Out-of-range stored values are clamped before display rather than rejected, so -5
            // shows as 0.
            coverageDepth = Math.Max(coverageDepth, 0);
            coverageDepth = Math.Min(coverageDepth, MaximumDeviceCoverageDepth);

            if (toFeet)
            {
                // Clamping is done in meters before converting, so the displayed feet can exceed
                // MaximumDeviceCoverageDepth.
                coverageDepth = DeviceCoverageHelper.MeterToFeet(coverageDepth);
            }

            return coverageDepth.ToString(formatProvider);
        }

        /// <summary>
        /// Converts a string value to a coverage depth value.
        /// </summary>
        /// <param name="displayText">The string value to convert.</param>
        /// <param name="fromFeet">True if the value is in feets.</param>
        /// <param name="formatProvider">The format provider.</param>
        /// <param name="coverageDepth">The coverage depth value.</param>
        /// <returns>True if the value is valid.</returns>
        public static bool TryDisplayTextToCoverageDepth(string displayText, bool fromFeet, IFormatProvider formatProvider, out double coverageDepth)
        {
            if (!Double.TryParse(displayText, System.Globalization.NumberStyles.Any, formatProvider, out coverageDepth))
            {
                return false;
            }
            // Converted to meters before the range check, so the limit always applies in meters.
            if (fromFeet)
            {
                coverageDepth = DeviceCoverageHelper.FeetToMeter(coverageDepth);
            }

            // On failure coverageDepth keeps the parsed, possibly converted value, but the method
            // returns false.
            if (coverageDepth < 0 || coverageDepth > MaximumDeviceCoverageDepth)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns a meter value in feet.
        /// </summary>
        /// <param name="meter">The meter value.</param>
        /// <returns>The feet.</returns>
        public static double MeterToFeet(double meter)
        {
            return meter * DeviceCoverageHelper.FeetPerMeter;
        }

        /// <summary>
        /// Returns a feet value in meters.
        /// </summary>
        /// <param name="feet">The feet value.</param>
        /// <returns>The meters.</returns>
        public static double FeetToMeter(double feet)
        {
            return feet / DeviceCoverageHelper.FeetPerMeter;
        }

        // Only for valid angles.
        private static double NormalizedAngleToDregrees(double normalizedAngle)
        {
            // Special-cased because 1.0 % 1.0 is 0, which would show a full circle as 0 degrees.
            if (normalizedAngle == 1.0 || normalizedAngle == -1.0)
            {
                return 360.0;
            }

            // The fraction part is scaled to degrees; for example, 1.25 gives 90.
            normalizedAngle = (normalizedAngle % 1.0) * 360.0;

            // Negative fractions wrap into 0 to 360; for example, -0.25 gives -90, which becomes
            // 270.
            if (normalizedAngle < 0)
            {
                normalizedAngle += 360.0;
            }

            return normalizedAngle;
        }
    }
}
