using System;

namespace VideoOS.RemoteClient.GisMapData
{
    public static class GisUtility
    {
        /// <summary>
        /// Minimum tolerance of 0.00000001
        /// </summary>
        public const double MinTolerance = 0.00000001;

        /// <summary>
        /// Convert to Denormalized Direction by converting from degrees to radians (range 0:2*PI).
        /// Mathematical way, not geographical way.
        /// Arg should be between -1.0 and 1.0
        /// </summary>
        /// <returns>A new range from 0:2*PI</returns>
        public static double ToDenormalizedDirection(double coverageDirection)
        {
            if (coverageDirection > 1 || coverageDirection < -1)
            {
                throw new ArgumentOutOfRangeException(nameof(coverageDirection), "CoverageDirection must be between -1.0 and 1.0");
            }

            // Turns a compass fraction into a mathematical angle. 0.25 maps to 2π and 0.5 maps to
            // 1.5π, while 0 maps to -1.5π, so the results fall between -3.5π and 2π.
            return coverageDirection >= 0.25 ? Math.PI * (2.5 - (2 * coverageDirection)) : -Math.PI * (1.5 + (2 * coverageDirection));
        }

        /// <summary>
        /// Convert from normalized field of view. From 0 --> 1 to 0 --> 2*PI.
        /// Arg between zero and 1.0
        /// </summary>
        /// <returns>Returns CoverageFieldOfView between 0:2*PI</returns>
        public static double ToDenormalizedFieldOfView(double coverageFieldOfView)
        {
            if (coverageFieldOfView > 1 || coverageFieldOfView < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(coverageFieldOfView), "CoverageFieldOfView must be between 0.0 and 1.0");
            }

            // For example, 0.25 maps to π/2.
            return coverageFieldOfView * 2 * Math.PI;
        }

        /// <summary>
        /// Convert to normalized direction. From -2*PI --> 2*PI to 0 --> 1. From Math to Geographical.
        /// Arg between -2*PI and 2*PI.
        /// </summary>
        /// <returns>Between 0 and 1</returns>
        public static double ToNormalizedDirection(double arg)
        {
            // CoverageDirection - denormalized in Mathematical way, from degrees to radians (-2*PI --> 2*PI)
            // Between 0 - 1 as ProposedValue
            if (Math.Abs(arg) > 2 * Math.PI)
            {
                throw new ArgumentOutOfRangeException(nameof(arg), "arg must be between -2*Pi and 2*Pi");
            }

            // This is the inverse of ToDenormalizedDirection: π/2 maps to 1.0 and π maps to 0.75.
            // Angles below π/2 give -0.75 minus the angle over 2π, so results can fall outside 0
            // to 1.
            return arg >= Math.PI / 2 ? -(arg / (2 * Math.PI)) + 1.25 : -(arg / (2 * Math.PI)) - 0.75;
        }

        /// <summary>
        /// Convert to normalized field of view. From 0 --> 2*PI to 0 --> 1
        /// </summary>
        /// <param name="coverageFieldOfView"> Between 0 and 2*PI</param>
        /// <returns>Normalized value between 0 and 1</returns>
        public static double ToNormalizedFieldOfView(double coverageFieldOfView)
        {
            // The range is 0 to 2π, not the 0.0 to 1.0 given in the exception text.
            if (coverageFieldOfView > 2 * Math.PI || coverageFieldOfView < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(coverageFieldOfView), "CoverageFieldOfView must be between 0.0 and 1.0");
            }

            return coverageFieldOfView / (2 * Math.PI);
        }
    }
}
