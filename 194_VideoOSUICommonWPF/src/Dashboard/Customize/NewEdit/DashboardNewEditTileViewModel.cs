/*
 * Groups the OK/Cancel and device-setup view models for the new-or-edit tile window and builds its
 * title once in the constructor. With no tile, the title is the new-camera or new-server string.
 * With a tile, it is the edit string for that kind, then " - ", then the tile's header. Both child
 * view models must be supplied, and each is null-checked before being stored.
 */
using VideoOS.UI.Common.WPF.CustomControls;
using VideoOS.UI.Common.WPF.Dashboard.Tiles;
using VideoOS.UI.Common.WPF.Utils.Validation;
using VideoOS.Utilities.Validation;

namespace VideoOS.UI.Common.WPF.Dashboard.Customize.NewEdit
{
	public class DashboardNewEditTileViewModel : IDashboardNewEditTileViewModel
	{
		private readonly IDeviceSetupControlViewModel _deviceSetupControlViewModel;
		private readonly IOkCancelControlViewModel _okCancelControlViewModel;
		private readonly DashboardTile _selectedTile;
		private readonly ConfigurableEntityCategory _typesOfEntity;

		public DashboardNewEditTileViewModel(
			IOkCancelControlViewModel okCancelControlViewModel,
			IDeviceSetupControlViewModel deviceSetupControlViewModel,
			ConfigurableEntityCategory typesOfEntity,
			DashboardTile selectedTile = null)
		{
			okCancelControlViewModel.NullCheck();
			deviceSetupControlViewModel.NullCheck();

			_deviceSetupControlViewModel = deviceSetupControlViewModel;
			_okCancelControlViewModel = okCancelControlViewModel;
			_selectedTile = selectedTile;
			_typesOfEntity = typesOfEntity;

			// set window title
			var titleString = string.Empty;
			if (selectedTile == null)
			{
				// Any category whose tile type is not Camera gets the server wording.
				titleString = typesOfEntity.TileTypeFromEntity() == DashboardTileType.Camera
					? resources.Strings.NewTileWindowTitleCamera
					: resources.Strings.NewTileWindowTitleServer;
			}
			else
			{
				// For example, editing a camera tile whose header is H produces the camera edit
				// title followed by " - H", formatted with the invariant culture.
				titleString = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} - {1}",
					typesOfEntity.TileTypeFromEntity() == DashboardTileType.Camera
						? resources.Strings.EditTileWindowTitleCamera
						: resources.Strings.EditTileWindowTitleServer, _selectedTile.DisplayHeader);
			}

			WindowTitle = titleString;
		}

		public string WindowTitle { get; set; }

		public IOkCancelControlViewModel OkCancelControlViewModel => _okCancelControlViewModel;

		public IDeviceSetupControlViewModel DeviceSetupControlViewModel => _deviceSetupControlViewModel;

		public ConfigurableEntityCategory TypesOfEntity => _typesOfEntity;
	}
}
