using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Controllers.HotspotController
{
	/// <summary>
	/// A global hotspot controller that extends hotspot behavior across all windows
	/// </summary>
	public interface IGlobalHotspotController : IHotspotController
	{
		/// <summary>
		/// Updates the hotspot camera based on workroom
		/// </summary>
		/// <param name="workroom">The currently selected workroom</param>
		/// <param name="camera">The camera that is the new hotspot, <code>null</code> to clear the hotspot</param>
		void UpdateHotspotCamera([NotNull] IWorkroom workroom, [CanBeNull] Camera camera);
	}
}
