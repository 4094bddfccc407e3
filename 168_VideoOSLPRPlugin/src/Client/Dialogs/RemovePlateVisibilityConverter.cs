/*
 * Multi-binding converter that shows the remove-plate control only when either of the first two
 * bound flags is true and the user has write access to lists on the plate's site.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VideoOS.LPR.Plugin.Client.Dialogs
{
    public class RemovePlateVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects at least three values in this order: two booleans, then a PlateModel; a
            // value of any other type makes the cast throw.
            if ((bool)values[0] || (bool)values[1] )
            {
                if(LPRPluginDefinition.HasListsWriteAccess(((PlateModel)values[2]).SiteId))
                    return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        /// <summary>
        /// Used one way only; there is nothing to convert back, so it returns null.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
