/*
 * Combines three flags from a multi-binding (full screen, pinned, collapsed) into a Visibility.
 * The target shows only when it is not collapsed and is either pinned or not in full screen. Fewer
 * than three values, or any value that is not a bool, yields UnsetValue; converting back throws.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.Content
{
    public class FullScreenToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Count() < 3)
                return DependencyProperty.UnsetValue;

            bool? isFullscreen = values[0] as bool?;
            bool? isPinned = values[1] as bool?;
            bool? isCollapsed = values[2] as bool?;
            if (!isFullscreen.HasValue || !isPinned.HasValue || !isCollapsed.HasValue)
                return DependencyProperty.UnsetValue;

            // Example: full screen true, pinned false, collapsed false gives Collapsed, and
            // setting pinned to true turns it Visible.
            if ((!isCollapsed.Value)
                && (isPinned.Value || !isFullscreen.Value))
                return Visibility.Visible;
            else
                return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
