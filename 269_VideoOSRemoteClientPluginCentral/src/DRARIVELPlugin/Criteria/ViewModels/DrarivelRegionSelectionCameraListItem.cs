using VideoOS.Platform;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria.ViewModels
{
	/// <summary>
	/// List item for a DRARIVEL region selection. It adds nothing to the base.
	/// </summary>
	internal class DrarivelRegionSelectionCameraListItem : CameraListItem<DrarivelRegionSelectionAdapter>
	{
		public DrarivelRegionSelectionCameraListItem(Item item,
			DrarivelRegionSelectionAdapter regionSelection)
			: base(item, regionSelection)
		{
		}
	}
}
