/*
 * Declares the delegate type for handlers that receive a sender object and a GotoMatchEventArgs
 * instance.
 */
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Actions;
using VideoOS.RemoteClient.Application.Common.Plugin;


namespace VideoOS.RemoteClient.Plugin.Transact
{
    public delegate void GotoMatchEventHandler(object sender, GotoMatchEventArgs e);
}
