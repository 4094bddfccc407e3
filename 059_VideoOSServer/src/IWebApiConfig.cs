using System;
using System.Net;
using static VideoOS.Server.ServerConfig;
using VideoOS.Vms.Utilities;

namespace VideoOS.Server
{
    /// <summary>
    /// Read-only settings for the Web API and its recorder communication. The timeouts, check
    /// interval and reconnection pauses are TimeSpan values, so callers need no unit conversion.
    /// Consumers only read these members and cannot change them through this interface; the uri,
    /// scheme and decompression method are fixed for whatever instance supplies them.
    /// </summary>
    public interface IWebApiConfig
    {
        /// <summary>
        /// Port to communicate to Web Api over http
        /// </summary>
        int Port { get; }

        /// <summary>
        /// Service discovery timeout
        /// </summary>
        TimeSpan ServiceDiscoveryTimeout { get; }

        /// <summary>
        /// Service discovery check interval
        /// </summary>
        TimeSpan ServiceDiscoveryCheckInterval { get; }


        /// <summary>
        /// Sleep time betweek reconnection to a recorder
        /// </summary>
        TimeSpan SleepBetweenRecorderReconnection { get; }

        /// <summary>
        /// Sleep time betweek reconnection for getCompleterConfiguartion calls
        /// </summary>
        TimeSpan SleepBetweenGetCompleteConfigurationReconnection { get; }

        /// <summary>
        /// Connection time-out for recorder communication
        /// </summary>
        TimeSpan ConnectionTimeout { get; }

        /// <summary>
        /// Decompress method for webApi
        /// </summary>
		DecompressionMethods DecompressionMethod { get; }

        /// <summary>
        /// AuthorizationServer uri used for token validation
        /// </summary>
        Uri AuthorizationServerUri { get; }

        /// <summary>
        /// Turns on the insecure mode. In this mode the communication
        /// with API gateway server is not secured leading to a lower security level
        /// of rest of the system which may impact multiple components
        /// not secured in this scenario.
        /// </summary>
        bool SecuredServer { get; }

        /// <summary>
        /// Scheme used for the final API uri.
        /// </summary>
        string Scheme { get; }
    }
}
