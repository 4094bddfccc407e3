/*
 * Declares host-facing service support: status and shutdown-request events, a logger, and the
 * lifecycle calls Initialize, Close and CancelStartup.
 */
using Microsoft.Extensions.Logging;

using System;

using VideoOS.Common.Integration;

namespace VideoOS.Server
{
    public interface IServerServiceSupport
    {
        event EventHandler<StatusMessageEventArgs> StatusMessage;
        event EventHandler<ShutdownRequestedEventArgs> ShutdownRequested;

        ILogger Logger { get; }

        void Initialize();
        /// <summary>
        /// The flag lets Close skip the database log.
        /// </summary>
        void Close(bool skipDatabaseLog);
        void CancelStartup();
    }
}
