using System.Collections;

namespace VideoOS.Common.Integration.ServiceController
{
	/// <summary>
	/// Manages a snapshot of the state of one or more objects.
	/// </summary>
	public interface ICachedState
	{
		/// <summary>
		/// Use SyncRoot to block on state changes.
		/// </summary>
		object  SyncRoot{ get; }

		/// <summary>
		/// IsValid becomes false when the supervising process is not directly connected to the
		/// remote service(es), or when Reset or Update is called.
		/// </summary>
		bool IsValid{ get; }

		///<summary>
		/// Lastchange is updated whenever an UpdateState call is encountered.
		///</summary>
		System.DateTime LastChange { get; }

		/// <summary>
		/// Returns a copy of the cached sequence numbers 
		/// </summary>
		/// <param name="objectTypes">The object types.</param>
		/// <returns>
		/// Dictionary&lt;string, int&gt;
		/// Strings: are the connection's name/id for one or more service events; integer: the last stored sequence number
		/// </returns>
		Hashtable GetSequenceNumbers( System.Type[] objectTypes );

		/// <summary>
		/// The cached state for the connection(s) to the service(s) is updated
		/// with the latest state for the specified state object type.
		/// </summary>
		/// <param name="stateObject">The type of state object to update the cache with.</param>
		void UpdateState(StateObjectBase stateObject);

		/// <summary>
		/// The cached state becomes invalid; this event as a result of the server event
		/// connection has been established.
		/// </summary>
		void Invalidate();

		/// <summary>
		/// All state values are removed from the cache and the snapshot becomes invalid 
		/// until the server event connection has been re-established.
		/// </summary>
		void Reset();
	}
}
