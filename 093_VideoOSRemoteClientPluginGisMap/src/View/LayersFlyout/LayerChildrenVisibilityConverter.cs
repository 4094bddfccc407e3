/*
 * Turns a layer's child collection into the visibility of the element showing it. Only an
 * ObservableCollection of LayerVisibilityItemData with at least one entry gives Visible; null,
 * empty or other types give Collapsed. Converting back throws.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.LayersFlyout
{
    class LayerChildrenVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ObservableCollection<LayerVisibilityItemData> children && children.Count > 0)
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException();
        }
    }
}
