using System;

using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Controllers.LiveController
{
	/// <summary>
	/// Interface for global live controller.
	/// </summary>
	public interface ILiveController
	{
		/// <summary>
		/// Occurs when [PTZ toggle patrolling state event].
		/// </summary>
		event EventHandler<PtzTogglePatrollingStateEventArgs> PtzTogglePatrollingStateEvent;

		/// <summary>
		/// Raises the ptz toggle patrolling state event.
		/// </summary>
		/// <param name="cameraDevice">The camera device.</param>
		void PtzTogglePatrollingState(Camera cameraDevice);
	}
}
