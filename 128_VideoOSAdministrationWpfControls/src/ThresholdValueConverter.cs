using System;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// A value in the unit it is shown in.
    /// </summary>
    public struct ThresholdScale
    {
        public ThresholdScale(double scale, UnitType unitType)
        {
            Scale = scale;
            UnitType = unitType;
        }

        public double Scale { get; }

        public UnitType UnitType { get; }
    }

    /// <summary>
    /// Scales threshold values between the size units (bytes, KB, MB, GB, TB; steps of 1000).
    /// Other units are never scaled.
    /// </summary>
    public static class ThresholdValueConverter
    {
        private static readonly UnitType[] SizeUnits = { UnitType.Bytes, UnitType.KB, UnitType.MB, UnitType.GB, UnitType.TB };
        private const double Step = 1000;

        /// <summary>
        /// The value in the largest size unit in which it keeps at least one digit before the
        /// decimal point and at most <paramref name="digits"/>, where a larger unit exists.
        /// </summary>
        public static ThresholdScale ConvertValues(double value, UnitType unitType, int digits)
        {
            int index = Array.IndexOf(SizeUnits, unitType);
            if (index < 0)
            {
                return new ThresholdScale(value, unitType);
            }

            double limit = Math.Pow(10, digits);
            while (Math.Abs(value) >= limit && index < SizeUnits.Length - 1)
            {
                value /= Step;
                index++;
            }
            return new ThresholdScale(value, SizeUnits[index]);
        }

        /// <summary>
        /// What a value in <paramref name="from"/> is divided by to give it in <paramref name="to"/>.
        /// </summary>
        public static float GetDividerFromType(UnitType from, UnitType to)
        {
            int fromIndex = Array.IndexOf(SizeUnits, from);
            int toIndex = Array.IndexOf(SizeUnits, to);
            if (fromIndex < 0 || toIndex < 0)
            {
                return 1f;
            }
            return (float)Math.Pow(Step, toIndex - fromIndex);
        }

        /// <summary>
        /// Rounds a shown value to two decimals.
        /// </summary>
        public static double ValueRounding(double value)
        {
            return Math.Round(value, 2, MidpointRounding.AwayFromZero);
        }
    }
}
