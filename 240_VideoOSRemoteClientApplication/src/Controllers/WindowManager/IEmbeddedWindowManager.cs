using VideoOS.RemoteClient.Application.Controllers.WorkroomController;

namespace VideoOS.RemoteClient.Application.Controllers.WindowManager
{
	/// <summary>
	/// The window manager of an embedded view; see <see cref="EmbeddedWindowManager"/>.
	/// </summary>
	public interface IEmbeddedWindowManager : IChildWindowManager, IWindowManager<IEmbeddedWorkroomController>
	{
	}
}
