/*
 * Declares async lookups of identity-provider information for site addresses. A caller can ask for
 * one address, for the fastest of several, or for a result per address that pairs each URL with
 * its IdpInfo or the exception raised.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common;

namespace VideoOS.Management.VmoClient
{
    public interface ISiteIdpConnector
    {
        Task<IdpInfo> GetIdpInfo(Uri address, bool useLongTimeout, CancellationToken cancellationToken);
        Task<IdpInfo> GetFastestIdpInfo(IEnumerable<Uri> addresses, bool useLongTimeout, bool allowUnsecure, CancellationToken cancellationToken);
        Task<IEnumerable<(Uri Url, IdpInfo Info, Exception Error)>> GetIdpInfoOrError(IEnumerable<Uri> addresses, bool useLongTimeout, bool allowUnsecure, CancellationToken cancellationToken);
    }
}
