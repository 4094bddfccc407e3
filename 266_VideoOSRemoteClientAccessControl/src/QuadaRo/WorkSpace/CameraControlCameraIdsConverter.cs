/*
 * WPF one-way converter, usable directly in XAML as a markup extension, that turns a sequence of
 * platform items or camera view models into a list of their FQIDs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Markup;
using VideoOS.Platform;
using VideoOS.RemoteClient.AccessControl.ViewModel;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace
{
    public class CameraControlCameraIdsConverter : MarkupExtension, IValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning itself lets XAML use the class as both markup extension and converter
            // instance.
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var ret = new List<FQID>();

            // The two type checks are independent; a value matching neither, including null,
            // yields an empty list rather than null.
            if (value is IEnumerable<Item> itemsResult)
            {
                foreach (var item in itemsResult)
                {
                    ret.Add(item.FQID);
                }
            }

            if (value is IEnumerable<CameraViewModel> cameraResult)
            {
                foreach (var item in cameraResult)
                {
                    ret.Add(item.CameraItem.FQID);
                }
            }

            return ret;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
