/*
 * Computes how many hardware replacements a camera SLC type allows: a percentage of the device
 * count, rounded down and held between Minimum and Maximum, with exactly 100 percent meaning no
 * limit.
 */
using System;
using System.Diagnostics.CodeAnalysis;


namespace VideoOS.Licensing
{
    /// <summary>
    /// Hardware replacement limits specified for a type of SLC 
    /// </summary>
    public class ReplacementLimit
    {
        /// <summary>
        /// Hardware replacement lower limit for a given type of SLC. 
        /// This is hte port number which is available, if the percentage value yields a lower number.
        /// </summary>
        public int Minimum { get; set; }
        /// <summary>
        /// Hardware replacement higher limit for a given type of SLC. 
        /// This is hte port number which is available, if the percentage value yields a higher number.
        /// </summary>
        public int Maximum { get; set; }
        /// <summary>
        /// Percentage portion of hardware replacements allowed based on total devices
        /// </summary>
        public int Percentage { get; set; }

        /// <summary>
        /// Calculates the total hardware replacements allowed for a camera SLC type, based on the given minimum, maximum and percentage values
        /// </summary>
        /// <param name="totalCameraCount">is the total device count under the given camera SLC type</param>
        /// <returns></returns>
        public int CalculateTotalReplacementLimit(int totalCameraCount)
        {
            if (Percentage == 100) return int.MaxValue;  // if percentage is 100%, then the replacement limit unbounded
            int baseMaxValue;

            // Casting to double before dividing keeps the fraction, where integer division would
            // turn any percentage below 100 into 0. Example: Percentage 10 and 57 cameras give
            // 5.7, floored to 5.
            var preciseMax = (double)Percentage / 100 * totalCameraCount;
            baseMaxValue = Convert.ToInt32(Math.Floor(preciseMax));
            
            // With Minimum 2 and Maximum 20 the example returns Max(2, Min(5, 20)) = 5; if Minimum
            // exceeds Maximum, Minimum wins because it is applied last.
            return Math.Max(Minimum, Math.Min(baseMaxValue, Maximum));
        }
    }
}
