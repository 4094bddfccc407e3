using System;
using System.Drawing;

using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.RemoteClient.Application.Controllers.SmartSearchController
{
	/// <summary>
	/// How the user selects the exclude regions.
	/// </summary>
	public enum ExcludeRegionsSelectStateType
	{
		/// <summary>
		/// User can select the exclude regions.
		/// </summary>
		Select,

		/// <summary>
		/// User cannot select the exclude regions (exclude regions can be cleared by user).
		/// </summary>
		Clear
	}

	/// <summary>
	/// Interface for common state of Smart Search.
	/// </summary>
	public interface ISmartSearchController
	{
		/// <summary>
		/// Raised when the ShowGrid changed.
		/// </summary>
		event EventHandler ShowGridChangedEvent;

		/// <summary>
		/// Raised when the ExcludeRegionsSelectState changed.
		/// </summary>
		event EventHandler ExcludeRegionsSelectStateChangedEvent;

		/// <summary>
		/// Raised when the SmartSearch clear exclude region clicked.
		/// </summary>
		event EventHandler ClearExcludeRegionEvent;

		/// <summary>
		/// Raised when the SmartSearch Players should reload their motion overlay.
		/// </summary>
		event EventHandler<SetMotionOverlayEventArgs> SetMotionOverlayEvent;

		/// <summary>
		/// Raised when the SmartSearch grid changed.
		/// </summary>
		event EventHandler<CurrentSmartSearchGridChangedEventArgs> CurrentSmartSearchGridChangedEvent;

		/// <summary>
		/// Gets or sets a value indicating whether to show grid lines.
		/// </summary>
		/// <value>
		///   <c>true</c> if show grid lines; otherwise, <c>false</c>.
		/// </value>
		bool ShowGrid { get; set; }

		/// <summary>
		/// Gets or sets the state of the exclude region selection.
		/// </summary>
		/// <value>
		/// The state of the exclude region selection.
		/// </value>
		ExcludeRegionsSelectStateType ExcludeRegionsSelectState { get; set; }

		/// <summary>
		/// Clears the excluded regions.
		/// </summary>
		void ClearExcludeRegion();

		/// <summary>
		/// Sets the motion overlay for all Smart Search players, makes them load their motion overlay from the current motion mask.
		/// </summary>
		/// <param name="motionMask">The motion mask.</param>
		/// <remarks>Triggers an event to all players to reload the player's motion overlay because the motion mask has changed.</remarks>
		void SetMotionOverlay(IImageMask motionMask);

		/// <summary>
		/// Determines whether the SmartSearch grid size is new or different from the [edited] SmartSearch motion grid size
		/// </summary>
		/// <param name="cameraViewItem">The camera view item.</param>
		/// <returns>
		///   <c>true</c> if grid size is new or different from the [edited] SmartSearch motion grid size; otherwise, <c>false</c>.
		/// </returns>
		bool IsSmartSearchGridChanged(CameraViewItem cameraViewItem);

		/// <summary>
		/// Returns the SmartSearch motion grid - either backed up [edited] grid or original stored grid or initialized grid
		/// </summary>
		/// <param name="cameraViewItem">The camera view item.</param>
		/// <param name="gridSize">Size of the grid.</param>
		/// <param name="gridMask">The grid mask data.</param>
		void GetCurrentSmartSearchGrid(CameraViewItem cameraViewItem, out Size gridSize, out string gridMask);

		/// <summary>
		/// Sets the current (edited) motion grid
		/// </summary>
		/// <param name="cameraViewItem">The camera view item.</param>
		/// <param name="gridSize">Size of the grid.</param>
		/// <param name="gridMask">The grid mask data.</param>
		void SetCurrentSmartSearchGrid(CameraViewItem cameraViewItem, Size gridSize, string gridMask);
	}
}
