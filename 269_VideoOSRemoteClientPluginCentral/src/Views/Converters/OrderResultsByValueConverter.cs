/*
 * Maps each SearchOrderResultsByEnum value to its localized display text from the string
 * resources. Values are passed back unchanged in the reverse direction.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using VideoOS.RemoteClient.Application.Managers.SearchManagers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Converters
{
    public class OrderResultsByValueConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not of this enum type makes the cast throw.
            switch ((SearchOrderResultsByEnum)value)
            {
                case SearchOrderResultsByEnum.OldestStartTime:
                    return Strings.OrderResultsByOldestStartTime;
                case SearchOrderResultsByEnum.NewestStartTime:
                    return Strings.OrderResultsByNewestStartTime;
                case SearchOrderResultsByEnum.NewestTriggerTime:
                // default is grouped with NewestTriggerTime, so an undefined enum number shows the
                // newest-trigger-time label.
                default:
                    return Strings.OrderResultsByNewestTriggerTime;
                case SearchOrderResultsByEnum.OldestTriggerTime:
                    return Strings.OrderResultsByOldestTriggerTime;
                case SearchOrderResultsByEnum.Relevance:
                    return Strings.OrderResultsByRelevance;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is passed through unconverted; no text-to-enum mapping is done.
            return value;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
