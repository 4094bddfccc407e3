using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin.PlateList;
using VideoOS.LPR.Plugin.PlateLists;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using PlateListAddUserControl = VideoOS.LPR.Plugin.Admin.MatchLists.PlateListAddUserControl;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.LPR.Plugin.Admin
{
    /// <summary>
    /// The ItemManager used by the PRIBEZO to manage any number of license plate lists in the LPR system.
    /// </summary>
    public class PlateListItemManager : ItemManager, IDisposable
    {
        #region Private fields
        private PlateListUserControl _userControl;                                                                                                  // UserControl for displaying detailed configuration settings per LicensePlateList
        private Guid _kind;                                                                                                                         // Unique identifier for this plugin
        private Guid _lprListEventGroupId = new Guid("1D3E945C-ECF3-49EB-85B2-3F79B8A14927");                                                       // Unique identifier for the event group this plugin manages
        private ILicensePlateLists _listManager;                                                                                                    // A representation of the LPR server to communicate with (might be the actual LPR server itself)
        private ConnectionManager _serverConnectionManager;                                                                                         // Used to detect the configuration is no longer valid (server restarting)
        private Dictionary<Guid, LicensePlateListConfigItem> _lists;                                                                                // List of LicensePlateListConfigItem
        private object _listLock = new object();                                                                                                    // A syncronization lock for controlling access to the _lists variable
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor - create an instance of a LicensePlateListsItemManager
        /// </summary>
        /// <param name="kind">the unique identifier of the LicensePlateList ItemManager</param>
        /// <param name="serverConnectionManager">Connection manager for track LPR service state</param>
        /// <param name="licensePlateLists">A license plate lists manager object used to access the actual LicensePlateList service</param>
        public PlateListItemManager(Guid kind, ConnectionManager serverConnectionManager, ILicensePlateLists licensePlateLists)
        {
            _serverConnectionManager = serverConnectionManager;
            _listManager = licensePlateLists;
            _kind = kind;
        }
        #endregion

        #region ItemManager overrides - SDK

        /// <summary>
        /// Called by the PRIBEZO after this ItemManager has been created but before it is used.  This is where we enable our
        /// connection state handler to clear the local cache when the server configuration changes
        /// </summary>
        public override void Init()
        {
            // This subscription is undone in Close. Otherwise the connection manager would keep
            // this instance alive and keep calling its handler.
            _serverConnectionManager.ConnectionChangedEvent += ConnectionStateChangedHandler;
        }

        /// <summary>
        /// Called by the PRIBEZO when the plugin is being shut down.  Clean up listeners and memory we won't use anymore
        /// </summary>
        public override void Close()
        {
            base.Close();
            // Setting the cache to null means a later access reloads the lists from the server
            // instead of reusing old data.
            ClearItemCache();
            _serverConnectionManager.ConnectionChangedEvent -= ConnectionStateChangedHandler;
        }

        /// <summary>
        /// Quick getter to for all the license plate lists from the internal cache of license plate list items
        /// </summary>
        private Dictionary<Guid, LicensePlateListConfigItem> LicensePlateLists
        {
            get
            {
                // In the Service environment the cache is bypassed and the lists are reloaded from
                // the server on every access; elsewhere the first access loads them and later
                // accesses reuse the result until ClearItemCache sets it back to null.
                if (_lists == null || EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Service)
                {
                    lock (_listLock)
                    {
                        // Checked again under the lock so that two threads which both saw a null
                        // cache do not each load the lists from the server.
                        if (_lists == null || EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Service)
                        {
                            _lists = LoadLicensePlateLists();
                        }
                    }
                }
                // LoadLicensePlateLists returns null when the server gives no lists, so callers
                // get an empty dictionary instead of null and the next access tries to load again.
                return _lists ?? new Dictionary<Guid, LicensePlateListConfigItem>();
            }
        }

        /// <summary>
        /// Called by the PRIBEZO to create the UserControl that should be used to show detailed configuration options where only
        /// a single license plate list is being configured at a time.  Specific for a LicensePlateList but not relevant to multiple
        /// LicensePlateLists.
        /// </summary>
        /// <returns>UserControl to display in Configuration Client</returns>
        public override UserControl GenerateDetailUserControl()
        {
            // The as cast yields null when the list manager is some other ILicensePlateLists
            // implementation, and the user control then receives null.
            _userControl = new PlateListUserControl(_listManager as LicensePlateListManager);
            _userControl.ConfigurationChangedByUser += ConfigurationChangedByUserHandler;
            return _userControl;
        }

        /// <summary>
        /// Called by the PRIBEZO to inform us the Configuration Client is shutting down so it's safe to release user controls,
        /// clean up netowr connections, threads, memory etc. related to them in the user control.
        /// </summary>
        public override void ReleaseUserControl()
        {
            if (_userControl != null)
            {
                // The handler is detached before disposing so the disposed control keeps no
                // reference back to this manager.
                _userControl.ConfigurationChangedByUser -= ConfigurationChangedByUserHandler;
                _userControl.Dispose();
                _userControl = null;
            }
        }

        /// <summary>
        /// Called by the PRIBEZO to remove any settings from the specified user control.  Useful when a user deletes an item and
        /// we need to empty out the user control and its connections etc to that item.
        /// </summary>
        public override void ClearUserControl()
        {
            // CurrentItem is cleared first, so later renames and context-menu checks no longer
            // apply to the removed item.
            CurrentItem = null;
            if (_userControl != null)
            {
                _userControl.ClearContent();
            }
        }

        /// <summary>
        /// Repopulate the ItemManager's user control with configuration details of the item selected in the Configuration Client.
        /// </summary>
        /// <param name="item">The LicensePlateListConfigItem the user would like to see details for</param>
        public override void FillUserControl(Item item)
        {
            // CurrentItem is set before the control is filled, because SetItemName,
            // ValidateAndSaveUserControl and IsContextMenuValid all act on it.
            CurrentItem = item;
            if (_userControl != null)
            {
                _userControl.FillContent(item);
            }
        }

        /// <summary>
        /// Called by the PRIBEZO to generate a user control for adding a new LicensePlateList to the overall LPR Plugin.  On a Windows
        /// Forms based Configuration Client this is shown to the user when they select the Add LicensePlateList option in the manu.
        ///
        /// The user control generated provides a default name which is passed in as suggestedFQID or a unique name that doesn't
        /// already exist on the server.
        /// </summary>
        /// <param name="parentItem">
        /// The item configured to delegate the management of the item to this ItemManager.  For example, a camera in the LPR plugin.
        /// In this plugin we ignore this value as all LicensePlateList items are managed by the LPR plugin directly
        /// </param>
        /// <param name="suggestedFQID">
        /// The fully qualified identified of the item being created if known.  For example, if the user clicks on an empty space
        /// in the LPR plugin then this FQID contains the ID of the parent LPR plugin.  In the case of a LicensePlateList individual FQIDs
        /// are not used, but have been to create a default Name which is meaningful to the person using the system.
        /// </param>
        /// <returns>A user control that prompts the user to enter information about the new LicensePlateList being created.</returns>
        public override UserControl GenerateAddUserControl(Item parentItem, FQID suggestedFQID)
        {
            string defaultName = GetUniqueItemName(Strings.LicensePlateListDefaultName, Strings.LicensePlateListDefaultNameNum, LicensePlateLists.Values);
            return new PlateListAddUserControl(defaultName);
        }

        /// <summary>
        /// Prevent a user from adding a new LicensePlateList, via the user control shown by GenerateAddUserControl
        /// if there are ant issues with the proposed name they supplied to the new LicensePlateList.
        ///
        /// For example a non-unique name would not be allowed.
        /// </summary>
        /// <param name="addUserControl">UserControl generated by GenerateAddUserControl</param>
        /// <returns>True if configuration settings are valid otherwise false if the proposal is deemed unacceptable.</returns>
        public override bool ValidateAddUserControl(UserControl addUserControl)
        {
            // The name is trimmed before the check, so "List" and " List " count as the same name.
            if (!IsUniqueName((addUserControl as PlateListAddUserControl).ItemName.Trim()))
            {
                throw new ValidateAndSaveDRARIVELException(Strings.LicensePlateListsNotUniqueName);
            }
            return true;
        }

        /// <summary>
        /// Get the user supplied display name for the LicensePlateList in the active user control so it can be updated in the item tree.
        /// </summary>
        /// <returns>Item name to be shown on the item tree</returns>
        public override string GetItemName()
        {
            if (_userControl != null)
            {
                return _userControl.DisplayName;
            }
            // With no detail control, an empty name is returned.
            return "";
        }

        /// <summary>
        /// Allow local changes that have been deemed to be valid to be saved to the user control before
        /// being persisted to the server and reloaded for further changes etc.  We prevent properties
        /// attached to items that refuse to accept renaming
        /// </summary>
        /// <param name="name">Name to use when displaying the item in the tree structure</param>
        public override void SetItemName(string name)
        {
            // The unregistered-plates list keeps its fixed name, and any rename sent for it is
            // ignored here.
            if (_userControl != null && CurrentItem != null && CurrentItem.FQID.ObjectId != Constants.UnregisteredPlateId)
            {
                _userControl.DisplayName = name;
            }
        }

        /// <summary>
        /// Save the user control to the server if it has been deemed valid by the caller.
        /// </summary>
        /// <returns>True if the user control data was saved to the server otherwise false</returns>
        /// <exception cref="ValidateAndSaveDRARIVELException">Raised if we detect the user control has non-unique name</exception>
        /// <remarks>
        /// While our UI prevents 100% of changes sent to a user control, sometimes connection issues can
        /// cause saving to fail.
        /// </remarks>
        public override bool ValidateAndSaveUserControl()
        {
            if (CurrentItem != null && _userControl != null)
            {
                // The uniqueness check runs only when the trimmed name differs from the current
                // name, so saving an item under its own name is not rejected as a duplicate of
                // itself.
                if (_userControl.DisplayName.Trim() != CurrentItem.Name && !IsUniqueName(_userControl.DisplayName.Trim()))
                {
                    throw new ValidateAndSaveDRARIVELException(Strings.LicensePlateListsNotUniqueName);
                }
                _userControl.UpdateItem(CurrentItem);
            }
            return true;
        }

        /// <summary>
        /// Create a new LicensePlateList item given the parentItem and suggested identifier and the user settings
        /// in the addUserControl object.
        /// </summary>
        /// <param name="parentItem">The LPR plugin object that will manage this newly created item</param>
        /// <param name="suggestedFQID">The unique identifier for the new LicensePlateList if known</param>
        /// <param name="addUserControl">
        /// The user control used to prompt the user for information needed to construct the new LicensePlateList
        /// </param>
        /// <returns>An item representing the LicensePlateList after it has been created</returns>
        public override Item CreateItem(Item parentItem, FQID suggestedFQID, UserControl addUserControl)
        {
            PlateListAddUserControl addControl = addUserControl as PlateListAddUserControl;
            if (addControl != null)
            {
                // The SDK's suggested id is used when it gives one, so the tree item and the
                // server list share the same ObjectId. Otherwise a new Guid is made.
                Guid id = suggestedFQID != null ? suggestedFQID.ObjectId : Guid.NewGuid();
                CurrentItem = new LicensePlateListConfigItem(id, addControl.ItemName, new LicensePlatePropertyDefinition[0], new FQID[0]);
                // A false return from the server means no item is cached and null is returned to
                // the SDK.
                if (CurrentItem != null && _listManager.AddLicensePlateList(CurrentItem.FQID.ObjectId, CurrentItem.Name))
                {
                    if (_userControl != null)
                    {
                        _userControl.FillContent(CurrentItem);
                    }
                    lock (_listLock)
                    {
                        // The new list goes into the cache only after the server has accepted it.
                        // This line reads the _lists field directly, not the loading property, so
                        // the cache has to be loaded already.
                        _lists.Add(CurrentItem.FQID.ObjectId, CurrentItem as LicensePlateListConfigItem);
                    }
                    return CurrentItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Delete the specified item from the server's list of available items.
        /// </summary>
        /// <param name="item">The item to delete from the list of server configured items</param>
        public override void DeleteItem(Item item)
        {
            if (item != null && item.FQID.ObjectId != Constants.UnregisteredPlateId && _listManager.DeleteLicensePlateList(item.FQID.ObjectId))
            {
                lock (_listLock)
                {
                    // The entry leaves the cache only when the server reports that the delete
                    // succeeded. The unregistered-plates list is never sent to the server for
                    // deletion.
                    _lists.Remove(item.FQID.ObjectId);
                }
            }
        }

        /// <summary>
        /// Given a command check to see if the current item should be able to perform that command or not.  This can be used
        /// in a multi-select situation to say allow an operation on one item type but not on another when multiple are selected
        /// and the user tries to use a right-click operation.
        ///
        /// We use this to prevent deletion and renaming of the unregistered plate id item that can't be saved.
        /// </summary>
        /// <param name="command">The command to run such as Rename, Delete etc.</param>
        /// <returns></returns>
        public override bool IsContextMenuValid(string command)
        {
            if (CurrentItem != null && CurrentItem.FQID.ObjectId == Constants.UnregisteredPlateId)
            {
                // Only these two commands are blocked for the unregistered-plates list; every
                // other command, and every command on other lists, is allowed.
                if (command == "DELETE" || command == "RENAME")
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Get all the LicensePlateLists currently configured in the LPR plugin
        /// </summary>
        /// <returns>
        /// List of items.  This is used mostly to get a count in the title bar but also to perform operations across
        /// multiple items.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<Item> GetItems()
        {
            // A new list is returned, so the caller can change it without touching the cache.
            return new List<Item>(LicensePlateLists.Values);
        }

        /// <summary>
        /// We don't need to enumerate the child items of this server since it doesn't have any
        /// </summary>
        /// <param name="parentItem">N/A</param>
        /// <returns>Empty list</returns>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<Item> GetItems(Item parentItem)
        {
            return new List<Item>();
        }

        /// <summary>
        /// Given a FQID find the license plate list item it is referring to.  The SDK will sometimes use this to
        /// quickly find the real item for a given fully qualified identifer item without enumerating through
        /// the tree structure first
        /// </summary>
        /// <param name="fqid">The fully qualified identifier of the LicensePlateList item we seek</param>
        /// <returns>The configuration item representing the item on the LPR server with the given FQID</returns>
        public override Item GetItem(FQID fqid)
        {
            LicensePlateListConfigItem item;
            if (fqid != null && fqid.Kind == _kind)
            {
                lock (_listLock)
                {
                    // LicensePlateLists can itself take the same lock while loading; that is
                    // allowed because C# locks are re-entrant on the same thread.
                    LicensePlateLists.TryGetValue(fqid.ObjectId, out item);
                }
                return item;
            }
            return null;
        }

        /// <summary>
        /// Get the configuration settings to be resported for the specified item
        /// </summary>
        /// <param name="item">The LicensePlateListConfigItem object we should enumerate additional propertes from</param>
        /// <returns>A list of properties to be reported for this item in the configuration client Management Report</returns>
        public override Dictionary<string, string> GetConfigurationReportProperties(Item item)
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            LicensePlateListConfigItem licIcenseConfigItem = item as LicensePlateListConfigItem;
            if (licIcenseConfigItem != null)
            {
                List<string> triggerEvents = new List<string>();
                if (licIcenseConfigItem.TriggerEventIds != null)
                {
                    foreach (FQID fqid in licIcenseConfigItem.TriggerEventIds)
                    {
                        Item eventItem = VideoOS.Platform.Configuration.Instance.GetItem(fqid);
                        // An event id that the configuration no longer resolves is still counted
                        // and shown with a placeholder name, so it is not silently dropped.
                        triggerEvents.Add(eventItem != null ? eventItem.Name : Strings.ItemSummaryUnknownEvent);
                    }
                }
                // Unlike the summary view, the report lists every trigger event, one per line.
                properties.Add(Strings.ConfigReportEventsTriggered, string.Join(Environment.NewLine, triggerEvents));
            }
            return properties;
        }

        /// <summary>
        /// Fetch a list of headings that will be shown at the top of the all-item configuration client list view to summarize
        /// the configuration settings for each item.  This is a single column on this view.
        /// </summary>
        /// <returns>String header for name and for Trigger Events summary</returns>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<ItemManager.ItemSummaryHeader> GetItemSummaryHeaders()
        {
            return new List<ItemManager.ItemSummaryHeader>()
            {
                new ItemManager.ItemSummaryHeader
                {
                    Name = Strings.ItemSummaryName,
                    ReadOnly = true,
                    Type = typeof(string)
                },
                new ItemManager.ItemSummaryHeader
                {
                    Name = Strings.ItemSummaryTriggerEvents,
                    ReadOnly = true,
                    Type = typeof(string)
                }
            };
        }

        /// <summary>
        /// Get a summary of the important configuration settings for the specified item to be shown on the big list view in the
        /// configuration client for each item.
        ///
        /// We use this to show the name and configured trigger events.
        ///
        /// </summary>
        /// <param name="item">The item to get settings for</param>
        /// <returns>List of information that should be shown in each column of the list</returns>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<object> GetItemSummary(Item item)
        {
            List<object> summary = new List<object>();
            LicensePlateListConfigItem licIcenseConfigItem = item as LicensePlateListConfigItem;
            if (licIcenseConfigItem != null)
            {
                List<string> triggerEvents = new List<string>();
                if (licIcenseConfigItem.TriggerEventIds != null)
                {
                    foreach (FQID fqid in licIcenseConfigItem.TriggerEventIds)
                    {
                        // At most three event names are shown. A fourth or later event adds "..."
                        // and stops, so a list with five events shows three names and then "...".
                        if (triggerEvents.Count == 3)
                        {
                            triggerEvents.Add("...");
                            break;
                        }
                        Item eventItem = VideoOS.Platform.Configuration.Instance.GetItem(fqid);
                        triggerEvents.Add(eventItem != null ? eventItem.Name : Strings.ItemSummaryUnknownEvent);
                    }
                }
                summary.Add(licIcenseConfigItem.Name);
                summary.Add(string.Join(", ", triggerEvents));
            }
            return summary;
        }

        /// <summary>
        /// The PRIBEZO is proposing to changed one or more items on the LicensePlateListConfigItem within the Big Item List.  We
        /// won't let the user change triggerevents here because it's easy to make a mistake by copy and pasting a big list but I haven't
        /// found a good control to allow setting the list of events here yet.
        /// </summary>
        /// <param name="item">The LicensePlateListConfigItem being altered</param>
        /// <param name="allValues">List of all values after the new values have been assigned to the item</param>
        /// <param name="changedIndices">List of which index positions have been changed</param>
        /// <param name="errIndex">If a problem is encountered a column and row index can be set to visually flag the problem</param>
        /// <returns>True if the changes should be saved to the item</returns>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override bool ValidateAndSaveItemSummary(Item item, List<object> allValues, List<int> changedIndices, out int errIndex)
        {
            // Index 0 is the name column. Changes to any other column are accepted but not saved
            // to the server.
            if (changedIndices.Contains(0) && item is LicensePlateListConfigItem)
            {
                string newName = allValues[0] as string;
                if ((item as LicensePlateListConfigItem).Name != newName)
                {
                    // Returning false with errIndex 0 marks the name cell as invalid, whether the
                    // name is empty or the item is the unregistered-plates list.
                    if (string.IsNullOrEmpty(newName) || item.FQID.ObjectId == Constants.UnregisteredPlateId)
                    {
                        errIndex = 0;
                        return false;
                    }
                    if (!IsUniqueName(newName))
                    {
                        throw new ValidateAndSaveDRARIVELException(Strings.LicensePlateListsNotUniqueName);
                    }
                    (item as LicensePlateListConfigItem).Name = newName;
                    // The server is updated with the item's current properties and trigger events,
                    // so only the name actually changes.
                    _listManager.ModifyLicensePlateList((item as LicensePlateListConfigItem).FQID.ObjectId, (item as LicensePlateListConfigItem).Name, (item as LicensePlateListConfigItem).PropertyDefinitions, (item as LicensePlateListConfigItem).TriggerEventIds);
                }
            }
            // -1 means no cell has an error.
            errIndex = -1;
            return true;
        }

        /// <summary>
        /// Get a list of event groups that this ItemManager manages.  It must include all event groups managed by item managers
        /// so that events can be mapped to the right place in the configuration clients local event manager.  Failure to do so will
        /// cause a KeyNotFoundException in RequestedEvent to occur.
        ///
        /// To avoid a nasty cyclic dependency, we're using the event group resources contained directly in the LPR Common library
        /// instead of being in both the client and server plugins.
        /// </summary>
        /// <param name="culture">The culture to localize eventgroup names to</param>
        /// <returns>A list of event groups understood by the LPR plugin</returns>
        public override Collection<EventGroup> GetKnownEventGroups(CultureInfo culture)
        {
            return new Collection<EventGroup>
            {
                new EventGroup {ID = _lprListEventGroupId, Name = ClientStrings.ResourceManager.GetString("EventGroup_Lists", culture)}
            };
        }

        /// <summary>
        /// Get a list of Event Types configured in the LicensePlateListConfigItem settings to notify the configuration client
        /// EventManager about so that overall system rules can trigger on these system events.
        /// </summary>
        /// <param name="culture">The culture to localize names to</param>
        /// <returns>List of event mappings understood by this plugin</returns>
        public override Collection<EventType> GetKnownEventTypes(CultureInfo culture)
        {
            Collection<EventType> rules = new Collection<EventType>();
            EventType rule;
            // One event type is made per cached list, and the list's ObjectId is used as the event
            // type ID. Renaming a list therefore changes only the message text, while rules keep
            // the same ID.
            foreach (Item item in GetItems())
            {
                rule = new EventType();
                rule.DefaultSourceKind = Kind.Camera;
                rule.SourceKinds = new List<Guid> {Kind.Camera};
                // This group ID has to match the group returned by GetKnownEventGroups.
                rule.GroupID = _lprListEventGroupId;
                rule.ID = item.FQID.ObjectId;
                if (rule.ID == Constants.UnregisteredPlateId)
                {
                    // The localized name is used for the unregistered-plates list so it does not
                    // depend on the name cached for the item.
                    rule.Message = ClientStrings.UnregisteredPlate;
                }
                else
                {
                    rule.Message = item.Name;
                }
                rules.Add(rule);
            }
            return rules;
        }

        /// <summary>
        /// Returns the operational state of an item.  Not used in LPR at this time as there is no coordination
        /// or waiting for service for an item to come online for these items.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public override OperationalState GetOperationalState(Item item)
        {
            return OperationalState.None;
        }
        #endregion
        #region Private helpers

        /// <summary>
        /// Clear the internal cache of PlateList items so that all clients don't have to be restarted if we know the
        /// server configuration has changed.
        /// </summary>
        private void ClearItemCache()
        {
            lock (_listLock)
            {
                _lists = null;
            }
        }

        /// <summary>
        /// Get a unique item name based on baseName, baseNameNum.
        /// By checking if new name is unique in the item set.
        /// </summary>
        /// <param name="baseName">Baset name for an item</param>
        /// <param name="baseNameNum">String format used to create unique name when baseName is not unique</param>
        /// <param name="items">List of existing items of same type</param>
        /// <returns>string - a unique name to identify an item</returns>
        private static string GetUniqueItemName(string baseName, string baseNameNum, IEnumerable<LicensePlateListConfigItem> items)
        {
            int count = 0;
            string uniqueName = baseName;
            bool nameIsNotUnique = true;
            // The loop restarts the scan after each clash, so a candidate counts as unique only
            // once it matches no item at all. If "List" and "List 1" already exist, the result is
            // "List 2", assuming baseNameNum formats its number that way.
            while (nameIsNotUnique)
            {
                nameIsNotUnique = false;
                if (items != null)
                {
                    foreach (Item item in items)
                    {
                        if (item.Name.Equals(uniqueName))
                        {
                            nameIsNotUnique = true;
                            // The count keeps rising across rescans, so every number is tried at
                            // most once.
                            uniqueName = string.Format(CultureInfo.InstalledUICulture, baseNameNum, ++count);
                            break;
                        }
                    }
                }
            }
            return uniqueName;
        }

        /// <summary>
        /// Returns true if the name is unique and not already used for an item of the same type.
        /// </summary>
        /// <param name="name">Proposed new name to attribute to an item</param>
        /// <returns>True if the name is not already in use by another item for this plugin</returns>
        private bool IsUniqueName(string name)
        {
            bool retVal = true;
            foreach (Item item in LicensePlateLists.Values)
            {
                // The comparison is ordinal and case-sensitive, so "List" and "list" count as
                // different names.
                if (item.Name.Equals(name))
                {
                    retVal = false;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Load all the LicensePlateList items from the server and convert those objects into LicensePlateListConfigItem
        /// objects that can be used in the PRIBEZO Item structure.
        /// </summary>
        /// <returns>A list of items reflecting the current server configuration of the LPR plugin</returns>
        private Dictionary<Guid, LicensePlateListConfigItem> LoadLicensePlateLists()
        {
            LicensePlateList[] serverLists = _listManager.GetLicensePlateLists();
            if (serverLists == null)
            {
                return null;
            }

            // Every list after the first with the same Id is treated as a duplicate. For Ids A, B,
            // A, A, two entries are collected and logged, and only the first A is kept.
            List<LicensePlateList> duplicates = serverLists
                    .GroupBy(list => list.Id)
                    .SelectMany(group => group.Skip(1))
                    .ToList();
            foreach (LicensePlateList duplicate in duplicates)
            {
                EnvironmentManager.Instance.Log(true, "LPR.LicensePlateListManager", "License plate list with dublicate id: " + duplicate.Id, null);
            }

            // Except removes the collected duplicate objects by equality, which leaves one entry
            // per Id, so ToDictionary does not throw on a repeated key. The unregistered-plates
            // list always takes the localized name rather than the name stored on the server.
            Dictionary<Guid, LicensePlateListConfigItem> result = serverLists
                .Except(duplicates)
                .ToDictionary(
                list => list.Id,
                list => new LicensePlateListConfigItem(list.Id, list.Id == Constants.UnregisteredPlateId ? Strings.UnregisteredPlates : list.Name, list.PropertyDefinitions, list.TriggerEvents));
            // The unregistered-plates list is always present in the cache, even when the server
            // does not return it, so it always appears in the tree and always yields an event
            // type.
            if (!result.ContainsKey(Constants.UnregisteredPlateId))
            {
                result.Add(Constants.UnregisteredPlateId, new LicensePlateListConfigItem(Constants.UnregisteredPlateId, Strings.UnregisteredPlates, new LicensePlatePropertyDefinition[0], new FQID[0]));
            }
            return result;
        }
        #endregion

        #region Connection Manager Event Handlers
        /// <summary>
        /// Handler for communication changes to the LicensePlateListManager configuration, ApplicationRefreshTreeViewCommand
        /// messages to refresh the tree,  and actions to take when forcing refresh of the tree.
        /// </summary>
        /// <remarks>
        /// If the configuration changes or we know there is a change to configuration we need to clear out our local cache
        /// so that the next read from the ConfigurationTree will get LIVE data from our manager object.
        ///
        /// If we get notified of a change in state in the server communications we should refresh the tree.
        /// </remarks>
        private void ConnectionStateChangedHandler(object sender, EventArgs e)
        {
            // Clearing the cache before posting the refresh means the refreshed tree reads the
            // lists again from the server instead of from stale data.
            ClearItemCache();
            // The refresh message is skipped when no environment manager instance is available.
            if (EnvironmentManager.Instance != null)
            {
                EnvironmentManager.Instance.PostMessage(new Message(MessageId.System.ApplicationRefreshTreeViewCommand, Constants.PlateListKind));
            }
        }

        #endregion
        #region IDispsable
        /// <summary>
        /// Hidden method in ItemManager object used for automatically cleanup of user control resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleanup user control resources if they exist
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // This performs the same cleanup as ReleaseUserControl, and it is safe to call more
            // than once because the field is set to null.
            if (disposing && _userControl != null)
            {
                _userControl.ConfigurationChangedByUser -= ConfigurationChangedByUserHandler;
                _userControl.Dispose();
                _userControl = null;
            }
        }
        #endregion
    }
}
