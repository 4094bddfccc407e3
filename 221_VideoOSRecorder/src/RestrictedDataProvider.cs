using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Media;
using VideoOS.Platform.Primitives;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The frame sent in place of media that a user may not see, to clients that do not know data
    /// restriction (the others get an empty frame): for a camera a video packet with a plain JPEG
    /// picture, grey where the user has no access and black where the media is restricted; for
    /// metadata the restricted metadata packet; for audio the empty frame (silence needs the native
    /// media engine, which is not here).
    /// </summary>
    internal static class RestrictedDataProvider
    {
        private static readonly Lazy<byte[]> NoAccessPicture = new Lazy<byte[]>(() => CreatePicture(Color.Gray));

        private static readonly Lazy<byte[]> RestrictedPicture = new Lazy<byte[]>(() => CreatePicture(Color.Black));

        public static ReadOnlySharedBuffer RestrictedData(DeviceTypeEnum deviceType, DateTime time, ushort seqNo, bool useAlternativeRestriction)
        {
            IRestrictedMediaHelper helper = MediaProcessingFactory.Instance.CreateRestrictedMedia();
            switch (deviceType)
            {
                case DeviceTypeEnum.Camera:
                    return helper.CreateRestrictedVideoDataPackage((useAlternativeRestriction ? RestrictedPicture : NoAccessPicture).Value, time, seqNo);
                case DeviceTypeEnum.Metadata:
                    return helper.CreateRestrictedMetadataPacket(time, seqNo);
                default:
                    return WebServer.ImageServerRequestHandler.LockEmpty;
            }
        }

        private static byte[] CreatePicture(Color color)
        {
            using (var picture = new Bitmap(320, 240))
            using (var stream = new MemoryStream())
            {
                using (Graphics graphics = Graphics.FromImage(picture))
                {
                    graphics.Clear(color);
                }
                picture.Save(stream, ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }
    }
}
