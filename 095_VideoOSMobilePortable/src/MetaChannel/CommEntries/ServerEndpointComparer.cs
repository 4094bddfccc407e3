#region

using System;
using System.Collections.Generic;

#endregion

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// Two endpoints match when their connection strings match ignoring case under the current
    /// culture and their types are equal. Neither argument may be null.
    /// </summary>
    public class ServerEndpointComparer : IEqualityComparer<ServerEndpoint>
    {
        public bool Equals(ServerEndpoint x, ServerEndpoint y)
        {
            if (x.ConnectionString.Equals(y.ConnectionString, StringComparison.CurrentCultureIgnoreCase))
            {
                return x.Type.Equals(y.Type);
            }
            return false;
        }

        public int GetHashCode(ServerEndpoint obj)
        {
            // The hash uses the case-sensitive string hash, so two connection strings that differ
            // only in case are equal here but may hash differently.
            return obj.ConnectionString.GetHashCode() ^ obj.Type.GetHashCode();
        
        }
    }
}
