namespace VideoOS.RemoteClient.Application.Controllers.WindowManager
{
	/// <summary>
	/// The window manager of the application's main window (window number 1); see <see cref="MainWindowManager"/>.
	/// </summary>
	public interface IMainWindowManager : IRegularWindowManager
	{
	}
}
