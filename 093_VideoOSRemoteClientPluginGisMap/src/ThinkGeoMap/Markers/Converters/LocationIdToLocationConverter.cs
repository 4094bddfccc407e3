/*
 * A two-way lookup between a location id and its LocationMapItem. Going forward, it finds the item
 * with the given Guid in the bound collection. Going back, it writes the chosen item's id to the
 * first source and leaves the collection untouched.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using VideoOS.RemoteClient.GisMapData.MapItems;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Converters
{
    public class LocationIdToLocationConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing leaves the target value unchanged while either input is missing or
            // of the wrong type.
            if ((values.Length != 2)
                || (!(values[0] is Guid))
                || (!(values[1] is IEnumerable<LocationMapItem>)))
            {
                return Binding.DoNothing;
            }

            // Null when no item has the id. SingleOrDefault throws if two items share the id.
            var result = ((IEnumerable<LocationMapItem>)values[1]).SingleOrDefault(x => x.Id == (Guid)values[0]);
            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if (!(value is LocationMapItem))
            {
                // This also covers a null selection, so the id source keeps its current value.
                return new object[] { Binding.DoNothing, Binding.DoNothing };
            }

            return new object[] { ((LocationMapItem)value).Id, Binding.DoNothing };
        }
    }
}
