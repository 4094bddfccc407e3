/*
 * Keeps a reference to a security manager and a hashtable created with an initial capacity of 100.
 */
using System.Collections;

namespace VideoOS.Shared.Security
{
    public class SecurityLookupCache
    {
        Hashtable table = new Hashtable(100);
        SecurityManager _manager;

        public SecurityLookupCache(SecurityManager manager)
        {
            _manager = manager;
        }
    }
}
