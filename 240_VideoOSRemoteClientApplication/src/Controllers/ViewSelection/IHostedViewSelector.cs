using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
	/// <summary>
	/// A hosted view selector is hosted in a workroom and provides a testable surface area for the host
	///
	/// Tests can obtain the <code>IHostedViewSelector</code> through the workroom host and use the interface
	/// to drive view selection testing
	/// </summary>
	/// <typeparam name="TWorkroom">The workroom type that hosts the view selector</typeparam>
	public interface IHostedViewSelector<out TWorkroom> : IViewSelector where TWorkroom: IWorkroom
	{
		/// <summary>
		/// Gets the selected workroom.
		/// </summary>
		/// <value>
		/// The selected workroom.
		/// </value>
		[NotNull]
		TWorkroom Host { get; }
	}
}
