using System;
using System.Globalization;
using System.Windows.Data;

using VideoOS.Administration.WpfControls.Wizards.MoveHardware.View;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
    /// <summary>
    ///     Multi-value converter class which calculates the percentage of used disk space
    ///     based on total used bytes and total free bytes.
    /// </summary>
    public class UsagePercentageMultiValueConverter : IMultiValueConverter
    {
        /// <summary>
        /// Boxed once, so the Boolean results do not allocate a new box on each conversion.
        /// </summary>
        private static Object TrueBox = true;
        private static Object FalseBox = false;

        /// <summary>
        /// Gets or sets the value to use in case of calculation error.
        /// </summary>
        public Object CalculationErrorValue { get; set; }

        /// <summary>
        /// Gets or sets the value to be returned in case that percentage can be determined. 
        /// Should be a <see cref="Boolean"/> value.
        /// </summary>
        public Object DeterminateResult { get; set; }

        /// <summary>
        /// Gets or sets the value to be returned in case that percentage can not be determined.
        /// Should be a <see cref="Boolean"/> value.
        /// </summary>
        public Object IndeterminateResult { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UsagePercentageMultiValueConverter"/> class.
        /// </summary>
        public UsagePercentageMultiValueConverter()
        {
            // The defaults fit a Boolean binding that is true when no percentage can be shown. A
            // valid calculation yields false, a failed one true.
            CalculationErrorValue = 0.0;
            DeterminateResult = FalseBox;
            IndeterminateResult = TrueBox;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="values">The values produced by the binding sources.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            // Exactly two values are expected: used size at index 0 and the reference size at
            // index 1.
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }
            if (targetType == null)
            {
                throw new ArgumentNullException("targetType");
            }
            if (values.Length != 2)
            {
                throw new ArgumentException("Unsupported values", "values");
            }
            
            // A null culture falls back to the invariant culture instead of throwing, unlike the
            // other converters.
            CultureInfo targetCulture = culture ?? CultureInfo.InvariantCulture;
            Boolean calculationValid = false;
            Double foundSize = 0.0;
            Double freeSize = 0.0;
            // If either value is missing, calculationValid stays false. The result is then the
            // error value or the indeterminate result, never a division.
            if (values[0] != null && values[1] != null)
            {
                foundSize = System.Convert.ToDouble(values[0], targetCulture);
                freeSize = System.Convert.ToDouble(values[1], targetCulture);
                // The reference size must be positive, which rules out dividing by zero. The used
                // size must be at least 0 and strictly below it, so a valid percentage always lies
                // in [0, 100). For example, 25 and 100 give 25.0.
                calculationValid = freeSize > 0 && foundSize >= 0 && foundSize < freeSize;
            }

            // The same converter serves two kinds of target. A Double target receives the
            // percentage; a Boolean target receives whether it could be computed.
            if (targetType == typeof(Double))
            {
                if (!calculationValid)
                {
                    return CalculationErrorValue;
                }
                else
                {
                    return (foundSize / freeSize) * 100.0;
                }
            }
            else if (targetType == typeof(Boolean))
            {
                if (!calculationValid)
                {
                    return IndeterminateResult;
                }
                else
                {
                    return DeterminateResult;
                }
            }
            else
            {
                // Any other target type is rejected, so a binding to a different property type
                // fails at once.
                throw new ArgumentException("Unsupported type", "targetType");
            }
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetTypes">The targets types to convert to.  The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        public Object[] ConvertBack(Object value, 
                                           Type[] targetTypes, 
                                           Object parameter, 
                                           CultureInfo culture)
        {
            throw new InvalidOperationException();
        }
    }
}
