namespace VideoOS.Common.Integration.Threading
{
	/// <summary>
	/// Represents the method that is invoked before exiting the thread.
	/// </summary>
	public delegate void ThreadTerminationHandler();
}
