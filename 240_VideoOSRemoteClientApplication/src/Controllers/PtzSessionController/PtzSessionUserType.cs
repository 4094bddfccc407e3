namespace VideoOS.RemoteClient.Application.Controllers.PtzSessionController
{
	/// <summary>
	/// Who currently holds the PTZ session of a camera.
	/// </summary>
	public enum PtzSessionUserType
	{
		/// <summary>
		/// Session holder not yet known, for example before the first status arrives.
		/// </summary>
		Unknown = 0,
		OtherUser = 1,
		Patrolling = 2,
		CurrentUser = 3,
		Idle = 4,
		// The PTZ toolbar item (ToolbarItemPtzControl) shows a virtual client's session as another user's; own value.
		VirtualClient = 5
	}
}
