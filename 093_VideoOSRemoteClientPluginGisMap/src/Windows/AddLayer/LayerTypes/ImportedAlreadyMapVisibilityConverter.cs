/*
 * Binding converter returning Visible only for map overview entries whose map id is listed in
 * MigrateLegacyMapSettings.ImportedAlreadyMaps.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using VideoOS.RemoteClient.Plugin.GisMap.View.TransformLayer.AddLegacyMapFlow;
using VideoOS.RemoteClient.Plugin.Map.Windows;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer.LayerTypes
{
    public class ImportedAlreadyMapVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is MapOverview.MapOverviewID overviewId)
            {
                // Entries without a map, and values of any other type, fall through to Collapsed.
                if (overviewId.Map != null&& MigrateLegacyMapSettings.ImportedAlreadyMaps.Contains(overviewId.Map.ID.ID))
                {
                    return Visibility.Visible;
                }
            }

            return Visibility.Collapsed;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The conversion works one way only.
            throw new NotSupportedException();
        }
    }
}
