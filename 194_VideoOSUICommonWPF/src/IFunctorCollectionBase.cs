/*
 * Host callbacks shared by the dashboard: error dialog, details list, read and write permission,
 * and wrapped access.
 */
using VideoOS.UI.Common.WPF.Dashboard;

namespace VideoOS.UI.Common.WPF
{
	public interface IFunctorCollectionBase
	{
		IFunctionObject<string> ShowErrorDialog { get; set; }
		IFunctionObject<IDashboardTileViewModel> ShowDetailsList { get; set; }
		IFunctionObject<bool> HasReadPermission { get; set; }
		IFunctionObject<bool> HasWritePermission { get; set; }
		IHandledVmoAccess HandledVmoAccess { get; set; }
	}
}
