using System;
using VideoOS.UI.Common.WPF.Utils;

namespace VideoOS.RemoteClient.Application.Controllers.PtzSessionController
{
	/// <summary>
	/// Tracks PTZ session ownership per camera; cameras are reference-counted, so every
	/// RegisterCamera needs a matching UnregisterCamera.
	/// </summary>
	public interface IPtzSessionController : IDisposable
	{
		/// <summary>
		/// Each event carries the session info of the camera whose user, remaining time or
		/// reservation state changed.
		/// </summary>
		event EventHandler<EventArgs<PtzSessionControllerInfo>> PtzSessionUserChangedEvent;
		event EventHandler<EventArgs<PtzSessionControllerInfo>> PtzSessionTimeChangedEvent;
		event EventHandler<EventArgs<PtzSessionControllerInfo>> PtzSessionReservationStateChangedEvent;

		/// <summary>
		/// Gets the ptz session info.
		/// </summary>
		/// <param name="cameraId">The camera id.</param>
		/// <returns></returns>
		PtzSessionControllerInfo GetPtzSessionInfo (Guid cameraId);

		/// <summary>
		/// Helper function for testing; get a camera's reference count
		/// </summary>
		/// <param name="cameraId">The camera id.</param>
		/// <returns></returns>
		int GetReferenceCount (Guid cameraId);
		
		/// <summary>
		/// Registers the camera.
		/// </summary>
		/// <param name="cameraId">The camera id.</param>
		void RegisterCamera(Guid cameraId);

		/// <summary>
		/// Unregisters the camera.
		/// </summary>
		/// <param name="cameraId">The camera id.</param>
		void UnregisterCamera(Guid cameraId);

		/// <summary>
		/// Starts this instance.
		/// </summary>
		void Start(); 

		/// <summary>
		/// Stops this instance.
		/// </summary>
		void Stop();
	}
}
