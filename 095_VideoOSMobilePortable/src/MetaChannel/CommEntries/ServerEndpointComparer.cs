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
            // The hash ignores case under the current culture, so two connection strings that differ
            // only in case are equal here and hash the same.
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj.ConnectionString) ^ obj.Type.GetHashCode();
        
        }
    }
}
