/*
 * Turns a platform Item's icon into a WPF ImageSource by copying it to a GDI bitmap, building a
 * BitmapSource from that bitmap's handle, and then freeing the handle. Non-Item values and null
 * icons give null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.Platform;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace
{
    internal class ItemToImageConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Item item)
            {
                return ConvertImage(item.Icon);
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public static ImageSource ConvertImage(Image image)
        {
            if (image != null)
            {
                // GetHbitmap is a Bitmap method, so any Image is first copied into a Bitmap.
                var bmp = new Bitmap(image);
                // GetHbitmap allocates a new GDI object that the caller must release with
                // DeleteObject.
                var handle = bmp.GetHbitmap();
                var res = Imaging.CreateBitmapSourceFromHBitmap(handle, IntPtr.Zero, Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());

                // A failed release is raised as a Win32Exception, and the converted image is not
                // returned.
                if (!NativeMethods.DeleteObject(handle))
                    throw new Win32Exception();
                return res;
            }

            return null;
        }
    }
}
