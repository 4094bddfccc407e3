using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VideoOS.PriteTia.Communication;
using VideoOS.Platform.AccessControl;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.PriteTia.Plugin
{
    /// <summary>
    /// Implementation of DoorControllerSystem.
    /// </summary>
    /// <seealso cref="VideoOS.Platform.AccessControl.Plugin.ACSystem" />
    /// <seealso cref="ISystem" />
    public class DoorControllerSystem : ACSystem, ISystem
    {
        private ConnectionManager _connectionManager;
        private ConfigurationManager _configurationManager;
        private CredentialHolderManager _credentialHolderManager;
        private CommandManager _commandManager;
        private StateManager _stateManager;
        private EventManager _eventManager;

        private List<ACExternalCommand> _externalCommands = new List<ACExternalCommand>();
        private SystemConfig _config;

        #region Overrides of ACSystem

        /// <summary>
        /// Gets the connection manager.
        /// </summary>
        /// <value>
        /// The connection manager.
        /// </value>
        public override ACConnectionManager ConnectionManager
        {
            get { return _connectionManager; }
        }

        /// <summary>
        /// Gets the configuration manager.
        /// </summary>
        /// <value>
        /// The configuration manager.
        /// </value>
        public override ACConfigurationManager ConfigurationManager
        {
            get { return _configurationManager; }
        }

        /// <summary>
        /// Gets the credential holder manager.
        /// </summary>
        /// <value>
        /// The credential holder manager.
        /// </value>
        public override ACCredentialHolderManager CredentialHolderManager
        {
            get { return _credentialHolderManager; }
        }

        /// <summary>
        /// Gets the command manager.
        /// </summary>
        /// <value>
        /// The command manager.
        /// </value>
        public override ACCommandManager CommandManager
        {
            get { return _commandManager; }
        }

        /// <summary>
        /// Gets the state manager.
        /// </summary>
        /// <value>
        /// The state manager.
        /// </value>
        public override ACStateManager StateManager
        {
            get { return _stateManager; }
        }

        /// <summary>
        /// Gets the event manager.
        /// </summary>
        /// <value>
        /// The event manager.
        /// </value>
        public override ACEventManager EventManager
        {
            get { return _eventManager; }
        }

        /// <summary>
        /// Gets the external commands.
        /// </summary>
        /// <value>
        /// The external commands.
        /// </value>
        public override IEnumerable<ACExternalCommand> ExternalCommands
        {
            get { return _externalCommands; }
        }

        #endregion // Overrides of ACSystem

        #region Implementation of ISystem

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <value>
        /// The configuration.
        /// </value>
        SystemConfig ISystem.Config
        {
            get { return _config; }
        }

        /// <summary>
        /// Gets the connection manager.
        /// </summary>
        /// <value>
        /// The connection manager.
        /// </value>
        ConnectionManager ISystem.ConnectionManager
        {
            get { return _connectionManager; }
        }

        /// <summary>
        /// Gets the configuration manager.
        /// </summary>
        /// <value>
        /// The configuration manager.
        /// </value>
        ConfigurationManager ISystem.ConfigurationManager
        {
            get { return _configurationManager; }
        }

        /// <summary>
        /// Gets the credential holder manager.
        /// </summary>
        /// <value>
        /// The credential holder manager.
        /// </value>
        CredentialHolderManager ISystem.CredentialHolderManager
        {
            get { return _credentialHolderManager; }
        }

        /// <summary>
        /// Gets the command manager.
        /// </summary>
        /// <value>
        /// The command manager.
        /// </value>
        CommandManager ISystem.CommandManager
        {
            get { return _commandManager; }
        }

        /// <summary>
        /// Gets the state manager.
        /// </summary>
        /// <value>
        /// The state manager.
        /// </value>
        StateManager ISystem.StateManager
        {
            get { return _stateManager; }
        }

        /// <summary>
        /// Gets the event manager.
        /// </summary>
        /// <value>
        /// The event manager.
        /// </value>
        EventManager ISystem.EventManager
        {
            get { return _eventManager; }
        }

        /// <summary>
        /// Updates the external commands.
        /// </summary>
        /// <param name="accessControllers">The access controllers.</param>
        void ISystem.UpdateExternalCommands(AccessControllerItem[] accessControllers)
        {
            // The list is rebuilt from scratch on each call so links for removed controllers do
            // not stay behind.
            _externalCommands.Clear();

            // Without a valid configuration there is no base address, so only the per-controller
            // links are added.
            if (_config != null)
            {
                // The relative path is resolved against the configured base address, so any path
                // on BaseUri that lacks a trailing slash is replaced, not extended.
                Uri uri = new Uri(_config.BaseUri, "webapp/pacs/#access");
                _externalCommands.Add(new ACExternalCommand(
                    StringResources.ExternalCommand_AccessManagement, 
                    uri.ToString(),
                    ACExternalCommandTypes.OpenUrlInExternalBrowser, 
                    1));
            }

            // The accessControllers array must not be null, or the loop throws after the list has
            // already been cleared.
            foreach (var accessController in accessControllers)
            {
                // Each controller's address goes into its display name, so controllers that share
                // a name can still be told apart.
                string name = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", accessController.Name, accessController.Uri);
                _externalCommands.Add(new ACExternalCommand(
                    name,
                    accessController.Uri.ToString(),
                    ACExternalCommandTypes.OpenUrlInExternalBrowser,
                    2));
            }
        }

        #endregion // Implementation of ISystem

        #region Overrides of ACSystem

        /// <summary>
        /// The Init method is called at startup when all plugins for a controller are found 
        /// and instantiated.
        /// This method initializes the specific access control system.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        public override void Init(ACConfiguration configuration)
        {
            // Every manager receives this system, so all of them must be created here before
            // properties are set or the system is closed. SetProperties and Close both use the
            // configuration manager and would fail on null if called before Init.
            _connectionManager = new ConnectionManager(this);
            _configurationManager = new ConfigurationManager(this, configuration);
            _credentialHolderManager = new CredentialHolderManager(this);
            _commandManager = new CommandManager(this);
            _stateManager = new StateManager(this);
            _eventManager = new EventManager(this);
        }

        /// <summary>
        /// The system is closing. Free up all resources allocated by this system.
        /// </summary>
        public override void Close()
        {
            _configurationManager.UnloadConfiguration();
        }

        /// <summary>
        /// Sets the properties of this system.
        /// </summary>
        /// <param name="properties">The properties.</param>
        public override void SetProperties(IEnumerable<ACProperty> properties)
        {
            // TryCreate leaves _config null on failure, so a rejected property set also drops the
            // previously valid configuration before the exception is thrown.
            ACPropertyValidationResult result = SystemConfig.TryCreate(properties, out _config);
            if (_config == null)
            {
                // The message names only the first invalid key, so when several properties are
                // wrong they are reported one at a time.
                throw new ArgumentException(
                    string.Format(
                    CultureInfo.InvariantCulture,
                    "Invalid configuration. Key: {0}, Error: {1}",
                    result.FirstErrorPropertyKey,
                    result.ErrorText));
            }

            ((ISystem) this).UpdateExternalCommands(_configurationManager.AccessControllers);
        }
        #endregion // Overrides of ACSystem
    }
}
