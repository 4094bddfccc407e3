/*
 * Sits between the host and a plugin's configuration manager. Each public method forwards one call
 * to the wrapped manager through ACPluginWrapper.TryCallPlugin, so an exception thrown by the
 * plugin is logged and swallowed instead of reaching the caller. The constructor subscribes to the
 * manager's three events and re-raises each one through this wrapper's event of the same name,
 * inside TryHandleEvent, with this wrapper as sender. Close removes those subscriptions; until
 * then the wrapped manager holds a reference to this wrapper through its handlers.
 * ACSystemWrapper.GetConfigurationManager creates instances and gives null instead of a wrapper
 * when the plugin has no manager.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.Platform.AccessControl.Internal.PluginWrappers
{
    public class ACConfigurationManagerWrapper
    {
        private ACConfigurationManager _acConfigurationManager;

        /// <summary>
        /// Each event starts with an empty delegate, so raising it with no subscribers does not
        /// throw a null reference. The forwarding handlers below rely on this and invoke the events
        /// directly without a null check.
        /// </summary>
        public event EventHandler<ACFetchConfigurationStatusChangedEventArgs> FetchConfigurationStatusChanged = delegate { };
        public event EventHandler<ACFetchPersonalizedConfigurationStatusChangedEventArgs> FetchPersonalizedConfigurationStatusChanged = delegate { };
        public event EventHandler<ACPersonalizedConfigurationChangedEventArgs> PersonalizedConfigurationChanged = delegate { };

        /// <summary>
        /// The argument must not be null, because the subscriptions below dereference it at once
        /// and sit outside any TryCallPlugin guard.
        /// </summary>
        public ACConfigurationManagerWrapper(ACConfigurationManager acConfigurationManager)
        {
            _acConfigurationManager = acConfigurationManager;
            _acConfigurationManager.FetchConfigurationStatusChanged += _acConfigurationManager_FetchConfigurationStatusChanged;
            _acConfigurationManager.FetchPersonalizedConfigurationStatusChanged += _acConfigurationManager_FetchPersonalizedConfigurationStatusChanged;
            _acConfigurationManager.PersonalizedConfigurationChanged += _acConfigurationManager_PersonalizedConfigurationChanged;
        }

        /// <summary>
        /// Call this to stop forwarding. After it runs, this wrapper's own events no longer fire
        /// for anything the plugin raises. It does not close or release the plugin manager itself.
        /// </summary>
        public void Close()
        {
            _acConfigurationManager.FetchConfigurationStatusChanged -= _acConfigurationManager_FetchConfigurationStatusChanged;
            _acConfigurationManager.FetchPersonalizedConfigurationStatusChanged -= _acConfigurationManager_FetchPersonalizedConfigurationStatusChanged;
            _acConfigurationManager.PersonalizedConfigurationChanged -= _acConfigurationManager_PersonalizedConfigurationChanged;
        }

        public void StartFetchConfiguration()
        {
            // The void overload takes no default value, so if the plugin fails the caller learns
            // of it only through the error log.
            ACPluginWrapper.TryCallPlugin(() =>
            {
                _acConfigurationManager.StartFetchConfiguration();
            }, 
            _acConfigurationManager.GetType(), "StartFetchConfiguration()");
        }

        /// <summary>
        /// Gives false both when the plugin returns false and when it throws, so the result alone
        /// cannot tell the two cases apart.
        /// </summary>
        public bool StartFetchPersonalizedConfiguration(string username, string password, string configVersion)
        {
            return ACPluginWrapper.TryCallPlugin(() =>
            {
                return _acConfigurationManager.StartFetchPersonalizedConfiguration(username, password, configVersion);
            },
            _acConfigurationManager.GetType(), "StartFetchPersonalizedConfiguration()", false);
        }

        public void CancelFetchConfiguration()
        {
            ACPluginWrapper.TryCallPlugin(() =>
            {
                _acConfigurationManager.CancelFetchConfiguration();
            },
            _acConfigurationManager.GetType(), "CancelFetchConfiguration()");
        }

        public void CancelFetchPersonalizedConfiguration(string username)
        {
            ACPluginWrapper.TryCallPlugin(() =>
            {
                _acConfigurationManager.CancelFetchPersonalizedConfiguration(username);
            },
            _acConfigurationManager.GetType(), "CancelFetchPersonalizedConfiguration()");
        }

        public void ApplyConfiguration(ACConfiguration acConfiguration)
        {
            ACPluginWrapper.TryCallPlugin(() =>
            {
                _acConfigurationManager.ApplyConfiguration(acConfiguration);
            },
            _acConfigurationManager.GetType(), "ApplyConfiguration()");
        }

        public void OperationableInstanceEnabledStateChanged(IEnumerable<Tuple<string, bool>> acOperationableInstances)
        {
            ACPluginWrapper.TryCallPlugin(() =>
            {
                _acConfigurationManager.OperationableInstanceEnabledStateChanged(acOperationableInstances);
            },
            _acConfigurationManager.GetType(), "OperationableInstanceEnabledStateChanged()");
        }

        public void EventTypeEnabledStateChanged(IEnumerable<Tuple<string, bool>> acEventTypes)
        {
            ACPluginWrapper.TryCallPlugin(() =>
            {
                _acConfigurationManager.EventTypeEnabledStateChanged(acEventTypes);
            },
            _acConfigurationManager.GetType(), "EventTypeEnabledStateChanged()");
        }

        /// <summary>
        /// The sequence is passed through unchanged, without copying or checking. Any enumeration
        /// of a lazy sequence happens inside the plugin, within the guarded call.
        /// </summary>
        public void AccessControlUnitPositionChanged(IEnumerable<Tuple<string, double, double>> acUnitPositions)
        {
            ACPluginWrapper.TryCallPlugin(() =>
            {
                _acConfigurationManager.AccessControlUnitPositionChanged(acUnitPositions);
            },
            _acConfigurationManager.GetType(), "AccessControlUnitPositionChanged()");
        }

        /// <summary>
        /// Re-raises the event with this wrapper as sender and the same event-args object. An
        /// exception from a subscriber is caught and logged by TryHandleEvent, so it never
        /// propagates back into the plugin's event-raising code.
        /// </summary>
        private void _acConfigurationManager_FetchConfigurationStatusChanged(object sender, ACFetchConfigurationStatusChangedEventArgs e)
        {
            ACPluginWrapper.TryHandleEvent(() => { FetchConfigurationStatusChanged(this, e); },
                _acConfigurationManager.GetType(), "FetchConfigurationStatusChanged");
        }

        private void _acConfigurationManager_FetchPersonalizedConfigurationStatusChanged(object sender, ACFetchPersonalizedConfigurationStatusChangedEventArgs e)
        {
            ACPluginWrapper.TryHandleEvent(() => { FetchPersonalizedConfigurationStatusChanged(this, e); },
                _acConfigurationManager.GetType(), "FetchPersonalizedConfigurationStatusChanged");
        }

        private void _acConfigurationManager_PersonalizedConfigurationChanged(object sender, ACPersonalizedConfigurationChangedEventArgs e)
        {
            ACPluginWrapper.TryHandleEvent(() => { PersonalizedConfigurationChanged(this, e); },
                _acConfigurationManager.GetType(), "PersonalizedConfigurationChanged");
        }
    }
}
