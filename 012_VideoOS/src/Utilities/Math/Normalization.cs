/*
 * Maps a value linearly from the range [valueMin, valueMax] onto [normalizedValueMin,
 * normalizedValueMax] without clamping. For example, 5 in [0, 10] becomes 0.5 in [0, 1], and 15
 * becomes 1.5. DeNormalizeValue reverses the mapping by swapping the two ranges. If valueMin
 * equals valueMax, the double division yields infinity or NaN.
 */
using System;

namespace VideoOS.Utilities.Math
{
    public class Normalization
    {
        public static double NormalizeValue(
            double value, 
            double normalizedValueMin,
            double normalizedValueMax, 
            double valueMin,
            double valueMax)
        {
            double result;

            result = normalizedValueMin + (normalizedValueMax - normalizedValueMin) * (value - valueMin) / (valueMax - valueMin);

            return result;
        }

        public static double DeNormalizeValue(
            double value, 
            double normalizedValueMin,
            double normalizedValueMax, 
            double valueMin, 
            double valueMax)
        {
            return NormalizeValue(value, valueMin, valueMax, normalizedValueMin, normalizedValueMax);
        }
    }
}
