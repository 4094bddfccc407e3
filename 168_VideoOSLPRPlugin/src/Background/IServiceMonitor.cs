/*
 * Exposes the registered service URIs and an event raised with ServiceChangeEventArgs when the
 * services change.
 */
using System;
using System.Collections.ObjectModel;
using VideoOS.Platform;
using static VideoOS.Platform.Configuration;

namespace VideoOS.LPR.Plugin.Background
{
    public interface IServiceMonitor
    {
        event EventHandler<ServiceChangeEventArgs> ServiceChangeEvent;
        Collection<ServiceURIInfo> RegisteredServices { get; }
    }
}
