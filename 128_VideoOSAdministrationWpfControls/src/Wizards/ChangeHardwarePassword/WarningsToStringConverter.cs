using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    using VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword.View;

    /// <summary>
    /// Joins a list of warnings into the text of a single display block.
    /// </summary>
    [ValueConversion(typeof(IEnumerable<string>), typeof(string))]
    public class WarningsToStringConverter : IValueConverter
    {
        /// <summary>
        /// Singleton.
        /// </summary>
        private static readonly IValueConverter Singleton = new WarningsToStringConverter();

        private WarningsToStringConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            var result = string.Empty;

            // The cast requires an IEnumerable of strings, and Count() walks the sequence again
            // each time it is called, so the source should be a collection rather than a lazy
            // query.
            var warnings = (IEnumerable<string>)value; 
            // A single warning is shown as it is, with its own line breaks kept.
            if (warnings.Count() == 1)
            {
                result = warnings.First();
            } 
            else if (warnings.Count() > 1)
            {
                // Warnings are separated by a blank line, and the line breaks inside each warning
                // become spaces so the separator stays unambiguous. For example, "a\r\nb" and "c"
                // become "a b", a blank line, then "c".
                result = string.Join(
                    Environment.NewLine + Environment.NewLine,
                    warnings.Select(w =>
                        w.Replace("\n\n", " ")
                            .Replace("\r\n\r\n", " ")
                            .Replace("\r\n", " ")
                            .Replace("\n", " ")));
            }

            // An empty sequence yields an empty string, not an exception.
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
            get { return Singleton; }
        }
    }
}
