/*
 * Multi-value binding converter that turns a custom field's column index into that field's name.
 * It expects the index as an int in the first value and the field definitions in the second. A
 * null value, any other shape, or an index with no matching definition yields an empty string.
 * Only the forward direction works, because ConvertBack throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Admin.PlateList.Converters
{
    public class MatchItemPropertyIndexToNameConverter : IMultiValueConverter
    {
        private const int MinimumCollectionSize = 2;

        public object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {
            if (values == null
                || values.Length < MinimumCollectionSize
                || values.Any(value => value == null)
                || !(values[0] is int)
                || !(values[1] is IEnumerable<LicensePlatePropertyDefinition> customFieldDefinitions))
            {
                return string.Empty;
            }

            var index = (int) values[0];
            // If several definitions share the index, the first one's name wins.
            var definition = customFieldDefinitions.FirstOrDefault(x => x.ColumnIndex.Equals(index));
            return definition == null ? string.Empty : definition.Name;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
