/*
 * Holds no state or behaviour; its only member is an empty constructor.
 */
namespace VideoOS.RemoteClient.Application.Data.ContentTypes
{
	internal class ImageViewerContentHolderBase
	{		
		public ImageViewerContentHolderBase()
        {
        }
	}
}
