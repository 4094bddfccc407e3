using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    using VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword.View;

    /// <summary>
    /// One-way converter from a pre-validation error code to the message shown on the
    /// pre-validation page.
    /// </summary>
    [ValueConversion(typeof(PreValidationErrorCode), typeof(string))]
    public class ValidationErrorToStringValueConverter : IValueConverter
    {
        /// <summary>
        /// Singleton.
        /// </summary>
        private static readonly IValueConverter Singleton = new ValidationErrorToStringValueConverter();

        /// <summary>
        /// Gets single instance of converter.
        /// </summary>
        public static IValueConverter Instance
        {
            get { return Singleton; }
        }

        private ValidationErrorToStringValueConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Both "not found" codes share one message, because either way the fix is to refresh
            // the list and try again.
            switch ((PreValidationErrorCode)value)
            {
                case PreValidationErrorCode.SourceRecordingServerNotFound:
                case PreValidationErrorCode.SelectedHardwareNotFound:
                    return Resources.Page_PreValidation_MsgMustRefresh;
                case PreValidationErrorCode.NoHardwareToChangePassword:
                    return Resources.Page_PreValidation_MsgNoHardware;
                // An error code with no case here throws rather than showing an empty message.
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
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
    }
}
