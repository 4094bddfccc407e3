/*
 * What the new-or-edit tile window binds to: its title, the two child view models and the entity
 * category.
 */
using VideoOS.UI.Common.WPF.CustomControls;

namespace VideoOS.UI.Common.WPF.Dashboard.Customize.NewEdit
{
	public interface IDashboardNewEditTileViewModel
	{
		string WindowTitle { get; set; }
		IOkCancelControlViewModel OkCancelControlViewModel { get; }
		IDeviceSetupControlViewModel DeviceSetupControlViewModel { get; }

		ConfigurableEntityCategory TypesOfEntity { get; }
	}
}
