/*
 * Maps a password task status to one of three objects that are supplied through its properties,
 * for use in one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    [ValueConversion(typeof(ChangeHardwarePasswordTaskStatus), typeof(object))]
    public class StatusToSingleValueConverter : IValueConverter
    {
        public object FailedResult { get; set; }
        public object WarningsResult { get; set; }
        public object DefaultResult { get; set; }

        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // The unboxing cast throws InvalidCastException when the value is not this enum. Every
            // status other than the two handled, DoneOk included, yields DefaultResult, and a
            // property that was never set yields null.
            switch ((ChangeHardwarePasswordTaskStatus)value)
            {
                case ChangeHardwarePasswordTaskStatus.DoneWithWarnings:
                    return WarningsResult;
                case ChangeHardwarePasswordTaskStatus.DoneFailed:
                    return FailedResult;
                default:
                    return DefaultResult;
            }
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            throw new InvalidOperationException("This is a one way converter.");
        }
    }
}
