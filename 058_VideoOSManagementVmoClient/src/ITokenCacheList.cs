using System;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Token caches addressed by the address of the management server that issues their tokens.
    /// </summary>
    public interface ITokenCacheList : IDisposable
    {
        bool AddHomeSite(Uri serverAddress, ITokenCache tokenCache);

        bool Add(Uri serverAddress, ITokenCache tokenCache);

        bool Remove(Uri serverAddress);

        bool TryGetValue(Uri serverAddress, out ITokenCache tokenCache);

        int Count { get; }
    }
}
