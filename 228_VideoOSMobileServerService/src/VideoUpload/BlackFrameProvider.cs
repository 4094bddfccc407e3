/*
 * Encodes one 320x240 blank bitmap as JPEG when the static instance is created, then hands every
 * caller that same byte array.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace VideoOS.Mobile.Server.Service.VideoUpload
{
    internal class BlackFrameProvider
    {
        private readonly byte[] _data;

        private BlackFrameProvider()
        {
            // New bitmap pixels are all zero, which JPEG stores as black.
            using (var blackFrame = new Bitmap(320, 240))
            {
                using (var stream = new MemoryStream())
                {
                    blackFrame.Save(stream, ImageFormat.Jpeg);
                    _data = stream.ToArray();
                }
            }
        }

        public byte[] Data => _data;

        public static BlackFrameProvider Instance = new BlackFrameProvider();
    }
}
