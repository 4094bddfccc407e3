/*
 * Maps each of the five incident-detail category scope keys to a localized "Category N" label for
 * display, through an exact dictionary lookup. Binding is one-way: ConvertBack leaves the source
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using VideoOS.IM.Common.GlobalDefinitions.UserAccessManagement;
using VideoOS.IM.Plugin.Localization.Resources;

namespace VideoOS.IM.Plugin.WPFControls.CommonCode.Converters
{
    /// <summary>
    /// Map to localized columns names
    /// </summary>
    class CategoryLookupConverter : IValueConverter
    {
        /// <summary>
        /// Rebuilt on every access, so the labels follow the Strings resources in effect at that
        /// moment.
        /// </summary>
        private IReadOnlyDictionary<string, string> CategoryMapLabels => new Dictionary<string, string>
        {
            {DynamicalTypesAndOptionsScopeStrings.IncidentDetails_Category1, $"{Strings.Category} 1"},
            {DynamicalTypesAndOptionsScopeStrings.IncidentDetails_Category2, $"{Strings.Category} 2"},
            {DynamicalTypesAndOptionsScopeStrings.IncidentDetails_Category3, $"{Strings.Category} 3"},
            {DynamicalTypesAndOptionsScopeStrings.IncidentDetails_Category4, $"{Strings.Category} 4"},
            {DynamicalTypesAndOptionsScopeStrings.IncidentDetails_Category5, $"{Strings.Category} 5"},
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var nonLocalisedCategory = (string)value;
            // The indexer throws KeyNotFoundException for any value other than the five keys, and
            // ArgumentNullException for null.
            return CategoryMapLabels[nonLocalisedCategory];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing stops WPF from writing the label back to the source.
            return Binding.DoNothing;
        }
    }
}
