using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.RemoteClient.Application.Controllers.SmartSearchController;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria.ViewModels
{
	/// <summary>
	/// Region selections for DRARIVEL search, capped at MaxRegionsAllowed cameras with an area.
	/// </summary>
	internal class RegionSelectionCameraListItemHelper : ICameraListItemHelper<DrarivelRegionSelectionAdapter, RegionSelectionFilterValue>
	{
		internal int MaxRegionsAllowed { get; }

		public RegionSelectionCameraListItemHelper(int maxRegionsAllowed)
		{
			//This number can never be less than one.
			MaxRegionsAllowed = maxRegionsAllowed > 0 ? maxRegionsAllowed : int.MaxValue;
		}

		public ICameraListItem<DrarivelRegionSelectionAdapter> CreateCameraListItem(
			Item item,
			RegionSelectionFilterValue filterValue,
			bool enabled)
		{
			return new DrarivelRegionSelectionCameraListItem(item,
				new DrarivelRegionSelectionAdapter(GetOrCreateRegionSelection(item, filterValue)));
		}

		public bool FilterValueHasRegionSelectionForCamera(RegionSelectionFilterValue filterValue, ICameraListItem<DrarivelRegionSelectionAdapter> camera)
		{
			return TryGetRegionSelection(filterValue, camera.Item, out _);
		}

		public bool ShouldCameraListItemBeEnabledForCamera(Item camera)
		{
			return true;
		}

		public bool CanMoreRegionsBeAdded(IEnumerable<ICameraListItem<DrarivelRegionSelectionAdapter>> allCameras,
			ICameraListItem<DrarivelRegionSelectionAdapter> selectedCamera)
		{
			var numberOfCamerasWithRegions = allCameras.Count(c => c.RegionSelection.HasSelectedRegion);
			// Say the cap is 2 and two cameras already hold areas. A third camera without one
			// cannot be edited, but either of the two still can.
			return numberOfCamerasWithRegions < MaxRegionsAllowed || selectedCamera.RegionSelection.HasSelectedRegion;
		}

		private static bool TryGetRegionSelection(RegionSelectionFilterValue filterValue, Item camera, out RegionSelection regionSelection)
		{
			// Cameras are matched by ObjectId. With duplicates the first selection wins.
			regionSelection = filterValue.Selections.FirstOrDefault(s => Equals(s.Item.FQID.ObjectId, camera.FQID.ObjectId));
			return regionSelection != null;
		}

		private static RegionSelection GetOrCreateRegionSelection(Item camera, RegionSelectionFilterValue filterValue)
		{
			if (TryGetRegionSelection(filterValue, camera, out var regionSelection))
			{
				return regionSelection;
			}

			// New selections use the controller's default grid size and mask.
			var newRegion = new RegionSelection
			{
				Item = camera,
				Mask = SmartSearchController.DefaultGridMask,
				Size = new System.Drawing.Size
				{
					Width = SmartSearchController.DefaultGridWidth,
					Height = SmartSearchController.DefaultGridHeight
				}
			};
			// Only if a new region selection was created,
			// the new list item needs to be added to the filter value.
			// Otherwise if the FilterValueBase.Changed event gets raised,
			// the selected region gets overwritten by the full frame region.
			filterValue.Selections.Add(newRegion);

			return newRegion;
		}
	}
}
