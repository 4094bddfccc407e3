using System;

namespace VideoOS.Platform.AccessControl.Internal.Providers.Strategies
{
    /// <summary>
    /// Strategy that enables combinations of multiple input parameters
    /// </summary>
    public interface IGuidProviderStrategy
    {
        /// <summary>
        /// Create a guid from a namespace id and a set of names
        /// </summary>
        Guid Create(Guid namespaceId, params string[] names);

        /// <summary>
        /// Convert the external iconKey to an iconKey that can be used directly for this Integration
        /// </summary>
        string GetIconKey(string externalIconKey);
    }
}
