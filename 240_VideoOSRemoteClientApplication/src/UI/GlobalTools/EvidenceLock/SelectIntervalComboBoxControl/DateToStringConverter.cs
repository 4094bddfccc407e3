/*
 * Formats DateTime values as text for one-way XAML bindings, using the time zone manager. As a
 * markup extension it returns itself from ProvideValue, so it can be used inline in XAML without a
 * resource entry.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.Managers;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock.SelectIntervalComboBoxControl
{
    [MarkupExtensionReturnType(typeof(string))]
    public class DateToStringConverter : MarkupExtension, IValueConverter
    {
        private readonly ITimeZoneManager _timeZoneManager;

        public DateToStringConverter()
        { 
            // Resolved once per converter instance; each inline XAML use creates its own instance.
            _timeZoneManager = NotRecommendedIoCUtils.ResolveDependency<ITimeZoneManager>(true);
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values that are not a DateTime, including null, pass through unchanged.
            if (!(value is DateTime date))
                return value;

            // Check for invalid DateTime values.
            if (date <= DateTime.MinValue || date >= DateTime.MaxValue)
                return string.Empty;

            // Uses the general "G" date and time pattern after the time zone manager's conversion.
            return _timeZoneManager.ConvertAndFormat("G", date);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing leaves the source untouched, which makes the conversion one-way.
            return Binding.DoNothing;
        }
    }
}
