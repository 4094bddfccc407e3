using System;
using VideoOS.Management.Server.BusinessObjects.Filtering;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    /// <summary>
    /// A proxy to DRARIVELKinds
    /// </summary>
    internal class DRARIVELKindProxy : IMIPKindProxy
    {
        /// <summary>
        /// Gets the kind.
        /// </summary>
        /// <returns>The DRARIVEL kind</returns>
        public DRARIVELKind GetKind(IGeminiRequestContext requestContext, Guid kind)
        {
            // Wraps the kind lookup so rule code can substitute it through the interface.
            return DRARIVELKind.GetKind(requestContext, kind);
        }
    }
}
