using System;
using System.Globalization;
using System.Windows.Data;

using VideoOS.Administration.WpfControls.Wizards.MoveHardware.View;

using Resources = VideoOS.Administration.WpfControls.Wizards.MoveHardware.View.Resources;
using VideoOS.Utilities.Formatting;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
    /// <summary>
    ///     Value conversion class which formats the detailed storage usage as displayed in the UI.
    /// </summary>
    public class StorageUsageSummaryMultiValueConverter : IMultiValueConverter
    {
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
            // The binding must supply exactly two values: used bytes at index 0, then available
            // bytes at index 1.
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }
            if (targetType == null)
            {
                throw new ArgumentNullException("targetType");
            }
            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }
            if (targetType != typeof(String))
            {
                throw new ArgumentException("Unsupported conversion type", "targetType");
            }
            if (values.Length != 2)
            {
                throw new ArgumentException("Unsupported values", "values");
            }
            // -1 marks a value as unknown. A null input keeps it, and the check against zero below
            // then drops it.
            Int64 freeBytes = -1;
            Int64 usedBytes = -1;
            if (values[0] != null)
            {
                // Convert.ToInt64 accepts any IConvertible source, for example a UInt64 or a
                // string. It throws if the value does not fit.
                usedBytes = System.Convert.ToInt64(values[0], CultureInfo.InvariantCulture);
            }
            if (values[1] != null)
            {
                freeBytes = System.Convert.ToInt64(values[1], CultureInfo.InvariantCulture);
            }

            String foundSize = null;
            String freeSize = null;
            // Zero counts as unknown, the same as missing. A storage with nothing used shows only
            // its available space.
            if (usedBytes > 0)
            {
                foundSize = StringFormatting.FormatByteSizeString(usedBytes);
            }
            if (freeBytes > 0)
            {
                freeSize = StringFormatting.FormatByteSizeString(freeBytes);
            }
            if (foundSize == null && freeSize == null)
            {
                // With neither size known the cell stays blank rather than showing "0 bytes".
                return String.Empty;
            }
            else if (freeSize != null && foundSize != null)
            {
                // The format places argument {1} (used) before {0} (available). The argument order
                // here must match the resource text.
                return String.Format(culture, Resources.Page_SelectStorage_UsageFormat_UsedOfAvailable, freeSize, foundSize);
            }
            else if (foundSize != null)
            {
                return String.Format(culture, Resources.Page_SelectStorage_UsageFormat_UsedSpaceOnly, foundSize);
            }
            else
            {
                return String.Format(culture, Resources.Page_SelectStorage_UsageFormat_AvailableSpaceOnly, freeSize);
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
