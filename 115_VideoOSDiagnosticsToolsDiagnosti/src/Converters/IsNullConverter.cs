/*
 * Value converter that reports whether the bound value is null and is shared through one lazily
 * created instance. The private constructor forces use of Instance.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.Diagnostics.Tools.DiagnosticsTool.Converters
{
    public sealed class IsNullConverter : IValueConverter
    {
        private static IsNullConverter _instance;

        static IsNullConverter()
        {
        }

        private IsNullConverter()
        {
        }

        /// <summary>
        /// The instance is created on first access and reused afterwards.
        /// </summary>
        public static IsNullConverter Instance => _instance ?? (_instance = new IsNullConverter());

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any non-null value, including an empty string or zero, gives false.
            return value == null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing leaves the source unchanged, so two-way bindings never write back.
            return Binding.DoNothing;
        }
    }
}
