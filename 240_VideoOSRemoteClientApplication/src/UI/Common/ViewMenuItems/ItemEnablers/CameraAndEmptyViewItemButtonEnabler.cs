/*
 * Enables only view items whose runtime type is exactly CameraViewItem or EmptyViewItem;
 * subclasses are rejected, and a null item throws from GetType.
 */
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.ItemEnablers
{
    class CameraAndEmptyViewItemButtonEnabler : IViewItemButtonEnabler
	{
		public bool ItemIsEnabled(ViewItemBase viewItem)
		{
			System.Type type = viewItem.GetType();
			return (type == typeof(CameraViewItem) || type == typeof(EmptyViewItem));
		}
	}
}
