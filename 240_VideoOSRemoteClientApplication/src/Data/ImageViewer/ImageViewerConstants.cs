/*
 * Exposes one static read-only short field with the value 19.
 */
namespace VideoOS.RemoteClient.Application.Data.ImageViewer
{
    public class ImageViewerConstants
    {
        public static readonly short DefaultTitleTextOffsetForIcons = 19;
    }
}
