using System.Collections;

namespace VideoOS.Common.Integration.ServiceController
{
	/// <summary>
	/// Interface for .NET Remoting communication with client.
	/// Used for Management Server I/ERS Monitor and XML Repository.
	/// </summary>
	public interface IRemotingService
	{
		/// <summary>
		/// Gets an update for the specified object type, if the cached sequence number
		/// is out of date. 
		/// </summary>
		/// <param name="objectType">Type of state object to search</param>
		/// <param name="cachedSequenceNumber">Last known SequenceNumber for objecttype</param>
		/// <returns>Null or an updated state object for objecttype</returns>
		StateObjectBase GetUpdate( System.Type objectType, int cachedSequenceNumber );

		/// <summary>
		/// Gets an update for each of the object types in the supplied hashtable cachedSequenceNumbers
		/// </summary>
		/// <param name="cachedSequenceNumbers">
		/// Hashtable containing the sequence numbers for object types to retrieve updates for; both key and value must be List&lt;int&gt;.
		/// </param>
		/// <returns>Updated StateObjects for the supplied hashtable cachedSequenceNumbers (could be null)</returns>
		StateObjectBase[] GetUpdates( Hashtable cachedSequenceNumbers );

		/// <summary>
		/// Retrieves the value of the setting from the server configuration file
		/// </summary>
		/// <param name="name">Name of the setting to retrieve from the configuration file</param>
		/// <returns>Setting value; null when the setting is not in the configuration file</returns>
		string GetSetting( string name );
	}
}
