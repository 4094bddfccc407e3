namespace VideoOS.Common.Integration.Threading
{
	/// <summary>
	/// Represents the method that is invoked before executing the first methods of the threads in the pool.
	/// </summary>
	public delegate void ThreadInitializationHandler();
}
