/*
 * Manages access control systems as items in the administration tree: it lists, creates, deletes,
 * renames and edits them, fills a summary grid row for each, and builds a text configuration
 * report. Lookups go through the AccessControlSystemConfigurationManager singleton, matching its
 * systems to items by the item's FQID.ObjectId. Init obtains two access control clients, one with
 * an extended send timeout, and starts the singleton; the detail view is driven by a lazily
 * created DetailUserControlManager that FillUserControl loads and ValidateAndSaveUserControl
 * saves. Saves go through the static SaveAccessControlConfiguration, which prompts for empty
 * password fields and prefixes every password value with a marker before sending the serialized
 * system to the server. A static reference to the initialized instance lets the static password
 * helpers reach the current client and detail view.
 */
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.AccessControl.Plugin.UI.AddAccessControlSystemWizard;
using VideoOS.AccessControl.Plugin.UI.DetailUserControls;
using VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab;
using VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab.ActionConfiguration;
using VideoOS.AccessControl.Plugin.UI.ModalDialog;
using VideoOS.AccessControl.Plugin.UI.Properties;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.AccessControl.TypeCategories;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.UI;
using VideoOS.Platform.Util;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities;
using VideoOS.Utilities.Validation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using AccessControlSystemManager = VideoOS.Platform.AccessControl.Internal.AccessControlSystem.AccessControlSystemManager;
using Category = VideoOS.Platform.AccessControl.Internal.Category;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.AccessControl.Plugin
{
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// The fields below are only usable after Init has run to completion, which _initialized
    /// records.
    /// </summary>
    internal class AccessControlPluginItemManager : ItemManager
    {
        /// <summary>
        /// Created lazily by GenerateDetailUserControlList and set back to null by
        /// ReleaseUserControl; null means no detail view is open, and most instance methods check
        /// for that before using it.
        /// </summary>
        private DetailUserControlManager _detailUserControlManager;
        /// <summary>
        /// A single reusable menu entry; its click handler is wired once in the constructor, and
        /// GetContextMenu hands out this same instance each time.
        /// </summary>
        private readonly ContextMenuItem _addContextMenuItem = new ContextMenuItem();
        private AccessControlClientManager _accessControlClientManager;
        /// <summary>
        /// Default-timeout client for the local server, passed to the add wizard and the detail
        /// view; it stays null when Init fails.
        /// </summary>
        private AccessControlClient _accessControlClient;
        /// <summary>
        /// Client for the same server but with ExtendedSendTimeout; used for the saves from the
        /// summary grid and from renames, which send the whole serialized configuration.
        /// </summary>
        private AccessControlClient _accessControlClientExtendedTimeout;
        /// <summary>
        /// True only after Init finished without an exception; guards the add wizard and the Stop
        /// call in Close.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Evaluated once, on first use in Init, from the AccessControlExtendedSendTimeout app
        /// setting read as milliseconds. A value of 120000 gives two minutes; a missing or
        /// non-integer value gives five minutes.
        /// </summary>
        private static readonly Lazy<TimeSpan> ExtendedSendTimeout = new Lazy<TimeSpan>(() => { int result; return !int.TryParse(ConfigurationManager.AppSettings["AccessControlExtendedSendTimeout"], out result) ? TimeSpan.FromMinutes(5) : TimeSpan.FromMilliseconds(result); });

        /// <summary>
        /// Set at the end of a successful Init and cleared in Close, so the static password helpers
        /// can reach the live instance's client and detail view.
        /// </summary>
        private static AccessControlPluginItemManager _currentAccessControlPluginItemManager = null;

        public AccessControlPluginItemManager(AccessControlClientManager accessControlClientManager)
        {
            // Subscribes to the singleton's list-change event so the tree view is refreshed
            // whenever the set of available systems changes.
            AccessControlSystemConfigurationManager.Instance.AvailableAccessControlSystemsChanged += AccessControlSystemConfigurationManager_AvailableAccessControlSystemsChanged;

            _addContextMenuItem.DisplayName = StringResources.ContextMenu_CreateNew;
            _addContextMenuItem.OnClickEvent += _addContextMenuItem_OnClickEvent;

            SummaryUpdateInterval = 5;
            TabBehaviour = AdminTabBehaviour.MainOnly;

            _accessControlClientManager = accessControlClientManager;
        }

        /// <summary>
        /// Prepended to every password value before the configuration is sent; a value "abc" goes
        /// out as "##AC_CREDENTIAL##abc", and an empty one as the bare prefix.
        /// </summary>
        private const string AcCredentialPlaceHolderPrefix = "##AC_CREDENTIAL##";

        /// <summary>
        /// Builds a new Item for each system the singleton currently holds, so the list reflects
        /// its contents at the time of every call.
        /// </summary>
        public override List<Item> GetItems()
        {
            List<Item> items = new List<Item>();

            foreach (AccessControlSystemManager accessControlSystemManager in AccessControlSystemConfigurationManager.Instance.AccessControlSystems)
                items.Add(CreateItem(accessControlSystemManager));

            return items;
        }

        /// <summary>
        /// Only the root node (item null) gets a menu, and only when differentiated administration
        /// rights allow creating items under the access control systems kind; a system item gets an
        /// empty menu.
        /// </summary>
        public override Collection<ContextMenuItem> GetContextMenu(Item item = null)
        {
            Collection<ContextMenuItem> items = new Collection<ContextMenuItem>();

            if (item == null)
            {
                ItemNode rootTypeDef = PluginManager.GetItemNode(Constants.AccessControlSystemsKind);

                if (SecurityAccess.DifferentiatedAdministrationRights.IsCreateAllowed(rootTypeDef))
                    items.Add(_addContextMenuItem);
            }

            return items;
        }

        /// <summary>
        /// Returns false for the "ADD" command and true for every other; creating a system goes
        /// through the custom context menu entry instead.
        /// </summary>
        public override bool IsContextMenuValid(string command)
        {
            if (command == "ADD")
                return false;

            return true;
        }

        /// <summary>
        /// The order matters: both clients must exist before the license manager is initialised and
        /// the singleton is started with them, and the static instance and _initialized are set
        /// only once all of that succeeded. A ServiceNotRegisteredException is logged and leaves
        /// the manager uninitialised; any other exception propagates.
        /// </summary>
        public override void Init()
        {
            base.Init();

            try
            {
                // Both clients target the server this process is configured for; the second one is
                // created with the extended send timeout.
                _accessControlClient = _accessControlClientManager.GetClient(Configuration.Instance.ServerFQID.ServerId);
                _accessControlClientExtendedTimeout = _accessControlClientManager.GetClient(Configuration.Instance.ServerFQID.ServerId, ExtendedSendTimeout.Value);
                AccessControlSystemConfigurationManager.Instance.AccessControlLicenseManager.Init();
                AccessControlSystemConfigurationManager.Instance.Start(_accessControlClient, _accessControlClientExtendedTimeout);
                _currentAccessControlPluginItemManager = this;
                _initialized = true;
            }
            catch (ServiceNotRegisteredException e)
            {
                EnvironmentManager.Instance.Log(true, nameof(AccessControlPluginItemManager), "AccessControlClient.Init() exception. Exception: " + e.GetType() + ", Message: " + e.Message);
            }
        }

        /// <summary>
        /// Clears the static reference even if Init failed, but stops the singleton only when Init
        /// had started it, and resets the flag so a second Close does not call Stop again.
        /// </summary>
        public override void Close()
        {
            base.Close();

            _currentAccessControlPluginItemManager = null;

            if (_initialized)
            {
                AccessControlSystemConfigurationManager.Instance.Stop();
                _initialized = false;
            }
        }

        /// <summary>
        /// Opens the add-system wizard modally, owned by the host's first open form; without a
        /// successful Init or with no access control plugins registered, an error message is shown
        /// instead.
        /// </summary>
        private void _addContextMenuItem_OnClickEvent(object sender, EventArgs e)
        {
            // Without Init the clients handed to the wizard would be null, so the flag is checked
            // before the plugin list.
            if (_initialized && AccessControlSystemConfigurationManager.Instance.AccessControlPlugins.Any())
            {
                AddAccessControlSystemWizardWindow addAccessControlSystemWizardWindow = new AddAccessControlSystemWizardWindow(_accessControlClient, _accessControlClientExtendedTimeout)
                {
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                };
                AddOwnerToModalWindow(addAccessControlSystemWizardWindow);
                addAccessControlSystemWizardWindow.ShowDialog();
            }
            else
                Utils.ShowMessageAsError(StringResources.Message_NoAccessControlPlugin_Header, StringResources.Message_NoAccessControlPlugins);
        }

        /// <summary>
        /// Finds the system by the item's ObjectId; an unknown id and a failed delete both show the
        /// same error. After a successful delete the detail view is cleared, as it may have been
        /// showing the removed system.
        /// </summary>
        public override void DeleteItem(Item item)
        {
            AccessControlSystemManager accessControlSystemManager = AccessControlSystemConfigurationManager.Instance.AccessControlSystems.FirstOrDefault((acsm) => { return acsm.Id == item.FQID.ObjectId; });

            if (accessControlSystemManager != null && AccessControlSystemConfigurationManager.Instance.DeleteAccessControlSystemItem(accessControlSystemManager))
            {
                if (_detailUserControlManager != null)
                    _detailUserControlManager.Clear();
            }
            else
                Utils.ShowMessageAsError(StringResources.Message_FailedToDeleteSystem_Header, StringResources.Message_FailedToDeleteSystem);
        }

        /// <summary>
        /// Linear search by ObjectId; returns a newly built Item, or null when no system matches.
        /// </summary>
        public override Item GetItem(FQID fqid)
        {
            foreach (AccessControlSystemManager accessControlSystemManager in AccessControlSystemConfigurationManager.Instance.AccessControlSystems)
            {
                if (accessControlSystemManager.Id == fqid.ObjectId)
                    return CreateItem(accessControlSystemManager);
            }

            return null;
        }

        /// <summary>
        /// Renames the system shown in the detail view by saving a copy rebuilt from its serialized
        /// form with the new name, so the detail view's own instance keeps its old name. Does
        /// nothing when no detail view or no system is loaded; the save result is not used here,
        /// but a failure shows the error dialog.
        /// </summary>
        public override void SetItemName(string name)
        {
            if (_detailUserControlManager != null && _detailUserControlManager.AccessControlSystemManager != null)
            {
                AccessControlSystemManager accessControlSystemManager = new AccessControlSystemManager(_detailUserControlManager.AccessControlSystemManager.Id, _detailUserControlManager.AccessControlSystemManager.SerializeAccessControlSystem());
                accessControlSystemManager.Name = name;
                SaveAccessControlConfiguration(_accessControlClientExtendedTimeout, accessControlSystemManager, true);
            }
        }

        /// <summary>
        /// Returns null; the detail view is supplied as a list by GenerateDetailUserControlList.
        /// </summary>
        public override System.Windows.Forms.UserControl GenerateDetailUserControl()
        {
            return null;
        }

        /// <summary>
        /// Creates the detail manager on the first call and reuses it afterwards, so the
        /// ConfigurationChangedByUser subscription is made once per manager.
        /// </summary>
        public override List<DetailedUserControl> GenerateDetailUserControlList()
        {
            if (_detailUserControlManager == null)
            {
                _detailUserControlManager = new DetailUserControlManager(_accessControlClient, _accessControlClientExtendedTimeout);
                _detailUserControlManager.ConfigurationChangedByUser += _detailUserControlManager_ConfigurationChangedByUser;
            }

            // Cast throws if the detail manager returns a control that is not a
            // DetailedUserControl.
            return _detailUserControlManager.GetDetailedUserControls().Cast<DetailedUserControl>().ToList();
        }

        /// <summary>
        /// Closing, unsubscribing and nulling together let the next GenerateDetailUserControlList
        /// start from a new manager without a leftover handler on the old one.
        /// </summary>
        public override void ReleaseUserControl()
        {
            if (_detailUserControlManager != null)
            {
                _detailUserControlManager.Close();
                _detailUserControlManager.ConfigurationChangedByUser -= _detailUserControlManager_ConfigurationChangedByUser;
                _detailUserControlManager = null;
            }
        }

        /// <summary>
        /// Loads the selected system into the detail view under a wait cursor; nothing happens
        /// without a detail manager or an item.
        /// </summary>
        public override void FillUserControl(Item item)
        {
            using (new WaitCursor())
            {
                if (_detailUserControlManager != null && item != null)
                {
                    // The loop does not stop at the first match, so each system with the item's id
                    // is loaded in turn.
                    foreach (AccessControlSystemManager accessControlSystemManager in AccessControlSystemConfigurationManager.Instance.AccessControlSystems)
                    {
                        if (accessControlSystemManager.Id == item.FQID.ObjectId)
                        {
                            // A new instance rebuilt from the serialized configuration and sharing
                            // the license manager, so edits in the detail view do not touch the
                            // instance held in AccessControlSystems.
                            var accessControlSystemManagerFromServer = new AccessControlSystemManager(accessControlSystemManager.Id,
                                accessControlSystemManager.SerializeAccessControlSystem(),
                                accessControlSystemManager.AccessControlLicenseManager);

                            // Must run before Init: it replaces the copy's password values with
                            // the ones from the detail view's current system, or with empty
                            // strings when the detail view showed a different system or none.
                            SetAccessControlPasswordFieldsWithCurrentLocalPasswords(accessControlSystemManagerFromServer);
                            _detailUserControlManager.Init(accessControlSystemManagerFromServer);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when there is no detail view; otherwise the detail manager's save result
        /// decides.
        /// </summary>
        public override bool ValidateAndSaveUserControl()
        {
            if (_detailUserControlManager != null)
            {
                using (new WaitCursor())
                {
                    return _detailUserControlManager.SaveConfiguration();
                }
            }
            return true;
        }

        /// <summary>
        /// The header order fixes the value indices used in GetItemSummary and
        /// ValidateAndSaveItemSummary: 0 enabled, 1 name, 2 connection status, 3 connection
        /// information. Only the first two are editable.
        /// </summary>
        public override List<ItemSummaryHeader> GetItemSummaryHeaders()
        {
            return new List<ItemSummaryHeader>()
            {
                new ItemSummaryHeader() { Name = StringResources.ItemSummaryHeader_Enabled, Type = typeof(bool) },
                new ItemSummaryHeader() { Name = StringResources.ItemSummaryHeader_Name, Type = typeof(string) },
                new ItemSummaryHeader() { Name = StringResources.ItemSummaryHeader_ConnectionStatus, Type = typeof(string), ReadOnly = true },
                new ItemSummaryHeader() { Name = StringResources.ItemSummaryHeader_ConnectionInformation, Type = typeof(string), ReadOnly = true },
            };
        }

        /// <summary>
        /// Returns the four values for the matching system in header order, or an empty list when
        /// the item is null or no system has its id.
        /// </summary>
        public override List<object> GetItemSummary(Item item)
        {
            List<object> summary = new List<object>();

            if (item != null)
            {
                foreach (AccessControlSystemManager accessControlSystemManager in AccessControlSystemConfigurationManager.Instance.AccessControlSystems)
                {
                    if (accessControlSystemManager.Id == item.FQID.ObjectId)
                    {
                        // When no state is available for the system's server element, both status
                        // and information stay empty strings.
                        AccessControlState state = AccessControlSystemConfigurationManager.Instance.GetState(accessControlSystemManager.GetAccessControlServerElement());

                        summary.Add(accessControlSystemManager.Enabled);
                        summary.Add(accessControlSystemManager.Name);

                        string connectionStatus = string.Empty;
                        string connectionInformation = string.Empty;

                        if (state != null)
                        {
                            List<Category> stateCategories = CategoryHandler.ResolveStateCategories(state, accessControlSystemManager);
                            // The connection message is read from the state's properties; a
                            // missing key gives an empty string.
                            connectionInformation = GetPropertyValue(state.Properties, ACBuiltInStateProperties.ServerStatusConnectionMessage, string.Empty);

                            // Not-connected is tested first, so it wins if both categories are
                            // present; with neither category the status stays empty.
                            if (stateCategories.Contains(CategoryHandler.CategoryStateTypeServerStatusConnectionNotConnected))
                                connectionStatus = StringResources.ItemSummary_NotConnected;
                            else if (stateCategories.Contains(CategoryHandler.CategoryStateTypeServerStatusConnectionConnected))
                                connectionStatus = StringResources.ItemSummary_Connected;
                        }

                        summary.Add(connectionStatus);
                        summary.Add(connectionInformation);
                        break;
                    }
                }
            }

            return summary;
        }

        /// <summary>
        /// allValues follows the header order: [0] is the enabled flag and [1] the name. A name
        /// equal, case-sensitively, to another system's name throws with errIndex 1. Otherwise a
        /// copy with the new values is saved first, and the cached system is updated and the tree
        /// refreshed only after that save succeeds. When the save fails the method still returns
        /// true with errIndex -1, the error dialog having been shown by the save.
        /// </summary>
        public override bool ValidateAndSaveItemSummary(Item item, List<object> allValues, List<int> changedIndices, out int errIndex)
        {
            if (item != null)
            {
                foreach (AccessControlSystemManager accessControlSystemManager in AccessControlSystemConfigurationManager.Instance.AccessControlSystems)
                {
                    if (accessControlSystemManager.Id == item.FQID.ObjectId)
                    {
                        foreach (AccessControlSystemManager otherAccessControlSystemManager in AccessControlSystemConfigurationManager.Instance.AccessControlSystems)
                        {
                            // Only other systems are compared, so saving a system under its own
                            // unchanged name passes this check.
                            if (otherAccessControlSystemManager.Id != accessControlSystemManager.Id && (string)allValues[1] == otherAccessControlSystemManager.Name)
                            {
                                errIndex = 1;
                                // errIndex points at the name column; the message names the system
                                // that already uses it.
                                throw new ValidateAndSaveDRARIVELException(string.Format(System.Globalization.CultureInfo.InvariantCulture, StringResources.Message_NameAlreadyUsed, otherAccessControlSystemManager.Name));
                            }
                        }

                        // Saving a rebuilt copy leaves the cached system unchanged when the server
                        // rejects the update.
                        AccessControlSystemManager updatedAccessControlSystemManager = new AccessControlSystemManager(accessControlSystemManager.Id, accessControlSystemManager.SerializeAccessControlSystem());
                        updatedAccessControlSystemManager.Enabled = (bool)allValues[0];
                        updatedAccessControlSystemManager.Name = (string)allValues[1];

                        if (!SaveAccessControlConfiguration(_accessControlClientExtendedTimeout, updatedAccessControlSystemManager, true))
                            break;

                        // Mirrors the saved values into the cached instance so GetItems and
                        // GetItemSummary show them without reloading.
                        accessControlSystemManager.Enabled = (bool)allValues[0];
                        accessControlSystemManager.Name = (string)allValues[1];
                        // Refreshes the access control systems node of the tree so the new name
                        // and enabled state appear.
                        EnvironmentManager.Instance.SendMessage(new Message(MessageId.System.ApplicationRefreshTreeViewCommand, Constants.AccessControlSystemsKind));
                        break;
                    }
                }
            }

            errIndex = -1;
            return true;
        }

        private void AccessControlSystemConfigurationManager_AvailableAccessControlSystemsChanged(object sender, EventArgs e)
        {
            // AVAILABLE_ACS list has just been updated. 
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.System.ApplicationRefreshTreeViewCommand, Constants.AccessControlSystemsKind));
        }

        /// <summary>
        /// Relays the detail view's change notification through the base class handler, with this
        /// manager as the sender.
        /// </summary>
        private void _detailUserControlManager_ConfigurationChangedByUser(object sender, EventArgs e)
        {
            ConfigurationChangedByUserHandler(this, new EventArgs());
        }

        private Item CreateItem(AccessControlSystemManager accessControlSystemManager)
        {
            // Items have no parent, which is why Guid.Empty is passed. The server id comes from
            // the system's DRARIVEL item.
            return new Item(((AccessControlOperationableInstance)accessControlSystemManager.GetAccessControlServerElement()).DrarivelItem.FQID.ServerId,
                            Guid.Empty,
                            accessControlSystemManager.Id,
                            accessControlSystemManager.Name,
                            FolderType.No,
                            Constants.AccessControlSystemsKind)
            {
                Enabled = accessControlSystemManager.Enabled,
            };
        }

        /// <summary>
        /// Returns the value of the first property whose key matches exactly, or defaultValue when
        /// none does, including for an empty array.
        /// </summary>
        private string GetPropertyValue(Property[] properties, string propertyKey, string defaultValue)
        {
            foreach (Property property in properties)
            {
                if (property.Key == propertyKey)
                    return property.Value;
            }
            return defaultValue;
        }

        #region Save configuration

        /// <summary>
        /// Flow: update the license for this system, require every password field to be non-empty
        /// (prompting if needed), send the placeholder-marked serialization, and save the license
        /// only when the server returns a non-null result. A null result or a handled exception
        /// shows the error dialog when showErrorDialog is true. The placeholder step works on a
        /// serialized copy, so the passed manager keeps its plain password values.
        /// </summary>
        public static bool SaveAccessControlConfiguration(AccessControlClient accessControlClient, AccessControlSystemManager accessControlSystemManager, bool showErrorDialog)
        {
            // The license update runs before any prompt or network call; SaveLicense below is
            // reached only when the server accepted the configuration.
            AccessControlSystemConfigurationManager.Instance.AccessControlLicenseManager.UpdateLicense(accessControlSystemManager);
            
            try
            {
                // Returns false before anything is sent when the password popup does not report
                // updated passwords; this return skips the error dialog.
                if (!ValidateEmptyPasswordsAndPromptPasswords(accessControlSystemManager))
                    return false;

                // When setting the configuration, modify all password properties and set the empty ones with placeholder:
                // ##AC_CREDENTIAL##
                SetAccessControlSystemConfigurationParams setAccessControlSystemConfigurationParams = new SetAccessControlSystemConfigurationParams()
                {
                    AccessControlSystemId = accessControlSystemManager.Id,
                    SerializedConfiguration = GetSerializedAccessControlSystemManagerWithAcCredentialPlaceHolder(accessControlSystemManager)
                };
                // Result blocks the calling thread until the task completes; a faulted task
                // surfaces here as an AggregateException, which is what the handler below
                // receives.
                if (accessControlClient.SetAccessControlSystemConfigurationAsync(setAccessControlSystemConfigurationParams).Result != null)
                {
                    AccessControlSystemConfigurationManager.Instance.AccessControlLicenseManager.SaveLicense();
                    return true;
                }
            }
            catch (Exception e)
            {
                // Exceptions the handler reports as handled fall through to the error dialog and
                // false; any other is rethrown.
                if (!AccessControlClientExceptionHandler.HandleException(e, nameof(AccessControlPluginItemManager),
                        "AccessControlClient.SetAccessControlSystemConfiguration() exception. System id: " + accessControlSystemManager.Id))
                    throw;
            }

            if (showErrorDialog)
                Utils.ShowMessageAsError(StringResources.Message_FailedToApplyConfiguration_Header, StringResources.EventServerCommunicationError);
            
            return false;
        }

        /// <summary>
        /// Serializes a fresh copy of the system, marks its password values on that copy, and
        /// returns the copy's serialization, so the caller's instance is not changed.
        /// </summary>
        [NotNull]
        private static string GetSerializedAccessControlSystemManagerWithAcCredentialPlaceHolder([NotNull] AccessControlSystemManager accessControlSystemManager)
        {
            accessControlSystemManager.NullCheck();
            var asmCopy = new AccessControlSystemManager(accessControlSystemManager.Id, accessControlSystemManager.SerializeAccessControlSystem());
            AppendPasswordPlaceHolder(asmCopy);
            return asmCopy.SerializeAccessControlSystem();
        }

        [NotNull]
        private static void AppendPasswordPlaceHolder([NotNull] AccessControlSystemManager accessControlSystemManager)
        {
            accessControlSystemManager.NullCheck();
            // The system's plugin supplies the property definitions that tell which keys are
            // passwords; the marking then happens in place on the given instance.
            var acPlugin = AccessControlSystemConfigurationManager.Instance.GetAccessControlPlugin(accessControlSystemManager.PluginId);
            AppendPasswordPlaceHolder(accessControlSystemManager.Properties, acPlugin);
        }

        [NotNull]
        private static void AppendPasswordPlaceHolder([NotNull] IEnumerable<Property> acProperties, AccessControlPlugin acPlugin)
        {
            acProperties.NullCheck();
            // Password keys are the property definitions whose ValueType is "PasswordStringType";
            // the same test is used by every password helper here and by the report.
            var passwordFields = acPlugin?.PropertyDefinitions.Where(propDef => propDef.ValueType == "PasswordStringType").Select(propDef => propDef.Key);
            // Each matching property gets the prefix in place; properties with other keys are left
            // as they are.
            acProperties.Where(x => passwordFields.Contains(x.Key)).ForEach(y => y.Value = $"{AcCredentialPlaceHolderPrefix}{y.Value}");
        }

        /// <summary>
        /// Clears every password field of the system in the detail view and then saves it; because
        /// the fields are now empty, the save opens the password popup, and the result is false
        /// when the popup does not report updated passwords. Needs an initialized instance with an
        /// open detail view holding a system.
        /// </summary>
        public static bool EmptyPasswordsAndPromptUserToIntroduceThem()
        {
            var client = _currentAccessControlPluginItemManager._accessControlClient;
            var acsm = _currentAccessControlPluginItemManager._detailUserControlManager.AccessControlSystemManager;
            EmptyAccessControlPasswordFields(acsm);
            return SaveAccessControlConfiguration(client, acsm, true);
        }

        /// <summary>
        /// Empty means null or "", so a whitespace-only value counts as filled. Returns true when
        /// no password field is empty, otherwise the outcome of the popup.
        /// </summary>
        private static bool ValidateEmptyPasswordsAndPromptPasswords([NotNull] AccessControlSystemManager accessControlSystemManager)
        {
            accessControlSystemManager.NullCheck();

            var acPlugin = AccessControlSystemConfigurationManager.Instance.GetAccessControlPlugin(accessControlSystemManager.PluginId);
            var passwordFields = acPlugin?.PropertyDefinitions.Where(propDef => propDef.ValueType == "PasswordStringType").Select(propDef => propDef.Key);
            // This is a lazy query, so Any and the popup each evaluate it against the property
            // values at that moment.
            var emptyPasswords = accessControlSystemManager.Properties.Where(x => passwordFields.Contains(x.Key) && string.IsNullOrEmpty(x.Value));
            if (emptyPasswords.Any())
                return PromptUserToFillEmptyPasswords(acPlugin?.PropertyDefinitions, emptyPasswords);

            return true;
        }

        /// <summary>
        /// Shows the popup modally over the host with the plugin's definitions and the empty
        /// properties; the return value is the popup's PasswordsUpdated flag once it closes.
        /// </summary>
        private static bool PromptUserToFillEmptyPasswords(AccessControlPropertyDefinition[] propertyDefinitions, IEnumerable<Property> emptyPasswordFields)
        {
            var window = new PasswordsPopupWindow(propertyDefinitions, emptyPasswordFields){WindowStartupLocation = WindowStartupLocation.CenterOwner};
            AddOwnerToModalWindow(window);
            window.ShowDialog();

            return window.PasswordsUpdated;
        }

        /// <summary>
        /// Sets every password property to an empty string. When no plugin is found the
        /// null-conditional comparison is never true, so no property changes.
        /// </summary>
        internal static void EmptyAccessControlPasswordFields([NotNull] AccessControlSystemManager accessControlSystemManager)
        {
            accessControlSystemManager.NullCheck();
            var acPlugin = AccessControlSystemConfigurationManager.Instance.GetAccessControlPlugin(accessControlSystemManager.PluginId);
            var passwordFields = acPlugin?.PropertyDefinitions.Where(propDef => propDef.ValueType == "PasswordStringType").Select(propDef => propDef.Key);
            accessControlSystemManager.Properties.Where(x => passwordFields?.Contains(x.Key) == true).ForEach(x => x.Value = string.Empty);
        }

        /// <summary>
        /// Each password field of the server copy takes the value of the same key in the local
        /// system, or an empty string when there is no local system, no such key, or a null value.
        /// Example: with the detail view showing system A whose password is "p", reloading A sets
        /// the field to "p", while loading system B sets it to "".
        /// </summary>
        internal static void SetAccessControlPasswordFieldsWithCurrentLocalPasswords([NotNull] AccessControlSystemManager accessControlSystemManagerFromServer)
        {
            accessControlSystemManagerFromServer.NullCheck();

            // In order to not overwrite the data with placeholders this method should always be called
            // before the detail manager is initialized, after loading data from the server

            // Get all the password fields from the AC plugin
            var acPlugin = AccessControlSystemConfigurationManager.Instance.GetAccessControlPlugin(accessControlSystemManagerFromServer.PluginId);
            var passwordFields = acPlugin?.PropertyDefinitions.Where(propDef => propDef.ValueType == "PasswordStringType").Select(propDef => propDef.Key);

            // The local copy is the system currently shown in the detail view, if it is the same
            // system. When there is none, every password field becomes an empty string.
            var localAccessControlSystem = _currentAccessControlPluginItemManager._detailUserControlManager.AccessControlSystemManager;
            // A null local system also lands here, since its null id never equals the server
            // copy's id.
            if (localAccessControlSystem?.Id != accessControlSystemManagerFromServer.Id)
                localAccessControlSystem = null;

            // Fill them with the local ones
            foreach (var passwordField in passwordFields)
            {
                // SingleOrDefault throws if the local system holds two properties with the same
                // password key.
                accessControlSystemManagerFromServer.Properties
                    .Where(x => x.Key == passwordField)
                    .ForEach(x =>x.Value = localAccessControlSystem?.Properties.SingleOrDefault(y => y.Key == passwordField)?.Value ?? string.Empty);
            }
        }

        /// <summary>
        /// Makes the first open WinForms form the owner of a WPF window through its window handle,
        /// so a dialog with CenterOwner is placed over the host; with no open forms the window gets
        /// no owner. Must be called before ShowDialog.
        /// </summary>
        public static void AddOwnerToModalWindow(Window window)
        {
#pragma warning disable CA1416 // Validate platform compatibility
            if (System.Windows.Forms.Application.OpenForms != null && System.Windows.Forms.Application.OpenForms.Count > 0)
            {
                WindowInteropHelper wHelper = new WindowInteropHelper(window);
                wHelper.Owner = System.Windows.Forms.Application.OpenForms[0].Handle;
            }
#pragma warning restore CA1416 // Validate platform compatibility
        }

        /// <summary>
        /// WinForms counterpart: assigns the first open form as owner when one exists.
        /// </summary>
        public static void AddOwnerToModalForm(System.Windows.Forms.Form form)
        {
#pragma warning disable CA1416 // Validate platform compatibility
            if (System.Windows.Forms.Application.OpenForms != null && System.Windows.Forms.Application.OpenForms.Count > 0)
                form.Owner = System.Windows.Forms.Application.OpenForms[0];
#pragma warning restore CA1416 // Validate platform compatibility
        }

        #endregion

        #region Report

        /// <summary>
        /// Builds the configuration report for one system as label/value pairs in four sections:
        /// general, camera mapping, event mapping and rules. Section headers are added as keys with
        /// empty values, and every key passes through ReportAddUniqueKeyValue so repeated labels
        /// are kept. Returns null for a null item, a null FQID or an unknown system.
        /// </summary>
        public override Dictionary<string, string> GetConfigurationReportProperties(Item item)
        {
            if (item != null && item.FQID != null)
            {
                foreach (AccessControlSystemManager accessControlSystemManager in AccessControlSystemConfigurationManager.Instance.AccessControlSystems)
                {
                    if (accessControlSystemManager.Id == item.FQID.ObjectId)
                    {
                        Dictionary<string, string> output = new Dictionary<string, string>();

                        // General

                        ReportAddUniqueKeyValue(output, StringResources.GeneralTabUserControl_Header, string.Empty);

                        // Labels come from UI resources; TrimEnd drops trailing colons, so a label
                        // such as "Enable:" is reported as "Enable".
                        string generalEnable = StringResources.GeneralTabUserControl_Enable.TrimEnd(':');
                        ReportAddUniqueKeyValue(output, generalEnable, FormatReportBool(accessControlSystemManager.Enabled));

                        string generalPluginName = StringResources.GeneralTabUserControl_IntegrationPlugin.TrimEnd(':');
                        AccessControlPlugin acPlugin = AccessControlSystemConfigurationManager.Instance.GetAccessControlPlugin(accessControlSystemManager.PluginId);
                        // Plugin name and version, followed by ", " and the version text only when
                        // that text is not blank.
                        string generalPluginDetails = string.Format(System.Globalization.CultureInfo.CurrentUICulture, StringResources.AccessControlPluginVersionString, acPlugin.Name, acPlugin.Version, !string.IsNullOrWhiteSpace(acPlugin.VersionText) ? ", " + acPlugin.VersionText : string.Empty);
                        ReportAddUniqueKeyValue(output, generalPluginName, generalPluginDetails);

                        string generalTime = StringResources.GeneralTabUserControl_LastConfigurationRefresh.TrimEnd(':');
                        // The last configuration timestamp, converted to local time, as short date
                        // and short time joined by a space.
                        ReportAddUniqueKeyValue(output, generalTime, accessControlSystemManager.GetAcConfiguration().Timestamp.ToLocalTime().ToShortDateString() + " " + accessControlSystemManager.GetAcConfiguration().Timestamp.ToLocalTime().ToShortTimeString());

                        // Reports each plugin-defined property the system explicitly sets. A
                        // property absent from the system keeps the default value but is not
                        // reported, and a password property is never reported even when set.
                        foreach (AccessControlPropertyDefinition propertyDefinition in acPlugin.PropertyDefinitions)
                        {
                            bool userSpecifiedSetting = false;
                            string acProperty = propertyDefinition.DefaultValue;
                            foreach (Property property in accessControlSystemManager.Properties)
                            {
                                if (property.Key == propertyDefinition.Key)
                                {
                                    acProperty = property.Value;

                                    if (propertyDefinition.ValueType != "PasswordStringType") // Do not report passwords
                                        userSpecifiedSetting = true;

                                    break;
                                }
                            }

                            if (userSpecifiedSetting) // Do not report default settings
                            {
                                switch (propertyDefinition.ValueType)
                                {
                                    case "BoolType":
                                        // A value that does not parse leaves boolValue false,
                                        // which is reported as the false text.
                                        bool.TryParse(acProperty, out bool boolValue);
                                        ReportAddUniqueKeyValue(output, propertyDefinition.DisplayName, FormatReportBool(boolValue));
                                        break;
                                    case "StringType":
                                    case "IntType":
                                    case "EnumType":
                                    default:
                                        ReportAddUniqueKeyValue(output, propertyDefinition.DisplayName, acProperty);
                                        break;
                                }
                            }
                        }

                        // Camera mapping

                        ReportAddUniqueKeyValue(output, StringResources.CameraMappingTabUserControl_Header, string.Empty);
                        // One row per door: the value lists the cameras linked from any of the
                        // door's access points, skipping non-camera items and ids that no longer
                        // resolve. A camera linked from two access points is listed twice.
                        foreach (AccessControlUnit doorUnit in DoorHelper.GetDoorUnits(accessControlSystemManager))
                        {
                            List<Item> relatedCameras = new List<Item>();
                            foreach (AccessControlUnit doorAccessPointUnit in DoorHelper.GetAllDoorAccessPointUnits(doorUnit))
                            {
                                foreach (var fqid in doorAccessPointUnit.RelatedSurveillanceItems)
                                {
                                    if (fqid.Kind == Kind.Camera)
                                    {
                                        Item camera = Configuration.Instance.GetItem(fqid);
                                        if (camera != null)
                                            relatedCameras.Add(camera);
                                    }
                                }
                            }

                            // Two doors with the same name and enabled state produce the same
                            // label, so the second one gets a numbered key.
                            ReportAddUniqueKeyValue(output, FormatReportDoorName(doorUnit.Enabled, doorUnit.Name), FormatReportItems(relatedCameras));
                        }

                        // Event mapping

                        Dictionary<Guid, List<AccessControlOperationableType>> eventSourceTypes = new Dictionary<Guid, List<AccessControlOperationableType>>();
                        // Reverses the source-type-to-event-type links into a map from event type
                        // id to the source types that can raise it, which FormatReportEvents
                        // reads.
                        foreach (AccessControlOperationableType accessControlSourceType in accessControlSystemManager.GetAccessControlElements(typeof(AccessControlOperationableType)))
                        {
                            foreach (AccessControlEventType accessControlEventType in accessControlSourceType.AccessControlEventTypes)
                            {
                                if (eventSourceTypes.ContainsKey(accessControlEventType.Id))
                                    eventSourceTypes[accessControlEventType.Id].Add(accessControlSourceType);
                                else
                                    eventSourceTypes.Add(accessControlEventType.Id, new List<AccessControlOperationableType>() { accessControlSourceType });
                            }
                        }

                        ReportAddUniqueKeyValue(output, StringResources.EventMappingTabUserControl_Header, string.Empty);

                        foreach (AccessControlEventType accessControlEventType in accessControlSystemManager.GetAccessControlElements(typeof(AccessControlEventType)))
                        {
                            // Event rows are added with the unique-key numbering.
                            ReportAddUniqueKeyValue(output, accessControlEventType.Name, FormatReportEvents(accessControlEventType, eventSourceTypes));
                        }

                        // Rule mapping

                        ReportAddUniqueKeyValue(output, StringResources.ActionsTabUserControl_Header, string.Empty);

                        // The counter fills ReportFormat_Action, so the first rule is labelled
                        // with 1, the second with 2, in the order GetAccessControlRules returns
                        // them.
                        var ruleCounter = 1;
                        foreach (AccessControlRule accessControlRule in accessControlSystemManager.GetAccessControlRules())
                        {
                            ReportAddUniqueKeyValue(output, string.Format(System.Globalization.CultureInfo.CurrentUICulture, StringResources.ReportFormat_Action, ruleCounter), FormatReportAction(accessControlSystemManager, accessControlRule));
                            ruleCounter++;
                        }

                        return output;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a key/value pair to configuration report dictionary. If key already exists it adds count suffix to the key name making it unique. Then it can
        /// add the key/value pair safely.
        /// </summary>
        /// <param name="output">The configuration report dictionary to be manipulated.</param>
        /// <param name="key">Report key. Might be updated if already exists.</param>
        /// <param name="value">Report value. Not changed.</param>
        private void ReportAddUniqueKeyValue(Dictionary<string, string> output, string key, string value)
        {
            // Example: adding "Door" three times gives the keys "Door", "Door_2" and "Door_3". A
            // key of exactly "Name" is never used as it is; the first one becomes "Name_2".
            var keyCounter = 2;
            if (output.ContainsKey(key) || key == "Name")
            {
                var newKey = string.Format(System.Globalization.CultureInfo.CurrentUICulture, "{0}_{1}", key, keyCounter);
                // The loop also steps over numbered forms already taken: if "Door_2" was itself
                // added as a label, the next repeated "Door" goes to "Door_3".
                while (output.ContainsKey(newKey) || newKey == "Name")
                {
                    keyCounter++;
                    newKey = string.Format(System.Globalization.CultureInfo.CurrentUICulture, "{0}_{1}", key, keyCounter);
                }
                output.Add(newKey, value);
            }
            else
                output.Add(key, value);
        }

        private string FormatReportBool(bool enabled)
        {
            if (enabled == false)
                return StringResources.ReportFormat_False;
            return StringResources.ReportFormat_True;
        }

        private string FormatReportDoorName(bool enabled, string doorName)
        {
            if (enabled == false)
                return string.Format(System.Globalization.CultureInfo.CurrentUICulture, StringResources.ReportFormat_DoorNameDisabled, doorName);

            return string.Format(System.Globalization.CultureInfo.CurrentUICulture, StringResources.ReportFormat_DoorNameEnabled, doorName);
        }

        /// <summary>
        /// Joins item names with line breaks between them and none after the last; an empty list
        /// gives an empty string.
        /// </summary>
        private string FormatReportItems(List<Item> items)
        {
            StringBuilder stringBuilder = new StringBuilder();
            bool firstItem = true;
            foreach (Item item in items)
            {
                if (firstItem == true)
                {
                    stringBuilder.Append(item.Name);
                    firstItem = false;
                }
                else
                {
                    stringBuilder.AppendLine();
                    stringBuilder.Append(item.Name);
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Every element but the last is followed by ", " and the last by a line break; for "A",
        /// "B", "C" the result is "A, B, C" plus a newline, and for no elements it is empty. The
        /// sequence is enumerated twice, once to count and once to append.
        /// </summary>
        private string FormatReportMultipleElements(IEnumerable<string> elements)
        {
            StringBuilder stringBuilder = new StringBuilder();
            int count = elements.Count();

            foreach (string element in elements)
            {
                if (count >= 2)
                {
                    stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0}, ", element);
                }
                else
                {
                    stringBuilder.AppendLine(element);
                }
                count--;
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Builds up to two lines: the name-sorted source types after a source-type label, then the
        /// name-sorted categories after a category label, each with the same comma and final
        /// line-break pattern as FormatReportMultipleElements. An event type with neither gives an
        /// empty string.
        /// </summary>
        private string FormatReportEvents(AccessControlEventType accessControlEventType, Dictionary<Guid, List<AccessControlOperationableType>> sourceTypeMapping)
        {
            StringBuilder stringBuilder = new StringBuilder();

            List<AccessControlOperationableType> sourceTypes;
            // An event type missing from the map, or mapped to an empty list, gets no source-type
            // line.
            if (sourceTypeMapping.TryGetValue(accessControlEventType.Id, out sourceTypes) && sourceTypes.Any())
            {
                stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0}: ", StringResources.EventMappingTabUserControl_SourceType);

                var sourceTypesCounter = sourceTypes.Count();
                foreach (AccessControlOperationableType sourceType in sourceTypes.OrderBy(x => x.Name))
                {
                    if (sourceTypesCounter >= 2)
                        stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0}, ", sourceType.Name);
                    else
                        stringBuilder.AppendLine(sourceType.Name);

                    sourceTypesCounter--;
                }
            }

            if (accessControlEventType.Categories.Any())
            {
                stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0}: ", StringResources.EventMappingTabUserControl_EventCategory);

                var categoryCounter = accessControlEventType.Categories.Count();
                foreach (Category category in accessControlEventType.Categories.OrderBy(x => x.Name))
                {
                    if (categoryCounter >= 2)
                        stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0}, ", category.Name);
                    else
                        stringBuilder.AppendLine(category.Name);

                    categoryCounter--;
                }
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Writes five labelled lines for enabled state, trigger, sources, time profiles and
        /// action, each text coming from a converter called with no target type or parameter; a
        /// result that is not a string appears as empty text. Detail lines follow for the first
        /// action only, chosen by its runtime type; other action types and any further actions add
        /// nothing.
        /// </summary>
        private string FormatReportAction(AccessControlSystemManager accessControlSystemManager, AccessControlRule accessControlRule)
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0}: {1}", StringResources.ActionsTabUserControl_Enable, FormatReportBool(accessControlRule.Enabled));
            stringBuilder.AppendLine();

            RuleEventsToTextConverter ruleEventsToTextConverter = new RuleEventsToTextConverter();
            stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0}: {1}", StringResources.ActionsTabUserControl_Trigger, ruleEventsToTextConverter.Convert(accessControlRule.RuleEvents, null, null, System.Globalization.CultureInfo.CurrentUICulture) as string);
            stringBuilder.AppendLine();

            RuleSourcesToTextConverter ruleSourcesToTextConverter = new RuleSourcesToTextConverter();
            stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0}: {1}", StringResources.ActionsTabUserControl_Source, ruleSourcesToTextConverter.Convert(accessControlRule.RuleSources, null, null, System.Globalization.CultureInfo.CurrentUICulture) as string);
            stringBuilder.AppendLine();

            RuleTimeProfilesToTextConverter ruleTimeProfilesToTextConverter = new RuleTimeProfilesToTextConverter();
            stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0}: {1}", StringResources.ActionsTabUserControl_TimeProfile, ruleTimeProfilesToTextConverter.Convert(accessControlRule.RuleTimeProfiles, null, null, System.Globalization.CultureInfo.CurrentUICulture) as string);
            stringBuilder.AppendLine();

            RuleActionsToTextConverter ruleActionsToTextConverter = new RuleActionsToTextConverter();
            stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0}: {1}", StringResources.ActionsTabUserControl_Action, ruleActionsToTextConverter.Convert(accessControlRule.RuleActions, null, null, System.Globalization.CultureInfo.CurrentUICulture) as string);
            stringBuilder.AppendLine();

            if (accessControlRule.RuleActions != null && accessControlRule.RuleActions.Any())
            {
                if (accessControlRule.RuleActions != null && accessControlRule.RuleActions.Any())
                {
                    // The first non-null cast, in the order tested below, picks the formatter for
                    // the detail lines.
                    AccessRequestRuleAction accessRequestRuleAction = accessControlRule.RuleActions.First() as AccessRequestRuleAction;
                    PtzRuleAction ptzRuleAction = accessControlRule.RuleActions.First() as PtzRuleAction;
                    StartRecordingRuleAction startRecordingRuleAction = accessControlRule.RuleActions.First() as StartRecordingRuleAction;
                    SystemActionRuleAction systemActionRuleAction = accessControlRule.RuleActions.First() as SystemActionRuleAction;

                    if (accessRequestRuleAction != null)
                        stringBuilder.Append(FormatReportAccessRequestRuleAction(accessControlSystemManager, accessRequestRuleAction));
                    else if (ptzRuleAction != null)
                        stringBuilder.Append(FormatReportPtzRuleAction(ptzRuleAction));
                    else if (startRecordingRuleAction != null)
                        stringBuilder.Append(FormatReportStartRecordingRuleAction(startRecordingRuleAction));
                    else if (systemActionRuleAction != null)
                        stringBuilder.Append(FormatResportSystemActionRuleAction(systemActionRuleAction));
                }
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Camera, speaker and microphone lines are always written, with their default texts when
        /// disabled or without ids; the sound alert and commands lines appear only when enabled and
        /// non-empty.
        /// </summary>
        private string FormatReportAccessRequestRuleAction(AccessControlSystemManager accessControlSystemManager, AccessRequestRuleAction accessRequestRuleAction)
        {
            StringBuilder stringBuilder = new StringBuilder();

            var camera = StringResources.AccessRequest_RelatedCamera;
            // The default text stays when the feature is disabled or has no ids. Only the first id
            // is named; an id with no matching item is reported as an empty name.
            if (accessRequestRuleAction.CamerasEnabled && accessRequestRuleAction.CameraIds != null && accessRequestRuleAction.CameraIds.Any())
                camera = Configuration.Instance.GetItem(accessRequestRuleAction.CameraIds.First())?.Name ?? string.Empty;
            stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0} {1}", StringResources.AccessRequestActionUserControl_Camera,camera);
            stringBuilder.AppendLine();

            var speaker = StringResources.AccessRequest_CameraSpeaker;
            if (accessRequestRuleAction.SpeakersEnabled && accessRequestRuleAction.SpeakerIds != null && accessRequestRuleAction.SpeakerIds.Any())
                speaker = Configuration.Instance.GetItem(accessRequestRuleAction.SpeakerIds.First())?.Name ?? string.Empty;
            stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0} {1}", StringResources.AccessRequestActionUserControl_Speaker, speaker);
            stringBuilder.AppendLine();

            var microphone = StringResources.AccessRequest_CameraMicrophone;
            if (accessRequestRuleAction.MicrophonesEnabled && accessRequestRuleAction.MicrophoneIds != null && accessRequestRuleAction.MicrophoneIds.Any())
                microphone = Configuration.Instance.GetItem(accessRequestRuleAction.MicrophoneIds.First())?.Name ?? string.Empty;
            stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0} {1}", StringResources.AccessRequestActionUserControl_Microphone, microphone);
            stringBuilder.AppendLine();

            if (accessRequestRuleAction.SoundAlertsEnabled && accessRequestRuleAction.SoundAlertIds != null && accessRequestRuleAction.SoundAlertIds.Any())
            {
                var soundAlert = string.Empty;
                // The first sound id is matched against the configured sound items; an id with no
                // match leaves the reported name empty.
                foreach (SoundConfigurationItem sound in AccessRequestActionUserControl.GetSoundConfigurationItems())
                {
                    if (sound.Id == accessRequestRuleAction.SoundAlertIds.First())
                    {
                        soundAlert = sound.Name;
                        break;
                    }
                }
                stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0} {1}", StringResources.AccessRequestActionUserControl_SoundAlert, soundAlert);
                stringBuilder.AppendLine();
            }

            if (accessRequestRuleAction.CommandsEnabled && accessRequestRuleAction.Commands != null && accessRequestRuleAction.Commands.Any())
            {
                List<string> commands = new List<string>();
                foreach (AccessRequestRuleAction.CommandBase command in accessRequestRuleAction.Commands)
                {
                    // Each command is rendered through the command model, which is given the
                    // system to build its text, and the texts are joined with commas.
                    AccessRequestActionCommandsUserControl.CommandModel model = new AccessRequestActionCommandsUserControl.CommandModel(accessControlSystemManager) {Command = command};
                    commands.Add(model.Text);
                }
                stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0} {1}", StringResources.AccessRequestActionUserControl_Commands, FormatReportMultipleElements(commands));
                stringBuilder.AppendLine();
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// The first entry is the preset to move to, and its parent item is reported as the camera;
        /// if either cannot be resolved the whole text is empty. A second entry, when present and
        /// resolvable, is reported as the return preset with its delay; entries after the second
        /// are not reported.
        /// </summary>
        private string FormatReportPtzRuleAction(PtzRuleAction ptzRuleAction)
        {
            StringBuilder stringBuilder = new StringBuilder();

            if (ptzRuleAction.PtzEntries != null && ptzRuleAction.PtzEntries.Any())
            {
                List<PtzRuleAction.PtzEntry> ptzEntries = ptzRuleAction.PtzEntries.ToList();

                Item ptzItem = Configuration.Instance.GetItem(ptzEntries[0].PtzId);
                if (ptzItem == null)
                    return String.Empty;

                Item ptzCamera = ptzItem.GetParent();
                if (ptzCamera == null)
                    return String.Empty;

                stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0} {1}", StringResources.PtzActionUserControl_Camera, ptzCamera.Name);
                stringBuilder.AppendLine();
                stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0} {1}", StringResources.PtzActionUserControl_Preset, ptzItem.Name);
                stringBuilder.AppendLine();

                if (ptzEntries.Count >= 2)
                {
                    Item ptzReturnItem = Configuration.Instance.GetItem(ptzEntries[1].PtzId);
                    TimeSpan ptzReturnTimeSpan = ptzEntries[1].Delay;

                    if (ptzReturnItem != null)
                    {
                        // The delay is rounded to whole seconds with Math.Round's default
                        // round-half-to-even: 44.6 s gives 45, 2.5 s gives 2.
                        stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0} {1} {2} {3} {4}",
                            StringResources.PtzActionUserControl_ReturnToPreset,
                            ptzReturnItem.Name,
                            StringResources.PtzActionUserControl_After,
                            Math.Round(ptzReturnTimeSpan.TotalSeconds),
                            StringResources.PtzActionUserControl_Seconds);
                        stringBuilder.AppendLine();
                    }
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// No camera ids, or a first id that does not resolve, keeps the all-related-cameras text.
        /// </summary>
        private string FormatReportStartRecordingRuleAction(StartRecordingRuleAction startRecordingRuleAction)
        {
            StringBuilder stringBuilder = new StringBuilder();

            var camera = StringResources.AllRelatedCameras;
            if (startRecordingRuleAction.CameraIds != null && startRecordingRuleAction.CameraIds.Any())
            {
                var cameraItem = Configuration.Instance.GetItem(startRecordingRuleAction.CameraIds.First());
                if (cameraItem != null)
                    camera = cameraItem.Name;
            }
            stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0} {1}", StringResources.StartRecordingActionUserControl_Camera, camera);
            stringBuilder.AppendLine();

            var duration = startRecordingRuleAction.Duration;
            // Only six exact durations get a line: 30 seconds and 1, 2, 3, 5 or 10 minutes. Any
            // other value, such as 45 seconds, writes no duration line, and unlike the camera line
            // no line break follows it.
            if (duration == TimeSpan.FromSeconds(30))
                stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0} {1}", StringResources.StartRecordingActionUserControl_Duration, StringResources.StartRecordingActionUserControl_30Seconds);
            else if (duration == TimeSpan.FromMinutes(1))
                stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0} {1}", StringResources.StartRecordingActionUserControl_Duration, StringResources.StartRecordingActionUserControl_1Minute);
            else if (duration == TimeSpan.FromMinutes(2))
                stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0} {1}", StringResources.StartRecordingActionUserControl_Duration, StringResources.StartRecordingActionUserControl_2Minutes);
            else if (duration == TimeSpan.FromMinutes(3))
                stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0} {1}", StringResources.StartRecordingActionUserControl_Duration, StringResources.StartRecordingActionUserControl_3Minutes);
            else if (duration == TimeSpan.FromMinutes(5))
                stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0} {1}", StringResources.StartRecordingActionUserControl_Duration, StringResources.StartRecordingActionUserControl_5Minutes);
            else if (duration == TimeSpan.FromMinutes(10))
                stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0} {1}", StringResources.StartRecordingActionUserControl_Duration, StringResources.StartRecordingActionUserControl_10Minutes);

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Resolves the system action ids, drops those without an item and lists the names; since
        /// the lazy query is counted before it is listed, each id is resolved twice. If none
        /// resolve, the label is followed by an empty list.
        /// </summary>
        private string FormatResportSystemActionRuleAction(SystemActionRuleAction systemActionRuleAction)
        {
            StringBuilder stringBuilder = new StringBuilder();

            if (systemActionRuleAction.SystemActionIds != null && systemActionRuleAction.SystemActionIds.Any())
            {
                var systemActions = systemActionRuleAction.SystemActionIds.Select(systemActionId =>
                {
                    return Configuration.Instance.GetItem(systemActionId);
                }).Where(item => item != null).Select((item) =>
                {
                    return item.Name;
                });

                stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentUICulture, "{0} {1}", StringResources.ReportFormat_SystemAction, FormatReportMultipleElements(systemActions));
                stringBuilder.AppendLine();
            }
            return stringBuilder.ToString();
        }

        #endregion
    }
}
