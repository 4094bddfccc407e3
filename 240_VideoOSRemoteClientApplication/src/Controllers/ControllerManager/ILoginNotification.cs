namespace VideoOS.RemoteClient.Application.Controllers.ControllerManager
{
	/// <summary>
	/// Interface for controllers which supports Login / Logout events
	/// 
	/// Note: it is very important that the implementations of this interface are managed by the ControllerManager.
	/// The login notification will not be sent to any controllers not registered with the ControllerManager.
	/// </summary>
	internal interface ILoginNotification
	{
		/// <summary>
		/// Invoked when about to log in
		/// </summary>
		void OnLogin();

		/// <summary>
		/// Invoked when logged out
		/// </summary>
		void OnLogout();
	}
}
