using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.AccessControl.Plugin.Resources.Strings;

namespace VideoOS.AccessControl.Plugin.UI.CameraToDoorMapper
{
    /// <summary>
    /// Text converter for drop message
    /// </summary>
    public class DropTextConverter : IValueConverter
    {
        /// <summary>
        /// Convert - returns Drag a camera here if empty
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string dropText = value as string;
            // A null, empty or whitespace name falls back to the localized hint.
            if(!string.IsNullOrWhiteSpace(dropText))
            {
                return dropText;
            }
            else
            {
                return StringResources.Message_DropCameraHere;
            }
        }

        /// <summary>
        /// ConvertBack - throws NotImplementedException
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only used in one-way bindings, so no conversion back is needed.
            throw new NotImplementedException();
        }
    }
}
