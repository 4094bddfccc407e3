/*
 * Compares a server-side and a client-side set and returns three new sets: items only the client
 * has, items only the server has, and items both have.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    internal static class AddedRemovedOtherHelper<T>
    {
        public static Tuple<HashSet<T>,HashSet<T>,HashSet<T>> Get(HashSet<T> inServer, HashSet<T> inClient)
        {
            var added = new HashSet<T>(inClient.Where(id => !inServer.Contains(id)));
            var removed = new HashSet<T>(inServer.Where(id => !inClient.Contains(id)));
            // Only items in both sets remain; e.g. server {1,2} and client {2,3} give added {3},
            // removed {1}, other {2}.
            var other = new HashSet<T>(inClient.Where(id => !(added.Contains(id) || removed.Contains(id))));
            
            return new Tuple<HashSet<T>, HashSet<T>, HashSet<T>>(added, removed, other);
        }   
    }
}
