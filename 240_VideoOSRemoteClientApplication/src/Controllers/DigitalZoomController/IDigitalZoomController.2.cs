using System;

using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

namespace VideoOS.RemoteClient.Application.Controllers.DigitalZoomController
{
	/// <summary>
	/// Digital Zoom (eptz) Controller.
	/// </summary>
	public interface IDigitalZoomController
	{
		/// <summary>
		/// Raised when the users interact with the UI to zoom in or out.
		/// </summary>
		event EventHandler<DigitalZoomPtzEventArgs> DigitalZoomPtzEvent;

		/// <summary>
		/// Raised when the current digital zoom rectangle changed.
		/// </summary>
		event EventHandler<CurrentDigitalZoomRectangleChangedEventArgs> CurrentDigitalZoomRectangleChangedEvent;

		/// <summary>
		/// Gets or sets the selected digital zoom enabled.
		/// </summary>
		/// <value>
		/// The selected digital zoom enabled.
		/// </value>
		bool SelectedDigitalZoomEnabled { get; set; }

		/// <summary>
		/// Digital PTZ relative zoom in/out.
		/// </summary>
		/// <param name="ptzMoveRelativeType">Relative zoom in/out.</param>
		void DigitalZoomPtz(PtzMoveRelativeTypes ptzMoveRelativeType);

		/// <summary>
		/// Sets the digital zoom enabled.
		/// </summary>
		/// <param name="contentHolder">The content holder.</param>
		/// <param name="digitalZoomEnabled">if set to <c>true</c> [digital zoom enabled].</param>
		void SetDigitalZoomEnabled(ContentHolderBase contentHolder, bool digitalZoomEnabled);

		/// <summary>
		/// Sets the current digital zoom rectangle.
		/// </summary>
		/// <param name="cameraViewItem">The camera view item.</param>
		/// <param name="digitalZoomRectangle">The digital zoom rectangle.</param>
		void SetCurrentDigitalZoomRectangle(CameraViewItem cameraViewItem, DigitalZoomRectangle digitalZoomRectangle);
	}

	/// <summary>
	/// Global Digital Zoom (eptz) Controller.
	/// </summary>
	public interface IGlobalDigitalZoomController : IDisposable
	{
		/// <summary>
		/// Raised when the global digital zoom enabled changes.
		/// </summary>
		event EventHandler GlobalDigitalZoomEnabledChangedEvent;

		/// <summary>
		/// Gets a value indicating whether use the global digital zoom settings.
		/// </summary>
		/// <value>
		///   <c>true</c> if use global Digital Zoom settings; otherwise, <c>false</c>.
		/// </value>
		bool UseGlobalDigitalZoomSettings { get; }

		/// <summary>
		/// Gets or sets a value indicating whether the global digital zoom enabled.
		/// </summary>
		/// <value>
		///   <c>true</c> if the global digital zoom enabled; otherwise, <c>false</c>.
		/// </value>
		bool GlobalDigitalZoomEnabled { get; set; }
	}
}
