/*
 * Value converter that turns the Icon of an access control element, a System.Drawing image, into a
 * WPF ImageSource for tree view items. Any other value, or a null icon, gives null. ConvertImage
 * can also be called on its own.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace
{
    /// <summary>
    /// Converts the image contained in AccessControlElement to an ImageSource usable by a WPF TreeViewItem.
    /// </summary>
    internal class TreeViewItemImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Values that are not an AccessControlElement, including null, produce no image.
            if (value as AccessControlElement != null)
            {
                return ConvertImage(((AccessControlElement)value).Icon);
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only: converting back is not supported.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Converts an image to an ImageSource.
        /// </summary>
        /// <param name="image">An image.</param>
        /// <returns>An image source of the input image.</returns>
        public static ImageSource ConvertImage(Image image)
        {
            if (image != null)
            {
                // Copying into a Bitmap allows GetHbitmap to be called whatever concrete Image
                // type the icon is.
                Bitmap bm = new Bitmap(image);
                // GetHbitmap creates a GDI handle that is not released automatically, hence the
                // DeleteObject call below.
                IntPtr hBitmap = bm.GetHbitmap();
                // The BitmapSource holds its own copy of the pixels, so the GDI handle can be
                // deleted right after.
                ImageSource imageSource =
                    Imaging.CreateBitmapSourceFromHBitmap(
                        hBitmap,
                        IntPtr.Zero,
                        Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());

                // If releasing the handle fails, a Win32Exception carrying the last Win32 error is
                // thrown and no image is returned.
                if (!NativeMethods.DeleteObject(hBitmap))
                    throw new Win32Exception();

                return imageSource;
            }
            return null;
        }
    }
}
