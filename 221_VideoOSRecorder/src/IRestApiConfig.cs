/*
 * Read-only REST API settings: two ports, a timeout fraction, a web API switch and a service
 * discovery check interval.
 */
using System;

namespace VideoOS.Recorder
{
    public interface IRestApiConfig
    {
        int Port { get; }

        int PublicPort { get; }

        int TimeoutFraction { get; }

        bool UseWebApi { get; }

        TimeSpan ServiceDiscoveryCheckInterval { get; }
    }
}
