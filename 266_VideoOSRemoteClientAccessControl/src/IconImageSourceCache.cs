using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media;
using VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace;

namespace VideoOS.RemoteClient.AccessControl
{
    /// <summary>
    /// The WPF images of the access control icons, made once per icon until the access control
    /// login closes.
    /// </summary>
    internal static class IconImageSourceCache
    {
        private static readonly Dictionary<Image, ImageSource> _imageSources = new Dictionary<Image, ImageSource>();

        public static ImageSource GetImageSource(Image icon)
        {
            lock (_imageSources)
            {
                if (icon != null && !_imageSources.ContainsKey(icon))
                {
                    _imageSources[icon] = TreeViewItemImageConverter.ConvertImage(icon);
                }
                return icon == null ? null : _imageSources[icon];
            }
        }

        public static void Clear()
        {
            lock (_imageSources)
            {
                _imageSources.Clear();
            }
        }
    }
}
