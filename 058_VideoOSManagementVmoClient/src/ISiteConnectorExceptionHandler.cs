/*
 * Picks, from several site connection errors or exceptions, the one to surface, with the site's
 * server version as an input to that choice.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Management.VmoClient
{
    public interface ISiteConnectorExceptionHandler
    {
        SiteAddressWithError GetHighPriorityError(IEnumerable<SiteAddressWithError> errorsFound, ServerVersion siteVersion);

        Exception GetHighPriorityException(IEnumerable<Exception> exceptions, ServerVersion siteVersion);
    }
}
