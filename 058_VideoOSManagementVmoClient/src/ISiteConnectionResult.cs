using System;
using System.Collections.Generic;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Result of connecting to a site.
    /// </summary>
    public interface ISiteConnectionResult
    {
        /// <summary>
        /// The IVmoClient
        /// </summary>
        IVmoClient VmoClient { get; }
        /// <summary>
        /// Address of the Management Server.
        /// </summary>
        Uri ServerAddress { get; }
        /// <summary>
        /// Found exceptions in the Management Client Site communication - sorted by highest priority.
        /// </summary>
        IEnumerable<SiteAddressWithError> ExceptionsFound { get; }
        /// <summary>
        /// The highest priority exception.
        /// </summary>
        SiteAddressWithError HighPriorityException { get; }
        /// <summary>
        /// Connection to Management Server was made.
        /// </summary>
        bool IsSuccess { get; }
        /// <summary>
        /// No connection to Management Server was made.
        /// </summary>
        bool IsFail { get; }

        /// <summary>
        /// Formats an array of exceptions as a collapsed list.
        /// I.e. duplicate exception messages are removed.
        /// </summary>
        string FormatExceptions();
    }
}
