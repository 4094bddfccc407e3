namespace VideoOS.RemoteClient.Application.Controllers.WindowManager
{
	/// <summary>
	/// The various states a window can be in.
	/// </summary>
	public enum WindowStates
	{
		/// <summary>
		/// Normal is the default, since it is the first member with value 0.
		/// </summary>
		Normal,
		Minimized,
		Maximized,
		FullScreen
	}
}
