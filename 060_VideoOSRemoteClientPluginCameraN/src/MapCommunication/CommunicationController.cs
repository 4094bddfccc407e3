/*
 * Creates CommThread workers for the map plugin, by default for the master server whose ID is read
 * from the client's server configuration. Every thread it creates gets the same _noServerInfo
 * field by reference, so what one thread's Init leaves in it is seen by the next.
 */
using System;
using VideoOS.EventServer.Communication.Map.Client;
using System.ServiceModel;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.CommObjects;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.Converters;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication
{
    internal class CommunicationController
    {
        #region Private members

        private IControllerManager _controllerManager;
        /// <summary>
        /// Stays Guid.Empty when any link in the configuration chain checked in the constructor is
        /// null.
        /// </summary>
        private Guid _masterServerId;
        /// <summary>
        /// Passed by reference into every CommThread, so this single field carries state between
        /// the Init calls of all threads created here.
        /// </summary>
        private bool _noServerInfo = false;

        #endregion Private members

        #region Internal methods

        /// <summary>
        /// Constructor
        /// </summary>
        internal CommunicationController(IControllerManager controllerManager)
        {
            _controllerManager = controllerManager;
            if (_controllerManager != null 
                && _controllerManager.ApplicationController != null 
                && _controllerManager.ApplicationController.SystemInformation != null
                && _controllerManager.ApplicationController.SystemInformation.ServerConfiguration != null)
            {
                _masterServerId = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerId;
            }
        }

        /// <summary>
        /// Uses the master server ID, which is Guid.Empty if the configuration was not available
        /// when this controller was built.
        /// </summary>
        internal CommThread CreateCommThread(string name)
        {
            return CreateCommThread(name, _masterServerId);
        }
        internal CommThread CreateCommThread(string name, Guid serverId)
        {
            return new CommThread(name, serverId, _controllerManager, ref _noServerInfo);
        }

        #endregion Internal methods
    }
}
