using System;

namespace VideoOS.IO.Drivers.Utility
{
    /// <summary>
    /// Contains different utility function for numerical types. 
    /// </summary>
    public sealed class Numeric
    {
        /// <summary>
        /// Private constructor so the class is only used through its static members.
        /// </summary>
        private Numeric()
        {
        }

        /// <summary>
        /// Finds the closest number to the value in the enumeration. if both numbers match the smallest is returned.
        /// </summary>
        /// <param name="value">Value to compare with.</param>
        /// <param name="enumValues">The enumeration values containing values to choose from</param>
        /// <returns>Number from the enumation values.</returns>
        public static double NearestNumberFromEnumeration(double value, double[] enumValues)
        {
            // An empty array is not checked and throws IndexOutOfRangeException at the first
            // element.
            if (enumValues == null)
            {
                throw new ArgumentNullException("enumValues");
            }

            double nearestDistance = Math.Abs(value - enumValues[0]);
            double nearestValue = enumValues[0];

            foreach (double number in enumValues)
            {
                double dist = Math.Abs(value - number);
                // Strict less-than keeps the earliest candidate on a tie, not the smallest. For
                // value 5 and {6, 4} the result is 6.
                if (dist < nearestDistance)
                {
                    nearestValue = number;
                    nearestDistance = dist;
                }
            }

            return nearestValue;
        }
    }
}
