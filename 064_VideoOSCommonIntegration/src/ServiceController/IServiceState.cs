namespace VideoOS.Common.Integration.ServiceController
{
	/// <summary>
	/// Interface for managing the ..ServiceState class instances that reside within each ManagedService.
	/// </summary>
	public interface IServiceState
	{

		/// <summary>
		/// When accessing the ServiceState object directly, use SyncRoot to lock the object.
		/// </summary>
		object SyncRoot { get; }

		/// <summary>
		/// Gets an updated StateObject when the cached value has an older sequence number than the service state object.
		/// </summary>
		/// <param name="type">Object type to return.</param>
		/// <param name="sequenceNumber">Known sequence number.</param>
		/// <returns>Null or the updated state object.</returns>
		StateObjectBase GetStateUpdate(System.Type type, int sequenceNumber);

		/// <summary>
		/// Retrieves the value of the setting from the server service configuration file.
		/// </summary>
		/// <param name="name">Name of the setting to retrieve from the configuration file</param>
		/// <returns>Setting value; null when the setting is not in the configuration file</returns>
		string GetSetting(string name);

	}
}
