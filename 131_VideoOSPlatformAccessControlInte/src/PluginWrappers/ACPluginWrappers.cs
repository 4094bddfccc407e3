/*
 * Wraps the objects an access-control plugin supplies, so that the host calls them only through
 * ACPluginWrapper. Each call passes the plugin's runtime type and a label naming the member.
 * Inputs are copied into read-only collections before they reach the plugin. Null results are
 * turned into empty collections or null wrappers. ACSystemWrapper.Init must run first, because it
 * reads each manager from the plugin system and wraps it. Until then, and for any manager the
 * plugin does not supply, the manager properties return null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Platform.AccessControl;
using VideoOS.Platform.AccessControl.Alarms;
using VideoOS.Platform.AccessControl.Elements;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.Platform.AccessControl.Internal.PluginWrappers
{
    /// <summary>
    /// Forwards state queries to the plugin's state manager and re-raises its two events with the
    /// wrapper as the sender.
    /// </summary>
    public class ACStateManagerWrapper
    {
        private ACStateManager _acStateManager;
        /// <summary>
        /// Both events start with an empty handler, so they can be raised even when nobody has
        /// subscribed.
        /// </summary>
        public event EventHandler<ACStatesChangedEventArgs> StatesChanged = (s, e) => { };
        public event EventHandler<ACStatesInvalidatedEventArgs> StatesInvalidated = (s, e) => { };
        /// <summary>
        /// Subscribes to the plugin's events at construction. No code here unsubscribes, so the
        /// plugin manager keeps this wrapper reachable.
        /// </summary>
        public ACStateManagerWrapper(ACStateManager acStateManager)
        {
            _acStateManager = acStateManager;
            _acStateManager.StatesChanged += _acStateManager_StatesChanged;
            _acStateManager.StatesInvalidated += _acStateManager_StatesInvalidated;
        }

        public IEnumerable<ACState> GetStates(IEnumerable<string> operationableInstanceIds)
        {
            // The ids are copied into a ReadOnlyCollection, so the plugin gets a fixed list it
            // cannot change. A null argument becomes an empty list.
            operationableInstanceIds = new ReadOnlyCollection<string>((operationableInstanceIds != null ? operationableInstanceIds.ToList() : new List<string>()));
            var states = ACPluginWrapper.TryCallPlugin(() => _acStateManager.GetStates(operationableInstanceIds), _acStateManager.GetType(), "GetStates()", (IEnumerable<ACState>)null);
            // Keeps only the first state for each OperationableInstanceId. Plugin states A1, B, A2
            // for instances A, B, A give A1 and B. A null result from the plugin gives an empty
            // collection.
            return new ReadOnlyCollection<ACState>((states != null ? states.GroupBy(s => s.OperationableInstanceId).Select(g => g.First()).ToList() : new List<ACState>()));
        }

        private void _acStateManager_StatesChanged(object sender, ACStatesChangedEventArgs e)
        {
            ACPluginWrapper.TryHandleEvent(() => StatesChanged(this, e), _acStateManager.GetType(), "StatesChanged");
        }
        private void _acStateManager_StatesInvalidated(object sender, ACStatesInvalidatedEventArgs e)
        {
            ACPluginWrapper.TryHandleEvent(() => StatesInvalidated(this, e), _acStateManager.GetType(), "StatesInvalidated");
        }
    }

    /// <summary>
    /// Wraps one plugin ACSystem and holds a wrapper for each of its managers after Init.
    /// </summary>
    public class ACSystemWrapper
    {
        private ACSystem _acSystem;
        private ACConnectionManagerWrapper _acConnectionManagerWrapper;
        private ACConfigurationManagerWrapper _acConfigurationManagerWrapper;
        private ACCredentialHolderManagerWrapper _acCredentialHolderManagerWrapper;
        private ACCommandManagerWrapper _acCommandManagerWrapper;
        private ACStateManagerWrapper _acStateManagerWrapper;
        private ACEventManagerWrapper _acEventManagerWrapper;
        public ACSystemWrapper(ACSystem acSystem)
        {
            _acSystem = acSystem;
        }

        /// <summary>
        /// The properties are copied into a read-only list, and null becomes empty, before the
        /// plugin sees them.
        /// </summary>
        public void SetProperties(IEnumerable<ACProperty> properties)
        {
            properties = new ReadOnlyCollection<ACProperty>((properties != null ? properties.ToList() : new List<ACProperty>()));
            ACPluginWrapper.TryCallPlugin(() => _acSystem.SetProperties(properties), _acSystem.GetType(), "SetProperties()");
        }

        /// <summary>
        /// Plugin Init is called first because the manager getters are read only after it. Each
        /// getter is read once, so a manager the plugin creates later is not picked up.
        /// </summary>
        public void Init(ACConfiguration acConfiguration)
        {
            ACPluginWrapper.TryCallPlugin(() => _acSystem.Init(acConfiguration), _acSystem.GetType(), "Init()");

            var acConnectionManager = ACPluginWrapper.TryCallPlugin(() => _acSystem.ConnectionManager, _acSystem.GetType(), "ConnectionManager (Get)", (ACConnectionManager)null);
            // A null manager leaves its wrapper field null, and the matching property then returns
            // null.
            _acConnectionManagerWrapper = (acConnectionManager != null ? new ACConnectionManagerWrapper(acConnectionManager) : null);

            var acConfigurationManager = ACPluginWrapper.TryCallPlugin(() => _acSystem.ConfigurationManager, _acSystem.GetType(), "ConfigurationManager (Get)", (ACConfigurationManager)null);
            _acConfigurationManagerWrapper = (acConfigurationManager != null ? new ACConfigurationManagerWrapper(acConfigurationManager) : null);

            var acCredentialHolderManager = ACPluginWrapper.TryCallPlugin(() => _acSystem.CredentialHolderManager, _acSystem.GetType(), "CredentialHolderManager (Get)", (ACCredentialHolderManager)null);
            _acCredentialHolderManagerWrapper = (acCredentialHolderManager != null ? new ACCredentialHolderManagerWrapper(acCredentialHolderManager) : null);

            var acCommandManager = ACPluginWrapper.TryCallPlugin(() => _acSystem.CommandManager, _acSystem.GetType(), "CommandManager (Get)", (ACCommandManager)null);
            _acCommandManagerWrapper = (acCommandManager != null ? new ACCommandManagerWrapper(acCommandManager) : null);

            var acStateManager = ACPluginWrapper.TryCallPlugin(() => _acSystem.StateManager, _acSystem.GetType(), "StateManager (Get)", (ACStateManager)null);
            _acStateManagerWrapper = (acStateManager != null ? new ACStateManagerWrapper(acStateManager) : null);

            var acEventManager = ACPluginWrapper.TryCallPlugin(() => _acSystem.EventManager, _acSystem.GetType(), "EventManager (Get)", (ACEventManager)null);
            _acEventManagerWrapper = (acEventManager != null ? new ACEventManagerWrapper(acEventManager) : null);
        }

        /// <summary>
        /// The configuration manager wrapper is closed before the plugin system itself. Its Close
        /// is skipped when Init never created it.
        /// </summary>
        public void Close()
        {
            if (_acConfigurationManagerWrapper != null)
            {
                _acConfigurationManagerWrapper.Close();
            }
            ACPluginWrapper.TryCallPlugin(() => _acSystem.Close(), _acSystem.GetType(), "Close()");
        }

        /// <summary>
        /// Each read asks the plugin again and builds a new read-only copy. An empty array is given
        /// as the fallback argument, and a null result still becomes an empty list.
        /// </summary>
        public IEnumerable<ACExternalCommand> ExternalCommands => new ReadOnlyCollection<ACExternalCommand>((ACPluginWrapper.TryCallPlugin(() => _acSystem.ExternalCommands, _acSystem.GetType(), "ExternalCommands (Get)", (IEnumerable<ACExternalCommand>)new ACExternalCommand[0]) is var acexternalCommands && acexternalCommands != null ? acexternalCommands.ToList() : new List<ACExternalCommand>()));
        public ACConnectionManagerWrapper ConnectionManager => _acConnectionManagerWrapper;

        public ACConfigurationManagerWrapper ConfigurationManager => _acConfigurationManagerWrapper;

        public ACCredentialHolderManagerWrapper CredentialHolderManager => _acCredentialHolderManagerWrapper;

        public ACCommandManagerWrapper CommandManager => _acCommandManagerWrapper;

        public ACStateManagerWrapper StateManager => _acStateManagerWrapper;

        public ACEventManagerWrapper EventManager => _acEventManagerWrapper;
        /// <summary>
        /// Passes false as the fallback argument of TryCallPlugin.
        /// </summary>
        public bool PersonalizedLoginSupported => ACPluginWrapper.TryCallPlugin(() => _acSystem.PersonalizedLoginSupported, _acSystem.GetType(), "PersonalizedLoginSupported (Get)", false);
        /// <summary>
        /// This member is read straight from the plugin without going through ACPluginWrapper, so
        /// anything it throws reaches the caller directly.
        /// </summary>
        public IACAlarmRepository ACAlarmRepository => _acSystem.ACAlarmRepository;
    }
}
