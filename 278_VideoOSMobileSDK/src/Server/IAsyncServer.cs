using System;
using System.Collections.Generic;

namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// Asynchronous message handling for sync server admin commands. See IAsyncModeCallback for information about
    /// how to processes commands that is sent asyncronously.
    /// </summary>
    public interface IAsyncServer
    {
        /// <summary>
        /// Use with ISyncServer.GetServerStatus
        /// </summary>
        IAsyncResult GetServerStatus();

        /// <summary>
        /// Use with ISyncServer.ApplySettings
        /// </summary>
        IAsyncResult ApplySettings(Dictionary<string, string> settings);

        /// <summary>
        /// Use with ISyncServer.GetConfiguration
        /// </summary>
        IAsyncResult GetConfiguration(string name, Guid id);
    }
}
