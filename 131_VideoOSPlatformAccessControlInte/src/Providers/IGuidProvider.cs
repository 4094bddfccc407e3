using System;
using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Internal.Providers.Strategies;

namespace VideoOS.Platform.AccessControl.Internal.Providers
{
    /// <summary>
    /// Guid provider that uses a set of strategies
    /// </summary>
    public interface IGuidProvider
    {
        /// <summary>
        /// Strategies used by this provider
        /// </summary>
        HashSet<IGuidProviderStrategy> GuidProviderStrategies{ get; }

        /// <summary>
        /// Sets the strategies to use to generate Guids internally.
        /// </summary>
        void SetStrategies(HashSet<IGuidProviderStrategy> guidProviderStrategies);
    }
}
