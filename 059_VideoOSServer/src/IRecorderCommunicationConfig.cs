namespace VideoOS.Server
{
    public interface IRecorderCommunicationConfig
    {
        /// <summary>
        /// Limits on recorder communication: the number of config requests in flight at once, the
        /// wait range for connecting, and how long a connection counts as alive.
        /// </summary>
        int MaxSimultaneousConfigRequests { get; }
        int ConnectWaitMin { get; }
        int ConnectWaitMax { get; }
        int ConnectionAliveTimeout { get; }
    }
}
