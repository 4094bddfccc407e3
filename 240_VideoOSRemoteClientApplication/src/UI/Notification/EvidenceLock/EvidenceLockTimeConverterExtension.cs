using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock.resources;
using VideoOS.UI.Common;

namespace VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock
{
    /// <summary>
    /// Converts between local and utc time.
    /// </summary>
    public class EvidenceLockTimeConverterExtension : TimeConverterExtension
    {
        /// <summary>
        /// Converts a value from UtcTime to LocalTime.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Culture.</param>
        /// <returns>Datetime in local time as string.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Refactored existing code.")]
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The target type is normalized first because the never-expires check below compares
            // it to string.
            targetType = GetTargetType(targetType);
            // A null value is not a DateTime, so it falls through to Binding.DoNothing and the
            // target keeps its current value.
            if (value is DateTime?)
            {
                DateTime? nullable = (DateTime?) value;
                if (nullable.HasValue)
                {
                    value = nullable.Value;
                }
            }

            if (value is DateTime)
            {
                // Only the exact DateTime.MaxValue.ToUniversalTime() sentinel shows the
                // never-expires text, and only for string targets. DateTime.Equals compares ticks,
                // not Kind.
                if (value.Equals(DateTime.MaxValue.ToUniversalTime()) && targetType == typeof(string))
                {
                    return Strings.EvidenceLockExpiresNever;
                }

                return base.Convert(value, targetType, parameter, culture);
            }
            else
            {
                // Any other type, including null, leaves the binding target unchanged rather than
                // clearing it.
                return Binding.DoNothing;
            }
        }

        /// <summary>
        /// Converts back from LocalTime to UtcTime.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Culture.</param>
        /// <returns>Local time as string.</returns>
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // No evidence-lock handling is applied on the way back; the base class alone converts.
            return base.ConvertBack(value, targetType, parameter, culture);
        }
    }
}
