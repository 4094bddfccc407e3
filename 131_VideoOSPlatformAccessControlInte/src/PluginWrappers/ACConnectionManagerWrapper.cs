/*
 * Gives the host guarded access to a plugin's connection manager. Connect, Disconnect and
 * credential validation run through ACPluginWrapper.TryCallPlugin, so plugin exceptions are logged
 * rather than thrown. The plugin's connection-state event is re-raised from this wrapper via
 * TryHandleEvent, with this wrapper as sender. The subscription is made in the constructor, and
 * this class has no method that removes it.
 */
using System;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.Platform.AccessControl.Internal.PluginWrappers
{
    public class ACConnectionManagerWrapper
    {
        private ACConnectionManager _acConnectionManager;

        public event EventHandler<ACSystemConnectionStateChangedEventArgs> ACSystemConnectionStateChanged = delegate { };

        public ACConnectionManagerWrapper(ACConnectionManager acConnectionManager)
        {
            _acConnectionManager = acConnectionManager;
            _acConnectionManager.ACSystemConnectionStateChanged += _acConnectionManager_ACSystemConnectionStateChanged;
        }

        public void Connect()
        {
            ACPluginWrapper.TryCallPlugin(() =>
            {
                _acConnectionManager.Connect();
            },
            _acConnectionManager.GetType(), "Connect()");
        }

        public void Disconnect()
        {
            ACPluginWrapper.TryCallPlugin(() =>
            {
                _acConnectionManager.Disconnect();
            },
            _acConnectionManager.GetType(), "Disconnect()");
        }

        /// <summary>
        /// Gives null when the plugin throws, and also when the plugin itself returns null, so
        /// callers must null-check the result.
        /// </summary>
        public ACUserCredentialsValidationResult ValidateUserCredentials(string username, string password)
        {
            return ACPluginWrapper.TryCallPlugin(() =>
            {
                return _acConnectionManager.ValidateUserCredentials(username, password);
            },
            _acConnectionManager.GetType(), "ValidateUserCredentials(username, password)", null);
        }

        private void _acConnectionManager_ACSystemConnectionStateChanged(object sender, ACSystemConnectionStateChangedEventArgs e)
        {
            ACPluginWrapper.TryHandleEvent(() => { ACSystemConnectionStateChanged(this, e); },
                _acConnectionManager.GetType(), "ACSystemConnectionStateChanged");
        }
    }
}
