/*
 * Camera list entry that pairs a camera Item with its SmartSearchRegionSelectionAdapter and adds
 * nothing to the base list item.
 */
using VideoOS.Platform;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria.ViewModels
{
	internal class SmartSearchCameraListItem : CameraListItem<SmartSearchRegionSelectionAdapter>
	{
		public SmartSearchCameraListItem(Item item,
			SmartSearchRegionSelectionAdapter regionSelection)
			: base(item, regionSelection)
		{
		}
	}
}
