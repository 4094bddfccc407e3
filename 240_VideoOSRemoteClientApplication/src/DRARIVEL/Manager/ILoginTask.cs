using System;
using System.Diagnostics;
using Microsoft.Extensions.Logging;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.Platform;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    /// <summary>
    /// Implemented by <see cref="PluginLoginTask"/>.
    /// </summary>
    public interface ILoginTask
    {
        void Execute();

        string DisplayName { get; }
    }
}
