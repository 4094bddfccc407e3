/*
 * Declares the new/edit tile window view model. It combines an OK/Cancel view model and a device
 * setup view model, with a settable title and a read-only entity category.
 */
using System.Diagnostics.CodeAnalysis;

using VideoOS.UI.Common.WPF.CustomControls;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Dashboard.Tiles;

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
