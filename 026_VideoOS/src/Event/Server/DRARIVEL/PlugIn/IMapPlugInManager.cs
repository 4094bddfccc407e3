using System;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.EventServer.Messages.Domain;
using VideoOS.Event.Server.DRARIVEL.Environment;
using VideoOS.EventServer.DRARIVEL.PlugIn.Interfaces;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn
{
    /// <summary>
    /// Extended interface for map plugin manager with lifecycle support.
    /// </summary>
    public interface IMapPlugInManager : IMapPlugInProviderInternal, IMapPlugInProvider
    {
        /// <summary>
        /// Initializes all plugins.
        /// </summary>
        /// <param name="tokenValidation">vmo token validation</param>
        /// <param name="messageBroker">message broker</param>
        void InitializePlugins(VmoTokenValidation tokenValidation, IMessageBroker messageBroker, ESEnvironmentManager esEnvironmentManager);

        /// <summary>
        /// Starts the map plugin manager to allow processing of requests.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops the map plugin manager and all underlying plugins from processing requests.
        /// </summary>
        void Close();

        /// <summary>
        /// Notifies that the map plugin manager has been started successfully.
        /// </summary>
        event EventHandler MapPluginManagerStartedEvent;

        /// <summary>
        /// Notifies that the map plugin manager has been shut down.
        /// </summary>
        event EventHandler MapPluginManagerStoppedEvent;
    }
}
