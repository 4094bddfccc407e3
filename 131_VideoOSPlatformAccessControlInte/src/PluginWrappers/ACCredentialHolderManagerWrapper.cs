/*
 * Wraps a plugin's credential holder manager so that lookups, searches and two capability flags
 * are read through ACPluginWrapper.TryCallPlugin, with failures logged and replaced by a fallback
 * value. The plugin's two change notifications are re-raised with this wrapper as sender inside
 * TryHandleEvent. The constructor makes the plugin subscriptions, and this class offers no way to
 * remove them.
 */
using System;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.Platform.AccessControl.Internal.PluginWrappers
{
    public class ACCredentialHolderManagerWrapper
    {
        private ACCredentialHolderManager _acCredentialHolderManager;

        public event EventHandler<ACCredentialHoldersChangedEventArgs> CredentialHoldersChanged = delegate { };
        public event EventHandler<ACCredentialHoldersInvalidatedEventArgs> CredentialHoldersInvalidated = delegate { };

        public ACCredentialHolderManagerWrapper(ACCredentialHolderManager acCredentialHolderManager)
        {
            _acCredentialHolderManager = acCredentialHolderManager;
            _acCredentialHolderManager.CredentialHoldersChanged += _acCredentialHolderManager_CredentialHoldersChanged;
            _acCredentialHolderManager.CredentialHoldersInvalidated += _acCredentialHolderManager_CredentialHoldersInvalidated;
        }

        /// <summary>
        /// Read from the plugin on every access rather than cached. A getter that throws is
        /// reported as false, which means search is treated as unsupported.
        /// </summary>
        public bool CredentialHolderSearchSupported
        {
            get
            {
                return ACPluginWrapper.TryCallPlugin(() =>
                {
                    return _acCredentialHolderManager.CredentialHolderSearchSupported;
                },
                _acCredentialHolderManager.GetType(), "CredentialHolderSearchSupported (Get)", false);
            }
        }


        /// <summary>
        /// As with the flag above, a plugin error reads as false, so the image override is treated
        /// as disabled.
        /// </summary>
        public bool CredentialHolderImageOverrideEnabled
        {
            get
            {
                return ACPluginWrapper.TryCallPlugin(() =>
                {
                    return _acCredentialHolderManager.CredentialHolderImageOverrideEnabled;
                },
                _acCredentialHolderManager.GetType(), "CredentialHolderImageOverrideEnabled (Get)", false);
            }
        }


        /// <summary>
        /// Returns null both on a plugin failure and whenever the plugin itself returns null.
        /// </summary>
        public ACCredentialHolder GetCredentialHolder(string credentialHolderId)
        {
            return ACPluginWrapper.TryCallPlugin(() =>
            {
                return _acCredentialHolderManager.GetCredentialHolder(credentialHolderId);
            },
            _acCredentialHolderManager.GetType(), "GetCredentialHolder()", null);
        }

        /// <summary>
        /// The search string and limit are forwarded unchecked, so the plugin decides how an empty
        /// string or a zero or negative limit is handled. If the plugin throws, the result is null
        /// rather than an empty result set.
        /// </summary>
        public ACCredentialHolderSearchResults SearchCredentialHolders(string searchString, int searchLimit)
        {
            return ACPluginWrapper.TryCallPlugin(() =>
            {
                return _acCredentialHolderManager.SearchCredentialHolders(searchString, searchLimit);
            },
            _acCredentialHolderManager.GetType(), "SearchCredentialHolders()", null);
        }

        private void _acCredentialHolderManager_CredentialHoldersChanged(object sender, ACCredentialHoldersChangedEventArgs e)
        {
            ACPluginWrapper.TryHandleEvent(() => { CredentialHoldersChanged(this, e); },
                _acCredentialHolderManager.GetType(), "CredentialHoldersChanged");
        }

        /// <summary>
        /// Same pattern as the handler above: a subscriber's exception is logged here and does not
        /// return to the plugin.
        /// </summary>
        private void _acCredentialHolderManager_CredentialHoldersInvalidated(object sender, ACCredentialHoldersInvalidatedEventArgs e)
        {
            ACPluginWrapper.TryHandleEvent(() => { CredentialHoldersInvalidated(this, e); },
                _acCredentialHolderManager.GetType(), "CredentialHoldersInvalidated");
        }
    }
}
