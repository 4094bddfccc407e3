/*
 * Maps the toolbar item's overflow setting onto WPF's ToolBar OverflowMode for one-way bindings,
 * with each of the three defined values given a direct counterpart.
 */
using System;
using System.Windows.Data;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;

namespace VideoOS.RemoteClient.Application.UI.BindingConverters
{
    /// <summary>
    /// Converts SC OverflowModeType to the corresponding WPF OverflowMode enum
    /// </summary>
    public class SCOverflowModeToWpfOverflowMode: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or a value of any other type yields null, as does an undefined enum value in
            // the default branch.
            if (!(value is OverflowModeType))
                return null;
            switch ((OverflowModeType)value)
            {
                case OverflowModeType.AlwaysInOverflow:
                    return System.Windows.Controls.OverflowMode.Always;
                case OverflowModeType.AsNeeded:
                    return System.Windows.Controls.OverflowMode.AsNeeded;
                case OverflowModeType.NeverInOverflow:
                    return System.Windows.Controls.OverflowMode.Never;
                default:
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only source-to-target conversion exists, so a TwoWay binding would throw when
            // writing back.
            throw new NotSupportedException();
        }
    }
}
