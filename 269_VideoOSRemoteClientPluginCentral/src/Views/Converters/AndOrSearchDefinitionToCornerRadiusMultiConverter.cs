/*
 * Picks one of five configurable CornerRadius values for a search definition's visual, based on
 * the combine mode and the definition's position in the list, so AND-combined definitions can be
 * shaped by where they sit. Because it is a MarkupExtension that returns itself from ProvideValue,
 * it can be created inline in XAML with its radii set as attributes. The binding must supply the
 * definition collection, the combine type and the wrapper, in that order.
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
    public class AndOrSearchDefinitionToCornerRadiusMultiConverter : MarkupExtension, IMultiValueConverter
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

            // A missing wrapper or OR mode skips the position lookup, so every item then gets the
            // same Or radius.
            if (searchDefinitionWrapper == null || combineType == SearchResultCombineType.Or)
            {
                return Or;
            }

            // Position is found by comparing wrappers, not view models. A wrapper absent from the
            // list yields -1 and falls to MiddleAnd, unless the list is empty, where -1 equals
            // Count - 1 and LastAnd is returned.
            var index = searchDefinitions
                .Select(x => x.SearchDefinitionWrapper)
                .ToList()
                .IndexOf(searchDefinitionWrapper);

            // Example: with three definitions, index 0 gives FirstAnd, 1 gives MiddleAnd and 2
            // gives LastAnd; a lone definition gives SingleAnd instead of FirstAnd.
            if (index == 0 && searchDefinitions.Count == 1)
            {
                return SingleAnd;
            }

            if (index == 0)
            {
                return FirstAnd;
            }

            if (index == searchDefinitions.Count - 1)
            {
                return LastAnd;
            }

            return MiddleAnd;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public CornerRadius FirstAnd { get; set; }

        public CornerRadius SingleAnd { get; set; }

        public CornerRadius MiddleAnd { get; set; }

        public CornerRadius LastAnd { get; set; }

        public CornerRadius Or { get; set; }
    }
}
