using System;
using System.Globalization;

using VideoOS.Administration.WpfControls.Wizards.MoveHardware.View;

using Resources = VideoOS.Administration.WpfControls.Wizards.MoveHardware.View.Resources;
using ValueConverter = System.Windows.Data.IValueConverter;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
    /// <summary>
    ///     Value conversion class which formats <see cref="TimeSpan"/> to display appropriate storage retention time.
    /// </summary>
    public class StorageRetentionTimeToStringValueConverter : ValueConverter
    {
        /// <summary>
        /// One shared instance serves every binding. The converter keeps no state, so sharing it is
        /// harmless.
        /// </summary>
        private static readonly ValueConverter SingleInstance = new StorageRetentionTimeToStringValueConverter();

        /// <summary>
        ///     Gets the single instance of the value converter.
        /// </summary>
        public static ValueConverter Instance
        {
            get { return SingleInstance; }
        }

        /// <summary>
        ///     Prevents creation of a new instance by external callers.
        /// </summary>
        private StorageRetentionTimeToStringValueConverter()
        {
        }

        /// <summary>
        ///     Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Arguments are checked before the value. A missing target type or culture is reported
            // even when the value is also null.
            if (targetType == null) {
                throw new ArgumentNullException("targetType");
            }
            if (culture == null) {
                throw new ArgumentNullException("culture");
            }
            if (value == null) {
                throw new ArgumentNullException("value");
            }
            // Only an exact TimeSpan is accepted, so a nullable or boxed subtype is rejected
            // rather than guessed at.
            if (value.GetType() != typeof (TimeSpan)) {
                throw new ArgumentException("Unsupported conversion type", "value");
            }
            if (targetType != typeof (String)) {
                throw new ArgumentException("Only conversion to string is supported.", "targetType");
            }

            TimeSpan retentionTime = (TimeSpan) value;
            // The result is in minutes whenever a minutes part remains, or the span is under an
            // hour. For example, 90 minutes gives "90 minutes" rather than "1 hour". Seconds never
            // choose the unit; they only affect rounding.
            if (retentionTime.Minutes != 0 || retentionTime.TotalHours < 1)
            {
                // Math.Round rounds halves to even by default. So 30 seconds becomes 0 and 2.5
                // minutes becomes 2.
                int minutes = (int)Math.Round(retentionTime.TotalMinutes);
                // A zero or negative span, or one that rounds to zero, shows as blank instead of
                // "0 minutes".
                if (minutes <= 0) {
                    return String.Empty;
                }
                else if (minutes != 1) {
                    return String.Format(culture, Resources.Page_SelectStorage_Retention_MinutesFormat, minutes);
                }
                else {
                    return Resources.Page_SelectStorage_Retention_Minute;
                }
            }
            // This is reached only with whole hours and no minutes part. A non-zero hours part, or
            // less than a day, stays in hours: 36 hours gives "36 hours", not "1.5 days".
            if (retentionTime.Hours != 0 || retentionTime.TotalDays < 1) {
                int hours = (int)Math.Round(retentionTime.TotalHours);
                // The count 1 uses its own singular text. Every other count goes through the
                // plural format.
                if (hours != 1) {
                    return String.Format(culture, Resources.Page_SelectStorage_Retention_HoursFormat, hours);
                }
                else {
                    return Resources.Page_SelectStorage_Retention_Hour;
                }
            }
            else {
                // Only whole-day spans with no hours or minutes part get here, for example 48
                // hours gives "2 days".
                int days = (int)Math.Round(retentionTime.TotalDays);
                if (days != 1) {
                    return String.Format(culture, Resources.Page_SelectStorage_Retention_DaysFormat, days);
                }
                else {
                    return Resources.Page_SelectStorage_Retention_Day;
                }
            }
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Display only. The text is never parsed back into a TimeSpan.
            throw new InvalidOperationException("This is a one way converter");
        }
    }
}
