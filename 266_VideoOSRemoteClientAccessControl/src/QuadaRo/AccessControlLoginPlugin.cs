/*
 * Gathers access control configuration from event servers during the client's login flow and, when
 * at least one access control system is configured, supplies a login control whose completion
 * initializes the access control manager with that data. LoginFlowExecute fills one
 * AccessControlLoginInfo by blocking on aggregated queries for systems, user-defined categories,
 * plugins, plugin icons and plugin categories. GenerateCustomLoginUserControl builds its control
 * only after that info holds at least one system. The model's Complete event routes to the handler
 * that initializes the manager and signals the control. Close drops the per-login state, while the
 * static username and auto-login flag live on across logins so Init can detect a repeated login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.AccessControl.Exceptions;
using VideoOS.RemoteClient.AccessControl.Resources;
using VideoOS.RemoteClient.AccessControl.UI.Login;
using VideoOS.Shared;
using VideoOS.UI.Common.IoC.DoNotUse;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo
{
    /// <summary>
    /// An login plugin for access control
    /// </summary>
    public class AccessControlLoginPlugin : LoginPlugin
    {
        /// <summary>
        /// Filled by LoginFlowExecute and handed to the login model and to
        /// AccessControlManagerCore.Initialize. It is null before the first flow and after Close,
        /// and GenerateCustomLoginUserControl treats null as nothing to show.
        /// </summary>
        private AccessControlLoginInfo _accessControlLoginInfo;
        /// <summary>
        /// Cached so GenerateCustomLoginUserControl builds one control per login; cleared by Close
        /// so the next login builds a fresh one.
        /// </summary>
        private AccessControlLoginUserControl _accessControlLoginUserControl;

        /// <summary>
        /// Gets the Id. This is used by the client to reference the plugin.
        /// </summary>
        public override Guid Id => new Guid("7364C53B-C5A9-4C5D-BF5D-2AC2990740AE");

        /// <summary>
        /// Gets the name.
        /// </summary>
        public override string Name => Strings.ACCESS_CONTROL_TITLE;

        /// <summary>
        /// Static, so it outlives Close and the plugin instance; Init compares each new
        /// surveillance username against it.
        /// </summary>
        private static string _lastSurveilanceUsername = string.Empty;
        /// <summary>
        /// Set by Init and passed to the login model when the model is constructed; true means the
        /// same username logged in twice in a row.
        /// </summary>
        private static bool _preventAutoLogin = false;

        /// <summary>
        /// The plugin is always included in the login flow; the configuration is checked when the flow is executed
        /// </summary>
        public override bool IncludeInLoginFlow
        {
            get { return true; }
        }

        /// <summary>
        /// Executed in the login flow if the plugin is included in the flow. May check for configured external access control systems and trigger login UI.
        /// </summary>
        public override void LoginFlowExecute()
        {
            // When access control is turned off in client configuration, the flow stops here and
            // leaves _accessControlLoginInfo untouched.
            if (!ClientApplicationConfiguration.AccessControl_UseAccessControl)
                return;
            //Check the SecurityAccess.
            try
            {
                // Any exception from the permission check, not just a denial, ends the flow
                // silently before any login info is built.
                SecurityAccess.CheckPermission(AccessControlManagerCore.AccessControlAdminPluginId, "GENERIC_READ", EnvironmentManager.Instance.CurrentSite.ServerId);
            }
            catch (Exception)
            {
                return;
            }

            // A fresh info object for each run; every collection below is added to it, so running
            // the flow twice does not mix results from both runs.
            _accessControlLoginInfo = new AccessControlLoginInfo();

            //Find all servers with access control extension and request configured access control systems
            ServerReceiver serverReceiver = new ServerReceiver();
            ICollection<Item> eventServers = serverReceiver.ServersWithEventServer(new Version(3, 2, 0, 0));
            foreach (var eventServer in eventServers)
            {
                _accessControlLoginInfo.EventServerIds.Add(eventServer.FQID.ServerId);
            }

            ICollection<Item> eventServers33 = serverReceiver.ServersWithEventServer(new Version(3, 3, 0, 0));
            foreach (var eventServer33 in eventServers33)
            {
                _accessControlLoginInfo.EventServer33Ids.Add(eventServer33.FQID.ServerId);
            }

            // Without a qualifying event server there is nothing to query; the info object keeps
            // empty collections, so no control will be generated.
            if (!_accessControlLoginInfo.EventServerIds.Any())
                return;

            var accessManager = NotRecommendedIoCUtils.ResolveDependency<AccessControlAggregator>(true);

            // .Result blocks the login flow until the aggregated call completes; only
            // ProperResults, keyed by server id, is read below.
            var acsResult = accessManager.AggregateGetAccessControlSystemsAsync(
                _accessControlLoginInfo.EventServerIds, new GetAccessControlSystemsParams
                {
                    AccessControlPluginId = Guid.Empty,
                    IncludeDisabledSystems = false
                }).Result;

            foreach (var getAccessControlSystemsRespKeyValuePair in acsResult.ProperResults)
            {
                foreach (var accessControlSystem in getAccessControlSystemsRespKeyValuePair.Value
                    .AccessControlSystems)
                {
                    // A server's list is created on its first system, so a server reporting zero
                    // systems gets no dictionary entry; the check after the loop therefore means
                    // at least one system on any server.
                    if (!_accessControlLoginInfo.ServerConfiguredAccessControlSystemsDictionary.ContainsKey(
                        getAccessControlSystemsRespKeyValuePair.Key))
                    {
                        _accessControlLoginInfo.ServerConfiguredAccessControlSystemsDictionary.Add(
                            getAccessControlSystemsRespKeyValuePair.Key,
                            new List<Platform.AccessControl.Internal.Data.AccessControlSystem>());
                    }

                    _accessControlLoginInfo.ServerConfiguredAccessControlSystemsDictionary[
                        getAccessControlSystemsRespKeyValuePair.Key].Add(accessControlSystem);
                }
            }

            // Without any configured system the flow ends before fetching categories and plugins,
            // and GenerateCustomLoginUserControl will not create a control.
            if (!_accessControlLoginInfo.ServerConfiguredAccessControlSystemsDictionary.Any(x => true))
                return;

            var categoresResult = accessManager.AggregateGetUserDefinedCategoriesAsync(
                _accessControlLoginInfo.EventServerIds, new GetUserDefinedCategoriesParams()).Result;

            foreach (var getUserDefinedCategoriesRespKeyValuePair in categoresResult.ProperResults)
            {
                // A server may return a null category list; it is skipped rather than enumerated.
                if (getUserDefinedCategoriesRespKeyValuePair.Value.AccessControlUserDefinedCategories == null)
                    continue;

                foreach (var accessControlUserDefinedCategory in getUserDefinedCategoriesRespKeyValuePair.Value
                    .AccessControlUserDefinedCategories)
                {
                    // Categories from all servers go into one flat list with no de-duplication.
                    _accessControlLoginInfo.UserDefinedCategories.Add(accessControlUserDefinedCategory);
                }
            }

            //Find all the plugins registered on all event servers
            var pluginsResult = accessManager.AggregateGetAccessControlPluginsAsync(_accessControlLoginInfo.EventServerIds, new GetAccessControlPluginsParams()).Result;
            foreach (var getAccessControlPluginsRespKeyValuePair in pluginsResult.ProperResults)
            {
                // A one-element list holding the reporting server, so the icon and category
                // requests below go only to the server that listed this plugin, and the result is
                // looked up by serverList[0].
                var serverList = new List<ServerId>(new[] { getAccessControlPluginsRespKeyValuePair.Key });

                foreach (var accessControlPlugin in getAccessControlPluginsRespKeyValuePair.Value.AccessControlPlugins)
                {
                    // Both dictionaries are keyed by plugin id, not by server. If two servers
                    // report the same plugin, their icons and categories are appended to the same
                    // lists; for example, two servers with three icons each yield six entries.
                    if (!_accessControlLoginInfo.PluginIconsDictionary.ContainsKey(accessControlPlugin.Id))
                    {
                        _accessControlLoginInfo.PluginIconsDictionary.Add(accessControlPlugin.Id, new List<AccessControlIcon>());
                    }

                    if (!_accessControlLoginInfo.PluginCategoriesDictionary.ContainsKey(accessControlPlugin.Id))
                    {
                        _accessControlLoginInfo.PluginCategoriesDictionary.Add(accessControlPlugin.Id, new List<AccessControlPluginCategory>());
                    }

                    //Get the plugin icon format list
                    var pluginIconsResult = accessManager.AggregateGetAccessControlPluginIconsAsync(serverList, new GetAccessControlPluginIconsParams
                    {
                        AccessControlPluginId = accessControlPlugin.Id
                    }).Result;

                    // A server with no result leaves the plugin's icon list as it is instead of
                    // failing the flow.
                    if (pluginIconsResult.HasResult(serverList[0]))
                    {
                        var response = pluginIconsResult.GetResult(serverList[0]);

                        foreach (AccessControlIcon pluginIcon in response.PluginIcons)
                        {
                            _accessControlLoginInfo.PluginIconsDictionary[accessControlPlugin.Id].Add(pluginIcon);
                        }
                    }

                    //Get the plugin category list
                    var pluginCategoriesResult = accessManager.AggregateGetAccessControlPluginCategoriesAsync(serverList, new GetAccessControlPluginCategoriesParams
                    {
                        AccessControlPluginId = accessControlPlugin.Id
                    }).Result;

                    // Same pattern as the icons: a missing result leaves the plugin's category
                    // list unchanged.
                    if (pluginCategoriesResult.HasResult(serverList[0]))
                    {
                        var response = pluginCategoriesResult.GetResult(serverList[0]);

                        foreach (AccessControlPluginCategory pluginCategory in response.AccessControlPluginCategories)
                        {
                            _accessControlLoginInfo.PluginCategoriesDictionary[accessControlPlugin.Id].Add(pluginCategory);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Generates a custom user control for logging in on access control systems. May be null.
        /// </summary>
        /// <returns>The user control to use for presenting access control system UI.</returns>
        public override LoginUserControl GenerateCustomLoginUserControl()
        {
            // Builds the control once per login and only when the flow found at least one system;
            // otherwise it returns the cached control, or null when none exists.
            if (_accessControlLoginInfo != null && _accessControlLoginInfo.ServerConfiguredAccessControlSystemsDictionary.Any(x => true) && _accessControlLoginUserControl == null)
            {
                // The model receives the static username and flag as they stand at this moment; a
                // later Init changes the fields but not the values already passed.
                AccessControlLoginModel model = new AccessControlLoginModel(_accessControlLoginInfo, _lastSurveilanceUsername, _preventAutoLogin);
                // This subscription is what triggers manager initialization when the user finishes
                // the access control login.
                model.Complete += accessControlLoginModel_Complete;
                _accessControlLoginUserControl = new AccessControlLoginUserControl { DataContext = model };
            }

            return _accessControlLoginUserControl;
        }

        /// <summary>
        /// The UI is created in this intial phase, after the login user control has been created. Check if this is a repeated login, to prevent an endless login loop
        /// </summary>
        /// <param name="surveilanceUsername">The username used to login on the surveilance system</param>
        public override void Init(string surveilanceUsername)
        {
            // Example: Init("ops") right after an earlier Init("ops") sets the flag. Init("guard")
            // then clears it and stores "guard", so only back-to-back logins with the same name
            // prevent auto login.
            if (_lastSurveilanceUsername == surveilanceUsername)
            {
                _preventAutoLogin = true;
            }
            else
            {
                _preventAutoLogin = false;
                _lastSurveilanceUsername = surveilanceUsername;
            }
        }

        /// <summary>
        /// Login entered
        /// </summary>
        public override void Close()
        {
            // Only per-login state is reset; the static username stays, so the next Init can still
            // spot a repeat.
            _accessControlLoginInfo = null;
            _accessControlLoginUserControl = null;
        }

        /// <summary>
        /// Access control login complete
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void accessControlLoginModel_Complete(object sender, EventArgs e)
        {
            try
            {
                // Initialization uses the info gathered by LoginFlowExecute; the two caught
                // exception types become operator notifications instead of stopping the login.
                AccessControlManagerCore.Instance.Initialize(_accessControlLoginInfo);
            }
            catch (ArgumentException)
            {
                NotifyOperator(Strings.LOGIN_FAULTED_CONFIGURATION);
            }
            catch (ServerUpgradeRequiredAccessControlInitException ex)
            {
                NotifyOperator(ex.Message);
            }

            // Reached after success or after either caught exception, so the login control
            // completes even when initialization failed. Any other exception type leaves the
            // handler before this call.
            _accessControlLoginUserControl.SignalCompleted();
        }

        /// <summary>
        /// Displays a notification with the specified message content.
        /// </summary>
        /// <param name="messageContent">The message content.</param>
        private void NotifyOperator(string messageContent)
        {
            // A new object as MessageId gives each notification its own identity; it is posted as
            // a closable error-priority notification.
            SmartClientMessageData smartClientMessageData = new SmartClientMessageData
            {
                MessageId = new object(),
                MessageType = SmartClientMessageDataType.Notification,
                Priority = SmartClientMessageDataPriority.Error,
                Message = messageContent,
                IsClosable = true
            };
            Message message = new Message("SmartClient.SmartClientMessageCommand")
            {
                Data = smartClientMessageData
            };
            EnvironmentManager.Instance.PostMessage(message);
        }
    }
}
