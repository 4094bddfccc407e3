/*
 * Holds the current video stream limits and raises StateChanged with ServerStateArgs. It is
 * initialized from a string dictionary of configuration.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Common;
using VideoOS.Mobile.Management;

namespace VideoOS.Mobile.Server.Service.Utilities
{
    public interface IServiceStateMonitor
    {
        VideoStreamLimits Current { get; }

        event EventHandler<ServerStateArgs> StateChanged;

        void InitFromConfig(Dictionary<string, string> item);
    }
}
