/*
 * Binding converter that renders an exception as text, using the method chosen by
 * ConversionMethod. The only method is technical details, built by ExceptionDetailsFormatter.
 * Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.Common.Controls;

namespace VideoOS.Administration.WpfControls.Mvvm.Converters
{
    /// <summary>
    /// Converts exception to string.
    /// </summary>
    public class ExceptionToStringConverter : IValueConverter
    {
        /// <summary>
        /// Has a single member, TechnicalDetails.
        /// </summary>
        public enum Method
        {
            /// <summary>
            /// Builds message using <see cref="ExceptionDetailsFormatter"/>
            /// </summary>
            TechnicalDetails
        }

        public Method ConversionMethod { get; set; }

        public ExceptionToStringConverter()
        {
            // TechnicalDetails is also the enum's default value, so this matches an unset
            // property.
            ConversionMethod = Method.TechnicalDetails;
        }

        #region Implementation of IValueConverter

        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and non-exception values throw instead of producing empty text.
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            if (!(value is Exception))
            {
                throw new ArgumentException("Argument must be an exception.", nameof(value));
            }

            Exception exception = (Exception) value;

            switch (ConversionMethod)
            {
                case Method.TechnicalDetails:
                    return ExceptionDetailsFormatter.BuildTechnicalDetailsText(exception);
                // Reached only when ConversionMethod holds a value outside the enum's named
                // members, such as an integer cast to the enum.
                default:
                    throw new InvalidOperationException("Unsupported conversion method.");
            }
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Method not supported by this converter.");
        }

        #endregion
    }
}
