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

        /// <summary>
        /// The legacy (remoting) recorder channel: its port (0: any free port), the channel
        /// settings handed to it by name, and its byte pattern filters (none when not configured).
        /// </summary>
        int Port { get; }
        System.Collections.Generic.Dictionary<string, string> ChannelSettings { get; }
        string Filters { get; }
    }
}
