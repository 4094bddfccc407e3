/*
 * One-way WPF converter that turns a System.Drawing Bitmap into a WPF image source for bindings.
 * ConvertBack throws, so the binding cannot write a value back.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.Transact.ClientPlugin.WorkspaceViewItem
{
    public class ImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Utilities.BitmapConversion.ToBitmapSource(value as Bitmap);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
