using System;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A client is valid for a site when the management server that it reaches is the site's.
    /// </summary>
    public sealed class VmoClientValidator : IVmoClientValidator
    {
        public bool IsValid(IVmoClient vmoClient, Guid siteId)
        {
            if (vmoClient == null) throw new ArgumentNullException(nameof(vmoClient));
            return vmoClient.ManagementServer.Id == siteId;
        }
    }
}
