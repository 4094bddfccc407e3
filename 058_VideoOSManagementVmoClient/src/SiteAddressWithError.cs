using System;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a server address which caused an error on filtering sites
    /// </summary>
    public class SiteAddressWithError
    {
        /// <summary>
        /// Neither argument is checked, so either property may be null.
        /// </summary>
        public SiteAddressWithError(Uri serverAddress, Exception exceptionFound)
        {
            ServerAddress = serverAddress;
            ExceptionFound = exceptionFound;
        }

        public Uri ServerAddress { get; }
        public Exception ExceptionFound { get; }
    }
}
