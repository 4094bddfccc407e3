/*
 * Resolves a Guid kind into a DRARIVELKind within the request context.
 */
using System;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    interface IMIPKindProxy
    {
        DRARIVELKind GetKind(IGeminiRequestContext requestContext, Guid kind);
    }
}
