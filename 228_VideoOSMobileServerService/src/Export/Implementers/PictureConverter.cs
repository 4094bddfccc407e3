/*
 * Holds an image format chosen at construction and re-encodes raw picture bytes into that format
 * through ImageUtils.Convert.
 */
using System.Drawing.Imaging;
using VideoOS.Mobile.VideoSource;

namespace VideoOS.Mobile.Server.Service.Export.Implementers
{
    internal class PictureConverter
    {
        private readonly ImageFormat _format;

        public PictureConverter(ImageFormat format)
        {
            _format = format;
        }

        public byte[] Convert(byte[] data)
        {
            return ImageUtils.Convert(data, _format, null);
        }
    }
}
