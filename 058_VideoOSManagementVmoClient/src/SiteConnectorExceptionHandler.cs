/*
 * Picks the single most important error from a failed connection attempt by searching for
 * exception types in a fixed priority order: unauthorized access, insufficient permissions, user
 * name or password, invalid server ID, IdP unauthorized, IdP forbidden, IdP offline, then unsecure
 * connection. Both methods use this order. The first returns null when nothing matches, and the
 * second falls back to the first exception in the sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.IdentityServer.Common.Exceptions;

namespace VideoOS.Management.VmoClient
{
    public class SiteConnectorExceptionHandler : ISiteConnectorExceptionHandler
    {
        public SiteAddressWithError GetHighPriorityError(IEnumerable<SiteAddressWithError> errorsFound, ServerVersion siteVersion)
        {
            if (errorsFound == null)
            {
                return null;
            }

            // ServerVersion compares through System.Version, so 20.3.1 is below 21.1.1 and counts
            // as legacy. An unknown (null) version is treated as legacy too.
            bool isLegacySite = siteVersion == null || siteVersion < ServerVersions.v21_1;

            // Within one exception type, the earliest entry in the sequence wins.
            SiteAddressWithError siteAddressWithError = errorsFound.FirstOrDefault(se => se.ExceptionFound is VmoUnauthorizedAccessException);

            if (siteAddressWithError == null)
            {
                siteAddressWithError = errorsFound.FirstOrDefault(se => se.ExceptionFound is VmoInsufficientPermissionsException);
            }

            if (siteAddressWithError == null)
            {
                siteAddressWithError = errorsFound.FirstOrDefault(se => se.ExceptionFound is UserNamePasswordException);
            }

            if (siteAddressWithError == null)
            {
                siteAddressWithError = errorsFound.FirstOrDefault(se => se.ExceptionFound is InvalidServerIdException);
            }

            if (siteAddressWithError == null)
            {
                siteAddressWithError = errorsFound.FirstOrDefault(se => se.ExceptionFound is IdentityServer.Common.Exceptions.UnauthorizedException);
            }

            if (siteAddressWithError == null)
            {
                siteAddressWithError = errorsFound.FirstOrDefault(se => se.ExceptionFound is IdentityServer.Common.Exceptions.ForbiddenException);
            }

            // For legacy sites an IdP-offline error is passed over. Example: errors [IdpOffline at
            // A, UnsecureConnection at B] give B with version 20.3 and A with version 22.1.
            if (siteAddressWithError == null && !isLegacySite)
            {
                siteAddressWithError = errorsFound.FirstOrDefault(se => se.ExceptionFound is IdpOfflineException);
            }

            if (siteAddressWithError == null)
            {
                siteAddressWithError = errorsFound.FirstOrDefault(se => se.ExceptionFound is UnsecureConnectionNotAllowedException);
            }

            return siteAddressWithError;
        }

        public Exception GetHighPriorityException(IEnumerable<Exception> exceptions, ServerVersion siteVersion)
        {
            // Count enumerates a lazy sequence, and each FirstOrDefault below enumerates it again.
            if (exceptions == null || exceptions.Count() == 0)
            {
                return null;
            }

            bool isLegacySite = siteVersion == null || siteVersion < ServerVersions.v21_1;

            // The closing First is reached only when the sequence is non-empty, so it does not
            // throw here.
            return exceptions.FirstOrDefault(e => e is VmoUnauthorizedAccessException) ??
                   exceptions.FirstOrDefault(e => e is VmoInsufficientPermissionsException) ??
                   exceptions.FirstOrDefault(e => e is UserNamePasswordException) ??
                   exceptions.FirstOrDefault(e => e is InvalidServerIdException) ??
                   exceptions.FirstOrDefault(e => e is IdentityServer.Common.Exceptions.UnauthorizedException) ??
                   exceptions.FirstOrDefault(e => e is IdentityServer.Common.Exceptions.ForbiddenException) ??
                   exceptions.FirstOrDefault(e => !isLegacySite && e is IdpOfflineException) ??
                   exceptions.FirstOrDefault(e => e is UnsecureConnectionNotAllowedException) ??
                   exceptions.First();
        }
    }
}
