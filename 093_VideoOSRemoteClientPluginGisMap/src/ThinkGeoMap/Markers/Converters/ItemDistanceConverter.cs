/*
 * Indents a tree view item by its depth. It counts how many TreeViewItem ancestors the item has in
 * the visual tree and returns a left margin of 19 units per level. Any value that is not a
 * TreeViewItem gets a zero margin.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Converters
{
    public class ItemDistanceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Thickness margin = new Thickness(0, 0, 0, 0);
            double x = 0;
            TreeViewItem item = value as TreeViewItem;
            if (item != null)
            {
                TreeViewItem itemParent = GetItemParent(item);

                // A top-level item has no TreeViewItem ancestor and stays at 0. An item two levels
                // down finds two ancestors and gets a Left margin of 38.
                while (itemParent != null)
                {
                    x++;
                    itemParent = GetItemParent(itemParent);
                }
                margin.Left = 19 * x;

            }
            return margin;
        }

        private TreeViewItem GetItemParent(TreeViewItem child)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(child);

            // Skips the non-TreeViewItem visuals between nested items, and returns null at the
            // visual root.
            while (parent != null && !(parent is TreeViewItem))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent as TreeViewItem;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
