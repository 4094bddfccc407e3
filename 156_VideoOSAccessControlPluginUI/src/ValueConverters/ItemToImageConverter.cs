/*
 * Turns an Item into a WPF image source for bindings. It uses the item's own icon and falls back
 * to the built-in image for that item. Values that are not items, or items with no image, produce
 * null.
 */
using System;
using System.Windows.Data;
using VideoOS.Platform;
using VideoOS.Platform.UI;
using VideoOS.UI.Common.WPF.Utils.Converters;

namespace VideoOS.AccessControl.Plugin.UI.ValueConverters
{
    using Util = VideoOS.Platform.UI.Util;

    /// <summary>
    /// Converts item to its image.
    /// </summary>
    internal class ItemToImageConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Item item)
            {
                var image = item.Icon;
                if (image == null)
                    image = Util.BuiltInItemToImage(item);

                if (image != null)
                {
                    return BitmapConverter.ConvertImageToImageSource(image);
                }
            }

            return null;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way conversion is supported, so bindings using this converter must not
            // write back.
            throw new NotSupportedException();
        }
    }
}
