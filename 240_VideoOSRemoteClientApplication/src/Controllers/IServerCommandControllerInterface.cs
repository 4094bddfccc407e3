using System;

#pragma warning disable 618

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Controller exposing a subset of functionality of the ServerCommandController class
    /// </summary>
    public interface IServerCommandControllerInterface
    {
        /// <summary>
        /// Returns a login token for the server with the given id.
        /// </summary>
        string GetLoginToken(Guid serverId);
    }
}
