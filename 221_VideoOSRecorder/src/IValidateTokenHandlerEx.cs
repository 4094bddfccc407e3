using VideoOS.Database;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Adds lifecycle control to IValidateTokenHandler; the handler is expected to be started
    /// before tokens are validated and stopped on shutdown.
    /// </summary>
    interface IValidateTokenHandlerEx : IValidateTokenHandler
    {
        /// <summary>
        /// Starts the TokenHandler
        /// </summary>
        void Start();

        /// <summary>
        /// Stops the TokenHandler
        /// </summary>
        void Stop();
    }

    /// <summary>
    /// Set to true to include secondary track columns when running a smart search.
    /// </summary>
    public interface ISmartSearchConfig
    {
        bool UseSecondaryColumnsInSearch { get; }
    }

    public interface ITrayControllerConfig
    {
        /// <summary>
        /// Port on which An instance of <see cref="VideoOS.Recorder.TrayController.TrayControllerServer"/> listens for new connections.
        /// </summary>
        int Port { get; }
    }

    public interface IRulesConfig
    {
        /// <summary>
        /// Max execute rule actions command delay
        /// </summary>
        double MaxExecuteRuleActionsCommandDelay { get; }
    }

    /// <summary>
    /// Port has a setter, unlike the other members, so it can be changed after the configuration is
    /// loaded.
    /// </summary>
    public interface IWebServerConfig
    {
        string Host { get; }
        int Port { get; set; }
        ICertificateConfig Certificate { get; }
        int RequestThreadMaxStackSize { get; }
        int RequestMaxSize { get; }
        bool AllowConnectIfPrivacyMaskNotSupported { get; }
        /// <summary>
        /// Lets token checks be less strict when this is true.
        /// </summary>
        bool UseRelaxedTokenCheck { get; }
        /// <summary>
        /// Can be used to set stack limit size for web server image server LIVE thread when applying strict layout mode
        /// </summary>
        int ImageServerLiveThreadMaxStackSize { get; }
    }

    /// <summary>
    /// The configuration need to setup IP address for WebApi.
    /// </summary>
    public interface IWebApiConfig
    {
        /// <summary>
        /// The local port for WebApi to accept connection
        /// </summary>
        int Port { get; }

        /// <summary>
        /// The external port where WebApi will publish real-time video streaming.
        /// If it is not set then the local port will be used to the stream publication address.
        /// </summary>
        int PublicPort { get; }

        /// <summary>
        /// Time-out value fraction of response time for MI http client request
        /// </summary>
        int TimeoutFraction { get; }

        /// <summary>
        /// WebApi public URI address to multiplex video streams.
        /// The address is stored in the database by Management Server.
        /// </summary>
        System.Uri PublicUri { get; }

        /// <summary>
        /// The secure status of server
        /// </summary>
        bool SecureServer { get; }

        /// <summary>
        /// The TCP connecting timeout
        /// </summary>
        System.TimeSpan ConnectionTimeout { get; }

        /// <summary>
        /// Http decompression method
        /// </summary>
        System.Net.DecompressionMethods DecompressionMethod { get; }
    }
}
