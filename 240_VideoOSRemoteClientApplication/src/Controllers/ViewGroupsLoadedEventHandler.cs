/*
 * The handler signature for a notification that carries only plain EventArgs.
 */
using System;

namespace VideoOS.RemoteClient.Application.Controllers
{
    public delegate void
        ViewGroupsLoadedEventHandler(object sender, EventArgs e);
}
