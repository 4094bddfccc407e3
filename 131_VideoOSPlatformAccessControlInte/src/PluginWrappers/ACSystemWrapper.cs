/*
 * Wraps the system object a plugin generates so the host can fetch its configuration and its four
 * managers through ACPluginWrapper.TryCallPlugin. Each manager getter wraps a non-null manager in
 * the matching wrapper, which subscribes to that manager's events when constructed. A null manager
 * and a plugin exception both give null. Every call builds a new wrapper, so repeated calls yield
 * separate wrappers, each with its own subscriptions.
 */
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.Platform.AccessControl.Internal.PluginWrappers
{
    public class ACSystemWrapper
    {
        private ACSystem _acSystem;

        public ACSystemWrapper(ACSystem acSystem)
        {
            _acSystem = acSystem;
        }

        public ACConfiguration GetConfiguration()
        {
            // The configuration object is returned as the plugin gives it, with null on failure.
            return ACPluginWrapper.TryCallPlugin(() =>
            {
                return _acSystem.GetConfiguration();
            },
            _acSystem.GetType(), "GetConfiguration()", null);
        }

        /// <summary>
        /// The null check is needed because the wrapper's constructor subscribes to the manager's
        /// event at once. Building the wrapper inside the guarded call also means a failure during
        /// that subscription is logged and gives null.
        /// </summary>
        public ACConnectionManagerWrapper GetConnectionManager()
        {
            return ACPluginWrapper.TryCallPlugin(() =>
            {
                ACConnectionManager connectionManager = _acSystem.GetConnectionManager();
                return (connectionManager != null) ? new ACConnectionManagerWrapper(connectionManager) : null;
            },
            _acSystem.GetType(), "GetConnectionManager()", null);
        }

        public ACConfigurationManagerWrapper GetConfigurationManager()
        {
            return ACPluginWrapper.TryCallPlugin(() =>
            {
                ACConfigurationManager configurationManager = _acSystem.GetConfigurationManager();
                return (configurationManager != null) ? new ACConfigurationManagerWrapper(configurationManager) : null;
            },
            _acSystem.GetType(), "GetConfigurationManager()", null);
        }

        public ACCredentialHolderManagerWrapper GetCredentialHolderManager()
        {
            return ACPluginWrapper.TryCallPlugin(() =>
            {
                ACCredentialHolderManager credentialHolderManager = _acSystem.GetCredentialHolderManager();
                return (credentialHolderManager != null) ? new ACCredentialHolderManagerWrapper(credentialHolderManager) : null;
            },
            _acSystem.GetType(), "GetCredentialHolderManager()", null);
        }

        public ACEventManagerWrapper GetEventManager()
        {
            return ACPluginWrapper.TryCallPlugin(() =>
            {
                ACEventManager eventManager = _acSystem.GetEventManager();
                return (eventManager != null) ? new ACEventManagerWrapper(eventManager) : null;
            },
            _acSystem.GetType(), "GetEventManager()", null);
        }
    }
}
