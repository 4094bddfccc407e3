/*
 * A WPF multi-binding converter that turns a property column index into the name of the matching
 * property definition. It expects the index as values[0] and the definition collection as
 * values[1]; any missing, null or wrongly typed input, or an index with no definition, gives an
 * empty string. Only one-way use is supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Admin.MatchLists.Converters
{
    public class MatchItemPropertyIndexToNameConverter : IMultiValueConverter
    {
        private const int MinimumCollectionSize = 2;

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // At least two values are required and none may be null, even extra ones past index 1;
            // the first must be a boxed int and the second a LicensePlatePropertyDefinition
            // sequence.
            if (values == null ||
                (values.Length < MinimumCollectionSize || values.Any(value => value == null)) ||
                (!(values[0] is int) || !(values[1] is IEnumerable<LicensePlatePropertyDefinition>)))
            {
                return string.Empty;
            }

            //// index is ints
            IEnumerable<LicensePlatePropertyDefinition> customFieldDefinitions = (IEnumerable<LicensePlatePropertyDefinition>)values[1];
            var index = (int)values[0];
            // The first definition whose ColumnIndex equals the index wins, so a duplicate column
            // index shows only the earlier name.
            LicensePlatePropertyDefinition definition = customFieldDefinitions.FirstOrDefault(x => x.ColumnIndex.Equals(index));
            if (definition == null)
            {
                return string.Empty;
            }

            return definition.Name;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                            System.Globalization.CultureInfo culture)
        {
            // One-way only; a two-way binding would throw here.
            throw new NotImplementedException();
        }
    }
}
