/*
 * Gives Visible when the bound value is a non-empty List<RuleEventBase>, and Hidden for null, an
 * empty list or any other type. Converting back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab
{
    public class SourceCellVisilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            List<RuleEventBase> ruleEvents = value as List<RuleEventBase>;
            if (ruleEvents != null && ruleEvents.Any())
            {
                return Visibility.Visible;
            }

            // Hidden, unlike Collapsed, keeps the element's layout space, so the surrounding
            // layout does not shift.
            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
