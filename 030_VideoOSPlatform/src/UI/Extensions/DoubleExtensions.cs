using System;

namespace VideoOS.Platform.UI.Extensions
{
    /// <summary>
    /// Comparisons of layout sizes that ignore the rounding noise of floating point sums.
    /// </summary>
    public static class DoubleExtensions
    {
        private const double Tolerance = 0.00001;

        public static bool IsEqualTo(this double value, double other, double tolerance = Tolerance)
        {
            return Math.Abs(value - other) <= tolerance;
        }

        public static bool IsGreaterThan(this double value, double other)
        {
            return value - other > Tolerance;
        }

        public static bool IsGreaterThanOrEqualTo(this double value, double other)
        {
            return !value.IsLessThan(other);
        }

        public static bool IsLessThan(this double value, double other)
        {
            return other - value > Tolerance;
        }

        public static bool IsLessThanOrEqualTo(this double value, double other)
        {
            return !value.IsGreaterThan(other);
        }
    }
}
