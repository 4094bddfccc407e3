/*
 * Outcome of a site connection attempt: either a connected client with its address, or the
 * collected per-address errors with the one judged most important. The two constructors fill
 * disjoint properties. On success ExceptionsFound and HighPriorityException are null; on failure
 * VmoClient and ServerAddress are.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Management.VmoClient
{
    public class SiteConnectionResult : ISiteConnectionResult
    {
        /// <summary>
        /// Call to basis when no connection were made
        /// </summary>
        public SiteConnectionResult(IEnumerable<SiteAddressWithError> exceptionsFound, ServerVersion siteVersion)
        {
            ExceptionsFound = exceptionsFound;
            // SiteConnectorExceptionHandler makes the choice, using siteVersion to decide whether
            // IdP-offline errors count.
            HighPriorityException = new SiteConnectorExceptionHandler().GetHighPriorityError(exceptionsFound, siteVersion);
            IsSuccess = false;
        }

        /// <summary>
        /// Call to basis when connection were made
        /// </summary>
        public SiteConnectionResult(IVmoClient vmoClient, Uri serverAddress)
        {
            VmoClient = vmoClient;
            ServerAddress = serverAddress;
            IsSuccess = true;
        }

        public IVmoClient VmoClient { get; }
        public Uri ServerAddress { get; }
        public IEnumerable<SiteAddressWithError> ExceptionsFound { get; }
        public SiteAddressWithError HighPriorityException { get; }
        public bool IsSuccess { get; }
        public bool IsFail => !IsSuccess;

        public string FormatExceptions()
        {
            // Built from ExceptionsFound, which only the failure constructor sets. Example: two
            // errors give "Total Exceptions: 2" followed by one line per address, each holding the
            // exception's full ToString text.
            string readable = $"Total Exceptions: {ExceptionsFound.Count()}{Environment.NewLine}";

            foreach (var siteAddressWithError in ExceptionsFound)
            {
                readable += "Address: " + siteAddressWithError.ServerAddress + " Exception: " + siteAddressWithError.ExceptionFound + Environment.NewLine;
            }

            return readable;
        }
    }
}
