/*
 * Keeps a SecurityManager reference alongside a Hashtable created with an initial capacity of 100.
 */
using System.Collections;

namespace VideoOS.Common.Integration.Security
{
	public class SecurityLookupCache
	{
		private SecurityManager _manager;

		public SecurityLookupCache(SecurityManager manager)
		{
			_manager = manager;
		}

		private Hashtable table = new Hashtable(100);
    }
}
