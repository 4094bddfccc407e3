using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    using VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword.View;

    /// <summary>
    /// Conversion code from <see cref="ChangeHardwarePasswordTaskStatus"/> to <see cref="string"/>.
    /// </summary>
    [ ValueConversion(typeof(ChangeHardwarePasswordOperation), typeof(string)) ]
    public class StatusToStringValueConverter : IValueConverter
    {
        /// <summary>
        /// Singleton.
        /// </summary>
        private static readonly IValueConverter Singleton = new StatusToStringValueConverter();

        /// <summary>
        /// Default private constructor.
        /// </summary>
        private StatusToStringValueConverter()
        {
        }

        /// <summary>
        /// Conversion method convert status to string.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws instead of returning an empty string, so the binding source must
            // always supply a status before the view is shown.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // The unboxing cast throws InvalidCastException for any type other than
            // ChangeHardwarePasswordTaskStatus, even though the attribute declares
            // ChangeHardwarePasswordOperation as the source type.
            var status = (ChangeHardwarePasswordTaskStatus)value;
            string result;

            // Each status maps to exactly one localized text, and the text is read from Resources
            // on every call, so switching the UI culture takes effect at the next binding update.
            switch (status)
            {
                case ChangeHardwarePasswordTaskStatus.Pending:
                    result = Resources.Page_ChangeHardwarePasswordProgress_Status_Pending;
                    break;
                case ChangeHardwarePasswordTaskStatus.ChangingPassword:
                    result = Resources.Page_ChangeHardwarePasswordProgress_Status_Processing;
                    break;
                case ChangeHardwarePasswordTaskStatus.DoneOk:
                    result = Resources.Page_ChangeHardwarePasswordProgress_Status_Ok;
                    break;
                case ChangeHardwarePasswordTaskStatus.DoneWithWarnings:
                    result = Resources.Page_ChangeHardwarePasswordProgress_Status_Ok_With_Warnings;
                    break;
                case ChangeHardwarePasswordTaskStatus.DoneFailed:
                    result = Resources.Page_ChangeHardwarePasswordProgress_Status_Failed;
                    break;
                // A status value added to the enum without a case here throws when it is
                // displayed, so this switch must grow along with the enum.
                default:
                    throw new ArgumentOutOfRangeException("value");
            }

            return result;
        }

        /// <summary>
        /// This is a one way converter. Do not use it as a two way converter.
        /// This method will throw <see cref="System.InvalidOperationException"/>.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>Nothing but exception.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException("This is a one way converter.");
        }

        /// <summary>
        /// Gets single instance of converter.
        /// </summary>
        public static IValueConverter Instance
        {
            // The constructor is private, so XAML must reach the converter through this static
            // instance and cannot instantiate it as a resource.
            get { return Singleton; }
        }
    }
}
