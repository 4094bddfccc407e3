/*
 * Passes any non-null bound value through unchanged and turns null into
 * DependencyProperty.UnsetValue, which makes the WPF binding act as if no value were produced.
 * Conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar;

namespace VideoOS.RemoteClient.Application.UI.ContentHolderToolbar
{
    public class ToolBarMenuItemsToSubmenuConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                return value;
            }

            // UnsetValue makes the binding use its FallbackValue, or the target property's default
            // when none is set.
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
