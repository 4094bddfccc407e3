/*
 * Decides the Visibility of an element for each search definition. The first definition in the
 * list gets NoneValue, and every later one gets AndValue or OrValue depending on the current
 * combine mode. Bound values arrive as the collection, the combine type and the wrapper, in that
 * order. The three Visibility results are set from XAML, since the class is a MarkupExtension that
 * returns itself.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Converters
{
    public class AndOrSearchDefinitionToVisibilityMultiConverter: MarkupExtension, IMultiValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var searchDefinitions = (ObservableCollection<ISearchDefinitionViewModel>)values[0];
            var combineType = (SearchResultCombineType)values[1];
            var searchDefinitionWrapper = values[2] as ISearchDefinitionWrapper;

            // A null wrapper is treated like the first item and gets NoneValue.
            if (searchDefinitionWrapper == null)
            {
                return NoneValue;
            }

            var index = searchDefinitions
                .Select(x => x.SearchDefinitionWrapper)
                .ToList()
                .IndexOf(searchDefinitionWrapper);

            // Only index 0 is special. A wrapper that is not found (-1) is treated like any later
            // item and gets the combine-mode value.
            if (index == 0)
            {
                return NoneValue;
            }

            return combineType == SearchResultCombineType.And ? AndValue : OrValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public Visibility NoneValue { get; set; }

        public Visibility AndValue { get; set; }

        public Visibility OrValue { get; set; }
    }
}
