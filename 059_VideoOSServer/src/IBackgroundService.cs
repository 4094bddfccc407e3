using System.Threading.Tasks;

namespace VideoOS.Server
{
	/// <summary>
	/// A service that is launched separately and can run sync and/or async in its own thread.
	/// </summary>
	/// <remarks>
	/// Methods that take infinite time to run, should create a task and run async. 
	/// </remarks>
	internal interface IBackgroundService
	{
		/// <summary>
		/// Has the service Start() method been called and has it completed?
		/// </summary>
		bool IsStarted { get; }
		/// <summary>
		/// Start service
		/// </summary>
		/// <remarks>
		/// Must not take infinite time as it will block the overall system - should create tasks to do truly infinite loops, and those tasks should be
		/// kept track of in case Stop is needed.
		/// </remarks>
		Task Start();
		/// <summary>
		/// Stop service and cancel tasks.
		/// </summary>
		Task Stop();
	}
}
