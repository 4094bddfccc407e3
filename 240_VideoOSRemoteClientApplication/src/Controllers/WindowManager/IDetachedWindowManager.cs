using System;

namespace VideoOS.RemoteClient.Application.Controllers.WindowManager
{
	/// <summary>
	/// Efficient type identification of the detached type
	/// </summary>
	/// <remarks>
	/// Detached windows are free floating windows that are visible outside the <see cref="VideoOS.RemoteClient.Application.UI.MainUIWindow"/>.
	/// </remarks>
	/// <seealso cref="VideoOS.RemoteClient.Application.Controllers.WindowManager.IRegularWindowManager"/>
	public interface IDetachedWindowManager : IRegularWindowManager, IChildWindowManager
	{
		/// <summary>
		/// Occurs when [IsLinkedWindowChanged event].
		/// </summary>
		event EventHandler IsLinkedWindowChangedEvent;

		/// <summary>
		/// Gets or sets a value indicating whether the tab navigation is disabled.
		/// </summary>
		/// <value>
		///   <c>true</c> if tab navigation is disabled; otherwise, <c>false</c>.
		/// </value>
		bool IsTabNavigationDisabled { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [is live playback navigation disabled].
		/// </summary>
		/// <value>
		///   <c>true</c> if [is live playback navigation disabled]; otherwise, <c>false</c>.
		/// </value>
		bool IsLivePlaybackNavigationDisabled { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [is linked window].
		/// </summary>
		/// <value>
		///   <c>true</c> if [is linked window]; otherwise, <c>false</c>.
		/// </value>
		bool IsLinkedWindow { get; set; }
	}
}
