using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;

namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// Loads view groups from the server and saves them back to it.
    /// </summary>
    public interface IViewGroupServerCommunication
    {
        /// <summary>
        /// Reload view groups from server.
        /// </summary>
        /// <param name="fetchType"></param>
        /// <returns></returns>
        List<ServerViewGroup> ReloadViewGroupsFromServer(FetchType fetchType);

        /// <summary>
        /// Save the view group to the server.
        /// </summary>
        /// <param name="viewGroup"></param>
        void SaveViewGroup(ViewGroup viewGroup);
    }
}
