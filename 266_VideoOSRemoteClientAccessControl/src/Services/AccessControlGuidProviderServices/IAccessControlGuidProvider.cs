/*
 * Finds the GUID provider strategy for an event server id, exposes the set of required strategies,
 * and reports whether an MD5 strategy is present.
 */
using System;
using System.Collections.Generic;

using VideoOS.Platform.AccessControl.Internal.Providers.Strategies;

namespace VideoOS.RemoteClient.AccessControl.Services.AccessControlGuidProviderServices
{
    internal interface IAccessControlGuidProvider
    {
        IGuidProviderStrategy GetGuidProviderStrategyByEventServerId(Guid eventServerId);
        HashSet<IGuidProviderStrategy> RequiredGuidProviderStrategies { get; }
        bool HasMd5ProviderStrategy { get; }
    }
}
