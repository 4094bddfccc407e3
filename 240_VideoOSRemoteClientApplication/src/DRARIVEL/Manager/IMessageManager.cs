using System;
using VideoOS.Platform;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager;

/// <summary>
/// The message manager of one window, as the client control keeps it per window id: the window's current
/// workspace item; disposing it unsubscribes it.
/// </summary>
internal interface IMessageManager : IDisposable
{
    Item CurrentWorkspaceItem { get; }
}
