/*
 * Builds the fixed list of detail tabs for the access control admin page and coordinates saving
 * across them. The constructor chooses the tabs: the fourth tab depends on the current site's
 * server type, and extra tabs are added only when the server's global settings enable development
 * options. Init passes the system manager and clients to every tab and subscribes to their events
 * once. A change in any tab marks all tabs as having pending changes and raises this manager's own
 * event. SaveConfiguration writes through the extended-timeout client and clears the flags only
 * after a successful save; Close unsubscribes and empties the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using VideoOS.Platform.AccessControl.Internal.Data;
using AccessControlSystemManager = VideoOS.Platform.AccessControl.Internal.AccessControlSystem.AccessControlSystemManager;
using VideoOS.Platform;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.EventServer.Communication.AccessControl;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls
{
    public class DetailUserControlManager
    {
        /// <summary>
        /// Used for the global-settings request in the constructor and passed on to each tab.
        /// </summary>
        AccessControlClient _accessControlClient;
        /// <summary>
        /// Used for saving, and handed to each tab alongside the normal client.
        /// </summary>
        AccessControlClient _accessControlClientExtendedTimeout;

        /// <summary>
        /// Tabs are returned by GetDetailedUserControls in the order the constructor adds them.
        /// </summary>
        private IList<AccessControlDetailUserControl> _accessControlDetailUserControls = new List<AccessControlDetailUserControl>();

        public AccessControlSystemManager AccessControlSystemManager { get; private set; }

        /// <summary>
        /// Set by any tab's change event and cleared only by a successful save or by Close;
        /// SaveConfiguration writes nothing while it is false.
        /// </summary>
        bool _configurationChanged;
        /// <summary>
        /// Guards the subscriptions in Init, so a second Init with another system manager does not
        /// attach each handler twice.
        /// </summary>
        bool _initialized;

        /// <summary>
        /// Event that tell listener (AccessControlPluginUserControl) that configuration is changed by user.
        /// </summary>
        public EventHandler ConfigurationChangedByUser = new EventHandler(delegate { });

        public DetailUserControlManager(AccessControlClient accessControlClient, AccessControlClient accessControlClientExtendedTimeout)
        {
            _accessControlClient = accessControlClient;
            _accessControlClientExtendedTimeout = accessControlClientExtendedTimeout;

            _accessControlDetailUserControls.Add(new AccessControlDetailUserControl(StringResources.MenuItems_GeneralSettings, LoadTabImage("TabGeneral.png"), typeof(VideoOS.AccessControl.Plugin.UI.DetailUserControls.GeneralTab.GeneralTabUserControl), "AccessControl_General"));
            _accessControlDetailUserControls.Add(new AccessControlDetailUserControl(StringResources.MenuItems_AssociatedCameras, LoadTabImage("TabCameraMapping.png"), typeof(VideoOS.AccessControl.Plugin.UI.DetailUserControls.CameraMappingTab.CameraMappingTabUserControl), "AccessControl_AssCameras"));
            _accessControlDetailUserControls.Add(new AccessControlDetailUserControl(StringResources.MenuItems_AccessControlEvents, LoadTabImage("TabEventMapping.png"), typeof(VideoOS.AccessControl.Plugin.UI.DetailUserControls.EventMappingTab.EventMappingTabUserControl), "AccessControl_Events"));
            // Chooses between two tabs for the fourth position by comparing the site's server type
            // with a fixed string; all other tabs are the same in both cases.
            if (EnvironmentManager.Instance.CurrentSite.ServerId.ServerType == "XPCO")
            {
                _accessControlDetailUserControls.Add(new AccessControlDetailUserControl(StringResources.MenuItems_AccessRequestProfiles, LoadTabImage("Access_notifications_16x16.png"), typeof(VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab.AccessRequestProfileTabUserControl), "AccessControl_Notifications"));
            }
            else
            {
                _accessControlDetailUserControls.Add(new AccessControlDetailUserControl(StringResources.MenuItems_AccessControlActions, LoadTabImage("TabActions.png"), typeof(VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab.ActionsTabUserControl), "AccessControl_Actions"));
            }
            _accessControlDetailUserControls.Add(new AccessControlDetailUserControl(StringResources.MenuItems_Cardholders, LoadTabImage("CredentialHolderManagement.png"), typeof(VideoOS.AccessControl.Plugin.UI.DetailUserControls.CredentialHolderManagementTab.CredentialHolderManagementTabUserControl), "AccessControl_Cardholder"));

            try
            {
                GetGlobalSettingsResp resp;
                // Result blocks the calling thread until the request finishes; a failed request
                // surfaces as an exception wrapped by the task, which the catch below receives.
                resp = _accessControlClient.GetGlobalSettingsAsync(new GetGlobalSettingsParams()).Result;
                // Development tabs have no image and no help id, and are added only when a
                // response arrives with the option enabled.
                if (resp != null && resp.GlobalSettings.ShowDevelopmentOptions)
                {
                    _accessControlDetailUserControls.Add(new AccessControlDetailUserControl("DEV: Info", null, typeof(VideoOS.AccessControl.Plugin.UI.DetailUserControls.DevInfoTab.DevInfoUserControl), null));
                    _accessControlDetailUserControls.Add(new AccessControlDetailUserControl("DEV: Item States & Commands", null, typeof(VideoOS.AccessControl.Plugin.UI.DetailUserControls.DevStateAndCommandTab.DevStateAndCommandUserControl), null));
                    _accessControlDetailUserControls.Add(new AccessControlDetailUserControl("DEV: Category Mapping", null, typeof(VideoOS.AccessControl.Plugin.UI.DetailUserControls.DevcategoryMappingTab.DevCategoryMappingUserControl), null));
                    _accessControlDetailUserControls.Add(new AccessControlDetailUserControl("DEV: Camera Mapping", null, typeof(VideoOS.AccessControl.Plugin.UI.DetailUserControls.DevCameraMappingTab.DevCameraMappingUserControl), null));
                    _accessControlDetailUserControls.Add(new AccessControlDetailUserControl("DEV: Live Events", null, typeof(VideoOS.AccessControl.Plugin.UI.DetailUserControls.DevLiveEventViewerTab.DevLiveEventViewerUserControl), null));
                    _accessControlDetailUserControls.Add(new AccessControlDetailUserControl("DEV: Live State Changes", null, typeof(VideoOS.AccessControl.Plugin.UI.DetailUserControls.DevLiveStateChangeViewerTab.DevLiveStateChangeViewerUserControl), null));
                    _accessControlDetailUserControls.Add(new AccessControlDetailUserControl("DEV: Live Credential Holder Changes", null, typeof(VideoOS.AccessControl.Plugin.UI.DetailUserControls.DevLiveCredentialHolderChangeViewerTab.DevLiveCredentialHolderChangeViewerUserControl), null));
                }
            }
            catch (Exception ex)
            {
                // The handler decides whether the failure is tolerated: if it returns false the
                // exception is rethrown and construction fails, otherwise the manager keeps the
                // tabs added so far.
                if (AccessControlClientExceptionHandler.HandleException(ex, "DetailUserControlManager", "AccessControlClient.GetGlobalSettings() exception.") == false)
                {
                    throw;
                }
            }
        }

        public void Init(AccessControlSystemManager accessControlSystemManager)
        {
            AccessControlSystemManager = accessControlSystemManager;
            foreach (AccessControlDetailUserControl accessControlDetailUserControl in _accessControlDetailUserControls)
            {
                // Every call refreshes the system manager and clients in each tab, not just the
                // first call.
                accessControlDetailUserControl.Init(accessControlSystemManager, _accessControlClient, _accessControlClientExtendedTimeout);
                if (_initialized == false)
                {
                    accessControlDetailUserControl.ConfigurationChangedByUser += DetailUserControl_ConfigurationChangedByUser;
                    accessControlDetailUserControl.ForceSaveConfiguration += DetailUserControl_ForceSaveConfiguration;
                }
            }
            _initialized = true;        // Valid only for current instance of manager
        }
        public void Clear()
        {
            // The tabs stay in the list and stay subscribed; only their live instances and
            // references are dropped, so Init can be called again afterwards.
            AccessControlSystemManager = null;
            foreach (AccessControlDetailUserControl accessControlDetailUserControl in _accessControlDetailUserControls)
            {
                accessControlDetailUserControl.Clear();
            }
        }
        public void Close()
        {
            AccessControlSystemManager = null;
            foreach (AccessControlDetailUserControl accessControlDetailUserControl in _accessControlDetailUserControls)
            {
                accessControlDetailUserControl.ConfigurationChangedByUser -= DetailUserControl_ConfigurationChangedByUser;
                accessControlDetailUserControl.ForceSaveConfiguration -= DetailUserControl_ForceSaveConfiguration;
                accessControlDetailUserControl.Close();
            }
            // The constructor is the only place tabs are added, so after this the manager has no
            // tabs for its remaining lifetime.
            _accessControlDetailUserControls.Clear();
            _configurationChanged = false;
            // Reset so that a later Init would subscribe again, although the list is empty by
            // then.
            _initialized = false;
        }

        public IEnumerable<AccessControlDetailUserControl> GetDetailedUserControls()
        {
            return _accessControlDetailUserControls;
        }

        public bool SaveConfiguration()
        {
            bool success = true;

            // With no system manager or no recorded change, the method returns true without
            // contacting the server.
            if (AccessControlSystemManager != null && _configurationChanged)
            {
                // If the save fails the flags are left set, so the tabs still show pending changes
                // and a later save tries again.
                success = AccessControlPluginItemManager.SaveAccessControlConfiguration(_accessControlClientExtendedTimeout, AccessControlSystemManager, true);
                if (success)
                {
                    _configurationChanged = false;
                    foreach (AccessControlDetailUserControl accessControlDetailUserControl in _accessControlDetailUserControls)
                    {
                        // Goes through the wrapper's setter, which also updates any open inner
                        // tab.
                        accessControlDetailUserControl.SomeConfigarationChangesPending = false;
                    }
                }
            }
            return success;
        }

        private void DetailUserControl_ConfigurationChangedByUser(object sender, EventArgs e)
        {
            // One change in any tab marks every tab, because SaveConfiguration makes a single call
            // for all tabs rather than one per tab.
            _configurationChanged = true;
            foreach (AccessControlDetailUserControl accessControlDetailUserControl in _accessControlDetailUserControls)
            {
                accessControlDetailUserControl.SomeConfigarationChangesPending = true;
            }
            ConfigurationChangedByUser.Invoke(this, new EventArgs());
        }

        private void DetailUserControl_ForceSaveConfiguration(object sender, EventArgs e)
        {
            // SaveConfiguration still applies its own checks, so nothing is written unless a
            // change was recorded and a system manager is set; the success value is discarded
            // here.
            SaveConfiguration();
        }

        /// <summary>
        /// Load image to be used as tab image.
        /// </summary>
        /// <param name="imageResourceName"></param>
        /// <returns></returns>
        private Image LoadTabImage(string imageResourceName)
        {
            // The resource name is the assembly name, then ".Resources.", then the file name; for
            // an assembly named X and "TabGeneral.png" that gives "X.Resources.TabGeneral.png".
            System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
            string assemblyName = a.GetName().Name;
            Stream imageStream = a.GetManifestResourceStream(assemblyName + ".Resources." + imageResourceName);
            if (imageStream != null)
            {
                // Image.FromStream needs its stream to stay open for as long as the image is used,
                // so the stream is not closed here.
                return Image.FromStream(imageStream);
            }
            // A missing resource gives a tab with no image instead of an exception.
            return null;
        }
    }
}
