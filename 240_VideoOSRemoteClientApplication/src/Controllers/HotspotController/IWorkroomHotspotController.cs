using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Controllers.HotspotController
{
	/// <summary>
	/// A workroom hotspot controller that tracks hotspots per workroom
	/// </summary>
	public interface IWorkroomHotspotController : IHotspotController
	{
		/// <summary>
		/// Updates the hotspot camera
		/// </summary>
		/// <param name="camera">The camera that is the new hotspot, <code>null</code> to clear the hotspot</param>
		void UpdateHotspotCamera([CanBeNull] Camera camera);
	}
}
