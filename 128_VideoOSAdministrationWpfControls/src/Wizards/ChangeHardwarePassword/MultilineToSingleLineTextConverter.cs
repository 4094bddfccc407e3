/*
 * Turns a possibly multi-line string into its first non-empty line for one-way WPF bindings,
 * through one shared instance exposed by the static Instance property.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    [ValueConversion(typeof(string), typeof(string))]
    public class MultilineToSingleLineTextConverter : IValueConverter
    {
        /// <summary>
        /// Private, so the shared Instance is the only way to get this converter.
        /// </summary>
        private MultilineToSingleLineTextConverter()
        {
        }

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
            if (targetType == null)
            {
                throw new ArgumentNullException("targetType");
            }
            if (targetType != typeof(string))
            {
                throw new ArgumentException("Type not supported", "targetType");
            }
            // A value that is not a string fails this cast with an InvalidCastException.
            string importMessage = (string)value;
            // first: strip of leading and trailing newlines
            importMessage = importMessage.Replace('\r', '\n')
                .Trim(new char[] { '\n' });
            // Example: "\r\nFirst\r\nSecond" becomes "\n\nFirst\n\nSecond" and trims to
            // "First\n\nSecond". The cut below then leaves "First". Text with no newline is
            // returned unchanged.
            int lfPosition = importMessage.IndexOf('\n');
            if (lfPosition > -1)
            {
                importMessage = importMessage.Substring(0, lfPosition);
            }
            return importMessage;
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            throw new InvalidOperationException("This is a one way converter.");
        }

        public static IValueConverter Instance
        {
            get
            {
                return Singleton;
            }
        }

        private static readonly IValueConverter Singleton = new MultilineToSingleLineTextConverter();
    }
}
