using System;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Class for failover communication over special failover web service
    /// </summary>
    public static class FailoverWebService
    {
        /// <summary>
        /// Gets the failover status from a resource
        /// </summary>
        /// <param name="hostName">The hostname which handles the request.</param>
        /// <returns>A <see cref="FailoverStatusDto"/> object</returns>
        public static FailoverStatusDto GetFailoverStatus(string hostName)
        {
            FailoverWebServiceClient failoverClient = null;
            try
            {
                failoverClient = new FailoverWebServiceClient(hostName);
                // Initialize must run before any service call on the client.
                failoverClient.Initialize();
                FailoverStatusDto failoverStatus = failoverClient.GetFailoverStatus();

                // Only close the channel if no exception occurred.
                failoverClient.Close();

                return failoverStatus;
            }
            catch (Exception)
            {
                if (failoverClient != null)
                {
                    try
                    {
                        // Close can itself throw on a faulted channel. Abort then tears it down
                        // without a graceful shutdown.
                        failoverClient.Close();
                    }
                    catch
                    {
                        failoverClient.Abort();
                    }
                }

                // The original exception is rethrown, not any exception from Close.
                throw;
            }
        }
    }
}
