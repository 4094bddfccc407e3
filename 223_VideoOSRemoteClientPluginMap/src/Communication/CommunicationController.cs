/*
 * Creates per-server communication objects. Each instance method defaults to the master server id
 * read once in the constructor, so a later master change is not picked up. CreateCommThreadStatus
 * returns an object whose constructor has already initialized and possibly started its worker
 * thread. CreateCommThread passes _noServerInfo by reference, so whatever one CommThread
 * constructor writes there is kept and seen by the next. FireMapServerChangedEvent is internal,
 * letting other code raise the server-changed event.
 */
using System;
using System.Windows.Forms;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Plugin.Map.Communication
{
    class CommunicationController
    {
        private bool _noServerInfo;
        private IControllerManager _controllerManager;
        private Guid _masterServerId;
        internal delegate void MapServerChangedHandler(Guid newServerID, MapUserControl changingControl);
        internal event MapServerChangedHandler MapServerChangedEvent;
        internal void FireMapServerChangedEvent(Guid newServerID, MapUserControl changingControl)
        {
            if (MapServerChangedEvent != null)
                MapServerChangedEvent(newServerID, changingControl);
        }

        internal CommunicationController(IControllerManager controllerManager)
        {
            _controllerManager = controllerManager;
            _masterServerId = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerId;
        }

        internal CommThreadStatus CreateCommThreadStatus(String name)
        {
            return CreateCommThreadStatus(name, _masterServerId);
        }

        internal CommThreadStatus CreateCommThreadStatus(String name, Guid serverId)
        {
            var t = new CommThreadStatus(name, serverId, _controllerManager);
            return t;
        }

        internal CommThread CreateCommThread(String name)
        {
            return CreateCommThread(name, _masterServerId);
        }

        internal CommThread CreateCommThread(String name, Guid serverId)
        {
            var t = new CommThread(name, serverId, _controllerManager, ref _noServerInfo);
            return t;
        }

        internal ConfigurationClient CreateConfigurationClient()
        {
            return CreateConfigurationClient(_masterServerId);
        }

        /// <summary>
        /// Static and independent of the master id. It resolves the Guid to a ServerId against the
        /// current configuration items and builds a new client manager on every call.
        /// </summary>
        internal static ConfigurationClient CreateConfigurationClient(Guid serverId)
        {
            ConfigurationClientManager c = new ConfigurationClientManager();
            ServerId server = Constants.GetServerIdFromGuid(serverId, VideoOS.Platform.Configuration.Instance.GetItems());

            ConfigurationClient cl = c.GetConfigurationClient(server);
            return cl;
        }
    }
}
