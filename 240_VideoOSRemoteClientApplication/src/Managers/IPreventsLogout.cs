using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Managers.AutomaticRestart;
using AutoResetEvent = System.Threading.AutoResetEvent;

namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// Implemented by <see cref="JobManager"/>.
    /// </summary>
    public interface IPreventsLogout
    {
        event EventHandler<PreventsLogoutStateChangedEventArgs> PreventsLogoutStateChanged;

        bool PreventsLogout { get; }
    }
}
