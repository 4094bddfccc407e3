/*
 * Computes how wide the main scope title may grow. It subtracts the template list width and the
 * duration selector's minimum width from the search template view's actual width, and clamps the
 * result at zero.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.SearchTemplates;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Converters
{
    internal class MainScopeTitleMaxWidthConverter : MarkupExtension, IMultiValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var searchTemplatesListItemsWidth = (GridLength)values[0];
            var scopeDurationSelectorMinimumWidth = (double)values[1];
            var view = (SearchTemplateView)values[2];

            // Example: a 600 px view, a 250 px list width and a 200 px selector minimum leave 150.
            // GridLength.Value is used as-is, so a star or Auto length contributes its raw number.
            var maximumWidth = view.ActualWidth - searchTemplatesListItemsWidth.Value - scopeDurationSelectorMinimumWidth;

            // Keeps a negative result, such as when the view is narrower than both parts together,
            // from being returned as a width.
            return Math.Max(0, maximumWidth);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
