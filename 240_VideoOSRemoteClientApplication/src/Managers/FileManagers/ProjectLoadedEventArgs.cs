/*
 * Empty event data; raising the event is the whole signal.
 */
using System;

namespace VideoOS.RemoteClient.Application.Managers.FileManagers
{
    internal class ProjectLoadedEventArgs : EventArgs
    {
    }
}
