using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Controllers.Helpers
{
    /// <summary>
    /// Master class for all Debug helpers
    /// </summary>
    public class DebugHelper
    {
        static private IDictionary<Type, int> _seeds = new ConcurrentDictionary<Type, int>();

        /// <summary>
        /// Generates instance ID for given class instance.
        /// </summary>
        /// <param name="t">type of object</param>
        public static string InstanceId(Type t)
        {
            // Counts calls per type, starting at 1. The first call for a type named Foo returns
            // "Foo [1]" and the second returns "Foo [2]".
            int seed = _seeds.ContainsKey(t) ? _seeds[t] : 0;
            _seeds[t] = ++seed;
            return $"{t.Name} [{seed}]";
        }
    }
}
