using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Platform.UI.ItemPicker.Utilities
{
    /// <summary>
    /// Turns the icon of an Item, a System.Drawing image, into what WPF shows: an image source, or
    /// an icon source for the VideoOS controls. The last conversion is kept, since a tree node asks
    /// for its icon each time it is shown.
    /// </summary>
    internal class IconSource
    {
        private System.Drawing.Image _lastIcon;
        private BitmapSource _lastImage;

        public VideoOSIconSourceBase GetIconSource(Item item)
        {
            var image = item == null ? null : GetImage(item);
            return image == null ? null : new VideoOSIconBitmapSource { BitmapSource = image };
        }

        public BitmapSource GetImage(Item item)
        {
            var icon = item.Icon;
            if (icon == null)
            {
                return null;
            }

            if (!ReferenceEquals(icon, _lastIcon))
            {
                _lastImage = ToBitmapSource(icon);
                _lastIcon = icon;
            }

            return _lastImage;
        }

        private static BitmapSource ToBitmapSource(System.Drawing.Image icon)
        {
            using (var stream = new MemoryStream())
            {
                icon.Save(stream, ImageFormat.Png);
                stream.Position = 0;

                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = stream;
                bitmapImage.EndInit();
                bitmapImage.Freeze();
                return bitmapImage;
            }
        }
    }
}
