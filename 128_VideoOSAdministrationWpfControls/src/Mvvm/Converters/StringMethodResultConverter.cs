/*
 * Binding converter that tests a string with IsNullOrEmpty or IsNullOrWhiteSpace and returns
 * TrueResult or FalseResult accordingly. The results default to boxed true and false. Setting them
 * lets XAML map emptiness directly to other values. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.Administration.WpfControls.Mvvm.Converters
{
    public class StringMethodResultConverter : IValueConverter
    {
        public enum Method
        {
            IsNullOrEmpty,
            IsNullOrWhiteSpace
        }

        public Method ConversionMethod { get; set; }

        /// <summary>
        /// Object returned when conversion is <see langword="true"/>
        /// </summary>
        public object TrueResult { get; set; }

        /// <summary>
        /// Object returned when conversion is <see langword="false"/>
        /// </summary>
        public object FalseResult { get; set; }

        /// <summary>
        /// Boxed once and shared by all instances, so the default results don't box a new bool for
        /// each converter.
        /// </summary>
        private static object TrueBox = true;
        private static object FalseBox = false;
        
        public StringMethodResultConverter()
        {
            ConversionMethod = Method.IsNullOrEmpty;
            TrueResult = TrueBox;
            FalseResult = FalseBox;
        }
        
        #region Implementation of IValueConverter

        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string value makes this cast throw; null passes through and counts as empty.
            string text = (string) value;

            switch (ConversionMethod)
            {
                case Method.IsNullOrEmpty:
                    return string.IsNullOrEmpty(text) ? TrueResult : FalseResult;
                // Example: "  " is not null-or-empty, so the default method gives FalseResult, but
                // it is null-or-white-space, which gives TrueResult.
                case Method.IsNullOrWhiteSpace:
                    return string.IsNullOrWhiteSpace(text) ? TrueResult : FalseResult;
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
