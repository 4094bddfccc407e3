/*
 * Supplies the smart search rules to the region-selection view model. Each list item wraps the
 * filter value's selection for its camera; when that selection is missing, one is created with
 * default grid values and added to the filter. A camera's entry is enabled when the server
 * configuration grants it smart search access. The number of cameras with regions is not limited.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers.SmartSearchController;
using VideoOS.SearchAgents.Shared;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria.ViewModels
{
	internal class SmartSearchCameraListItemHelper : ICameraListItemHelper<SmartSearchRegionSelectionAdapter, SmartSearchFilterValue>
	{
		public ICameraListItem<SmartSearchRegionSelectionAdapter> CreateCameraListItem(
			Item item,
			SmartSearchFilterValue filterValue,
			bool enabled)
		{
			return new SmartSearchCameraListItem(item,
				new SmartSearchRegionSelectionAdapter(GetOrCreateRegionSelection(item, filterValue), enabled));
		}

		public bool FilterValueHasRegionSelectionForCamera(SmartSearchFilterValue filterValue, ICameraListItem<SmartSearchRegionSelectionAdapter> camera)
		{
			return TryGetRegionSelection(filterValue, camera.Item, out _);
		}

		public bool ShouldCameraListItemBeEnabledForCamera(Item camera)
		{
			// Looks the camera up in the server configuration by object id and returns its smart
			// search access flag as the enabled state.
			var cam = Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration
				.GetCamera(camera.FQID.ObjectId);
			return cam.CameraAccess.SmartSearch;
		}

		public bool CanMoreRegionsBeAdded(IEnumerable<ICameraListItem<SmartSearchRegionSelectionAdapter>> allCameras,
			ICameraListItem<SmartSearchRegionSelectionAdapter> selectedCamera)
		{
			return true;
		}

		private static bool TryGetRegionSelection(SmartSearchFilterValue filterValue,
			Item camera, out SmartSearchRegionSelection regionSelection)
		{
			// Matches by camera object id, so if several selections exist for the same camera, the
			// first one wins.
			regionSelection = filterValue.Selections.FirstOrDefault(s => Equals(s.Item.FQID.ObjectId, camera.FQID.ObjectId));
			return regionSelection != null;
		}

		private static SmartSearchRegionSelection GetOrCreateRegionSelection(Item camera, SmartSearchFilterValue filterValue)
		{
			if (TryGetRegionSelection(filterValue, camera, out SmartSearchRegionSelection regionSelection))
			{
				return regionSelection;
			}

			// A missing selection starts with the controller's default grid mask and size and a
			// threshold of 50.
			var newRegion = new SmartSearchRegionSelection
			{
				Item = camera,
				Mask = SmartSearchController.DefaultGridMask,
				Size = new Size
				{
					Width = SmartSearchController.DefaultGridWidth,
					Height = SmartSearchController.DefaultGridHeight
				},
				Threshold = 50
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
