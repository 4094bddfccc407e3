/*
 * Holds failover servers filled by a loader delegate, tied to a parent object.
 */
using System;

namespace VideoOS.Management.VmoClient
{
	/// <summary>Collection of type FailoverServers.</summary>
	public class FailoverServerCollection : VmoObjectGuidBasedCollection<FailoverServer>
	{
		/// <summary>
		/// The loader is rewrapped as a Func from bool to FailoverServer array, the form the base
		/// constructor takes.
		/// </summary>
		internal FailoverServerCollection(LoadMethod loadViews, VmoObject parent, bool isInitialized)
			: base(new Func<bool, FailoverServer[]>(loadViews), parent, isInitialized)
		{
		}
	}
}
