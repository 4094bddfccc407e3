using System;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;

namespace VideoOS.RemoteClient.Application.Controllers.WindowManager
{
	/// <summary>
	/// Efficient type identification of the regular type
	/// </summary>
	/// <remarks>
	/// Regular windows are either sub windows of the main ui window (embedded types) or main ui window or an external window that is visible outside the main ui window.
	/// </remarks>
	public interface IRegularWindowManager : IWindowManager<ITabWorkroomController>
	{
		/// <summary>
		/// Occurs when [IsWindowTooltipVisible event].
		/// </summary>
		event EventHandler IsWindowTooltipVisibleChangedEvent;

		/// <summary>
		/// Gets or sets a value indicating whether [is window tooltip visible].
		/// </summary>
		/// <value>
		///   <c>true</c> if [is window tooltip visible]; otherwise, <c>false</c>.
		/// </value>
		bool IsWindowTooltipVisible { get; set; }
	}
}
