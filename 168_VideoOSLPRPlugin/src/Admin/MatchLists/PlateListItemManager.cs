using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.LPR.Plugin.MatchLists;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
    /// <summary>
    /// The ItemManager used for managing Plate Databases in the Management Client
    /// </summary>
    public class PlateListItemManager : ItemManager, IDisposable
    {
        /// <summary>
        /// The user control used when adding or editing items
        /// </summary>
        private PlateListUserControl _userControl;

        /// <summary>
        /// The object used to manage configuration of the matchlists.
        /// </summary>
        private ILicensePlateLists _listManager;
        /// <summary>
        /// The connection manager used to track connection state events.
        /// </summary>
        private ConnectionManager _serverConnectionManager;
        /// <summary>
        /// Lock used when accessing the matchlist dictionary.
        /// </summary>
        private object _listLock = new object();
        /// <summary>
        /// Lazy initialized cache of match lists from the server. This collection MUST only be accessed after acquiring a lock on _listLock.
        /// </summary>
        private Dictionary<Guid, LicensePlateListConfigItem> _lists;
        /// <summary>
        /// Lazy initialized cache of match lists from the server.
        /// </summary>
        private Dictionary<Guid, LicensePlateListConfigItem> LicensePlateLists
        {
            get
            {
                if (_lists == null)
                {
                    // Double-checked locking: the outer null check avoids taking the lock once the
                    // cache is filled, and the inner check stops two threads from both loading it.
                    lock (_listLock)
                    {
                        if (_lists == null)
                        {
                            // LoadLicensePlateLists blocks on a server call while _listLock is
                            // held. Any other thread that needs the cache waits until that call
                            // returns.
                            _lists = LoadLicensePlateLists();
                        }
                    }
                }
                // When the server returns no lists, _lists stays null and each caller gets a new
                // empty dictionary. Writes to it are lost, and the next access tries the server
                // again.
                return _lists ?? new Dictionary<Guid, LicensePlateListConfigItem>();
            }
        }
        /// <summary>
        /// The kind of this ItemManager
        /// </summary>
        private Guid _kind;
        private Guid _lprListEventGroupId = new Guid("1D3E945C-ECF3-49EB-85B2-3F79B8A14927");

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="kind">The kind</param>
        /// <param name="serverConnectionManager">The connection manager used to track connection state events</param>
        /// <param name="licensePlateLists">Object used to manage configuration of matchlists on a LPR server</param>
        public PlateListItemManager(Guid kind, ConnectionManager serverConnectionManager, ILicensePlateLists licensePlateLists) : base()
        {
            _serverConnectionManager = serverConnectionManager;
            _listManager = licensePlateLists;
            _kind = kind;
        }

        /// <summary>
        /// Initializes this instance
        /// </summary>
        public override void Init()
        {
            // Track connection state events
            _serverConnectionManager.ConnectionChangedEvent += ConnectionStateChangedHandler;
        }

        /// <summary>
        /// Releases all resources used by this ItemManager.
        /// </summary>
        public override void Close()
        {
            base.Close();
            // The cache is cleared after base.Close, so a later reopen reloads the lists from the
            // server.
            ClearItemCache();
            // Stop tracking connection state events
            _serverConnectionManager.ConnectionChangedEvent -= ConnectionStateChangedHandler;
        }

        /// <summary>
        /// Creates a new UserControl to use when editing a new license plate list
        /// </summary>
        /// <returns>The UserControl</returns>
        public override UserControl GenerateDetailUserControl()
        {
            // If _listManager is not a LicensePlateListManager, the control receives null.
            _userControl = new PlateListUserControl(_listManager as LicensePlateListManager);
            _userControl.ConfigurationChangedByUser += ConfigurationChangedByUserHandler;
            return _userControl;
        }

        /// <summary>
        /// Unsubscribing before Dispose keeps the handler from firing on a disposed control and
        /// lets the control be collected.
        /// </summary>
        public override void ReleaseUserControl()
        {
            if (_userControl != null)
            {
                _userControl.ConfigurationChangedByUser -= ConfigurationChangedByUserHandler;
                _userControl.Dispose();
                _userControl = null;
            }
        }
        /// <summary>
        /// Clears the currently edited item
        /// </summary>
        public override void ClearUserControl()
        {
            // CurrentItem is reset so that later validation and save calls do nothing until a new
            // item is filled.
            CurrentItem = null;
            if (_userControl != null)
            {
                _userControl.ClearContent();
            }
        }

        /// <summary>
        /// Fills the UserControl with an existing license plate list settings
        /// </summary>
        /// <param name="item">The existing license plate list item</param>
        public override void FillUserControl(Item item)
        {
            CurrentItem = item;
            if (_userControl != null)
            {
                _userControl.FillContent(item);
            }
        }

        /// <summary>
        /// Creates a new UserControl used when adding a new Plate List
        /// </summary>
        /// <param name="parentItem">The parent item</param>
        /// <param name="suggestedFQID">The FQID</param>
        /// <returns>The UserControl</returns>
        public override UserControl GenerateAddUserControl(Item parentItem, FQID suggestedFQID)
        {
            return new PlateListAddUserControl(GetUniqueItemName(Strings.LicensePlateListDefaultName, Strings.LicensePlateListDefaultNameNum, LicensePlateLists.Values));
        }

        /// <summary>
        /// Verifies that the UserControl form a new license plate list has the correct information.
        /// This is done before CreateItem is called.
        /// </summary>
        /// <param name="addUserControl">The user control to validate</param>
        /// <returns>True if the item is valid</returns>
        /// <exception cref="ValidateAndSaveDRARIVELException">If the item is not valid</exception>
        public override bool ValidateAddUserControl(UserControl addUserControl)
        {
            var name = (addUserControl as PlateListAddUserControl)?.ItemName ?? string.Empty;
            ValidateMatchListNameIsNotEmpty(name);
            //check if name is unique
            if (!IsUniqueName(name.Trim()))
            {
                throw new ValidateAndSaveDRARIVELException(Strings.MatchListNotUniqueNameErrorMessage);
            }

            return true;
        }

        /// <summary>
        /// Gets the name of the item being edited by the user control
        /// </summary>
        /// <returns>The name of the item</returns>
        public override string GetItemName()
        {
            if (_userControl != null)
                return _userControl.DisplayName;

            return "";
        }

        /// <summary>
        /// Sets the name of the item being edited by the user control
        /// </summary>
        /// <param name="name">The name</param>
        public override void SetItemName(string name)
        {
            // The unregistered list keeps its fixed name, so a rename attempt from the tree is
            // ignored.
            if (_userControl != null && CurrentItem != null && CurrentItem.FQID.ObjectId != Constants.UnregisteredPlateId)
            {
                _userControl.DisplayName = name;
            }
        }

        /// <summary>
        /// Ensures the name of the matchlist is valid
        /// </summary>
        /// <param name="name">The name.</param>
        /// <exception cref="ValidateAndSaveDRARIVELException">
        /// Thrown if the name is invalid.
        /// </exception>
        private static void ValidateMatchListNameIsNotEmpty(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ValidateAndSaveDRARIVELException(Strings.MatchListEmptyNameErrorMessage);
            }
        }
        /// <summary>
        /// Verifies that the UserControl for editing an existing license plate list has the correct information.
        /// This is done before SaveUserControl is called.
        /// </summary>
        /// <returns>True if the UserControl has the correct information</returns>
        /// <exception cref="ValidateAndSaveDRARIVELException">If the information is not correct</exception>
        public override bool ValidateAndSaveUserControl()
        {
            if (CurrentItem != null && _userControl != null)
            {
                // The name is trimmed before the uniqueness check, so names that differ only by
                // surrounding spaces count as equal. A trimmed name that matches the current name
                // skips the check, so saving without a rename does not clash with the list itself.
                string name = _userControl.DisplayName.Trim();
                ValidateMatchListNameIsNotEmpty(name);
                if (name != CurrentItem.Name)
                {
                    //if name changed, check if name is unique
                    if (!IsUniqueName(name))
                    {
                        throw new ValidateAndSaveDRARIVELException(Strings.MatchListNotUniqueNameErrorMessage);
                    }
                }

                _userControl.UpdateItem(CurrentItem);
            }

            return true;
        }

        /// <summary>
        /// Creates a new Plate List using the UserControl used when adding the PlateList
        /// </summary>
        /// <param name="parentItem">The parent item</param>
        /// <param name="suggestedFQID">The FQID</param>
        /// <param name="addUserControl">The UserControl that you defined with GenerateAddUserControl()</param>
        /// <returns>The new license plate list item or null</returns>
        public override Item CreateItem(Item parentItem, FQID suggestedFQID, UserControl addUserControl)
        {
            PlateListAddUserControl userControl = addUserControl as PlateListAddUserControl;

            if (userControl != null)
            {
                Guid objectId = suggestedFQID != null ? suggestedFQID.ObjectId : Guid.NewGuid();

                CurrentItem = new LicensePlateListConfigItem(objectId, userControl.ItemName,
                    Array.Empty<LicensePlatePropertyDefinition>(), Array.Empty<FQID>());
                if (CurrentItem != null)
                {
                    Task<bool> task = null;
                    // Same thread-pool wait pattern as LoadLicensePlateLists. The item is cached
                    // and returned only if the server reports success; otherwise null is returned
                    // and nothing is cached.
                    Task.Run(() => task = _listManager.AddMatchListAsync(CurrentItem.FQID.ObjectId,
                        CurrentItem.Name)).Wait();

                    // Result blocks again, outside Task.Run. This does not deadlock, because the
                    // inner task does not resume on the UI context.
                    if (task.Result)
                    {
                        _userControl?.FillContent(CurrentItem);
                        lock (_listLock)
                        {
                            // _lists is not read through LicensePlateLists here, so if the cache
                            // was cleared after the add control was built (for example by a
                            // connection change), this line throws a NullReferenceException after
                            // the server has already added the list.
                            _lists.Add(CurrentItem.FQID.ObjectId, CurrentItem as LicensePlateListConfigItem);
                        }

                        return CurrentItem;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Deletes the selected license plate list
        /// </summary>
        /// <param name="item">The item</param>
        public override void DeleteItem(Item item)
        {
            if (item != null && item.FQID.ObjectId != Constants.UnregisteredPlateId)
            {
                Task<bool> task = null;
                Task.Run(() => task = _listManager.DeleteMatchListAsync(item.FQID.ObjectId)).Wait();

                if (task.Result)
                {
                    lock (_listLock)
                    {
                        // As in CreateItem, _lists is used directly; if the cache has been cleared
                        // it is null and this throws after the server has already deleted the
                        // list.
                        _lists.Remove(item.FQID.ObjectId);
                    }
                }
            }
        }

        /// <summary>
        /// Indicates if the item the context menu was opened for is a valid target for the operation
        /// </summary>
        /// <param name="command">The name of the command that the context menu is open for</param>
        /// <returns>Returns True if the context menu can be opened</returns>
        public override bool IsContextMenuValid(string command)
        {
            if (CurrentItem != null && CurrentItem.FQID.ObjectId == Constants.UnregisteredPlateId)
            {
                if (command == "DELETE" || command == "RENAME")
                {
                    //the unregistered plates list cannot be renamed or deleted
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Retrieves items with FQIDs that match this item's FQID
        /// </summary>
        /// <returns>A list of items created from license plate lists on servers this FQID matches</returns>
        public override List<Item> GetItems()
        {
            return new List<Item>(LicensePlateLists.Values);
        }

        /// <summary>
        /// Returns the child items of a parent item; license plate lists have none
        /// </summary>
        /// <param name="parentItem">The parent item</param>
        /// <returns>An empty list</returns>
        public override List<Item> GetItems(Item parentItem)
        {
            return new List<Item>();
        }

        /// <summary>
        /// Gets an item for a particular FQID
        /// </summary>
        /// <param name="fqid">The items FQID</param>
        /// <returns>If it exists, the corresponding license plate list item</returns>
        public override Item GetItem(FQID fqid)
        {
            if (fqid != null && fqid.Kind == _kind)
            {
                lock (_listLock)
                {
                    // LicensePlateLists may load the cache under _listLock while the lock is
                    // already held here. This is allowed because C# lock is re-entrant on the same
                    // thread.
                    LicensePlateLists.TryGetValue(fqid.ObjectId, out var item);
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the report of the item that should be included in the configuration report
        /// PRIBEZO 2018 R3 and newer only
        /// </summary>
        /// <param name="item">The item</param>
        /// <returns>The configuration report that should be included in the report - null if no information</returns>
        public override Dictionary<string, string> GetConfigurationReportProperties(Item item)
        {
            var report = new Dictionary<string, string>();

            if (item is LicensePlateListConfigItem listItem)
            {
                List<string> eventNames = new List<string>();

                if (listItem.TriggerEventIds != null)
                {
                    foreach (FQID fqid in listItem.TriggerEventIds)
                    {
                        var eventItem = VideoOS.Platform.Configuration.Instance.GetItem(fqid);
                        // Events that can no longer be resolved in the configuration are listed
                        // under a placeholder rather than left out, so the count of entries still
                        // matches TriggerEventIds.
                        eventNames.Add(eventItem?.Name ?? Strings.ItemSummaryUnknownEvent);
                    }
                }

                report.Add(Strings.ConfigReportEventsTriggered, string.Join(Environment.NewLine, eventNames));
            }

            return report;
        }

        /// <summary>
        /// Gets the column headers that should be included in an item summary table for all license plate lists
        /// </summary>
        /// <returns>The column header object</returns>
        public override List<ItemSummaryHeader> GetItemSummaryHeaders()
        {
            return new List<ItemSummaryHeader>()
            {
                new ItemSummaryHeader()
                {
                    Name = Strings.ItemSummaryName,
                    ReadOnly = true,
                    Type = typeof(string)
                },
                new ItemSummaryHeader()
                {
                    Name = Strings.ItemSummaryTriggerEvents,
                    ReadOnly = true,
                    Type = typeof(string)
                }
            };
        }

        /// <summary>
        /// Gets the summary for the license plate list item
        /// </summary>
        /// <param name="item">The item</param>
        /// <returns>The values that should be included in an item summary for the matching item</returns>
        public override List<object> GetItemSummary(Item item)
        {
            List<object> values = new List<object>();

            if (item is LicensePlateListConfigItem listItem)
            {
                List<string> eventNames = new List<string>();

                if (listItem.TriggerEventIds != null)
                {
                    foreach (FQID fqid in listItem.TriggerEventIds)
                    {
                        // The summary cell shows at most three event names, followed by "...".
                        // With five trigger events, only the first three names appear, then "...".
                        if (eventNames.Count == 3)
                        {
                            eventNames.Add("...");
                            break;
                        }

                        var eventItem = VideoOS.Platform.Configuration.Instance.GetItem(fqid);
                        eventNames.Add(eventItem?.Name ?? Strings.ItemSummaryUnknownEvent);
                    }
                }

                values.Add(listItem.Name);
                values.Add(string.Join(", ", eventNames));
            }

            return values;
        }

        /// <summary>
        /// Validates and saves the changed item summary for the license plate list
        /// PRIBEZO 2018 R3 and newer only
        /// </summary>
        /// <param name="item">The item to save the changes to</param>
        /// <param name="allValues">All the values in the item summary row currently presented in management client</param>
        /// <param name="changedIndices">The indices for the values that has changed</param>
        /// <returns>True if the changes was validated and saved</returns>
        public override bool ValidateAndSaveItemSummary(Item item, List<object> allValues, List<int> changedIndices, out int errIndex)
        {
            // Column 0 is the name column, matching the first header in GetItemSummaryHeaders. The
            // trigger events column is read-only, so no other change is acted on.
            if (changedIndices.Contains(0))
            {
                if (item is LicensePlateListConfigItem listItem)
                {
                    var name = allValues[0] as string;

                    if (listItem.Name != name)
                    {
                        // Renaming the unregistered list from the summary grid is refused through
                        // errIndex 0, which points at the name column, and no exception is thrown.
                        if (item.FQID.ObjectId == Constants.UnregisteredPlateId)
                        {
                            errIndex = 0;
                            return false;
                        }
                        ValidateMatchListNameIsNotEmpty(name);
                        //check if name is unique
                        if (!IsUniqueName(name))
                        {
                            throw new ValidateAndSaveDRARIVELException(Strings.MatchListNotUniqueNameErrorMessage);
                        }

                        listItem.Name = name;
                        // The local name is assigned before the server call and is not checked
                        // against the server's result. If the modify call fails on the server, the
                        // cache still holds the new name.
                        Task.Run(() => _listManager.ModifyMatchListAsync(listItem.FQID.ObjectId, listItem.Name, listItem.PropertyDefinitions, listItem.TriggerEventIds)).Wait();
                    }
                }
            }

            errIndex = -1;
            return true;
        }

        /// <summary>
        /// Gets the list of known event groups for events exposed by license plate lists managed by a LPR server
        /// </summary>
        /// <returns>The list of event groups</returns>
        public override Collection<EventGroup> GetKnownEventGroups(CultureInfo culture)
        {
            var eventGroup = new Collection<EventGroup>();

            eventGroup.Add(new EventGroup()
            {
                ID = _lprListEventGroupId,
                Name = ClientStrings.ResourceManager.GetString("EventGroup_Lists", culture)
            });

            return eventGroup;
        }

        /// <summary>
        /// Gets the list of event types for events exposed by license plate lists managed by a LPR server
        /// </summary>
        /// <returns>The list of event types</returns>
        public override Collection<EventType> GetKnownEventTypes(CultureInfo culture)
        {
            EventType eventType;
            Collection<EventType> knownEvents = new Collection<EventType>();

            var items = GetItems();
            foreach (var item in items)
            {
                eventType = new EventType();
                eventType.DefaultSourceKind = Kind.Camera;
                eventType.SourceKinds = new List<Guid> { Kind.Camera };
                eventType.GroupID = _lprListEventGroupId;
                // The event type Id is the list's ObjectId, which gives one event type per list.
                // Renaming a list changes only the message, not the Id.
                eventType.ID = item.FQID.ObjectId;
                if (eventType.ID == Constants.UnregisteredPlateId)
                {
                    // The unregistered list's event uses a culture-specific resource string, while
                    // other lists use their user-given name as is.
                    eventType.Message = ClientStrings.ResourceManager.GetString("UnregisteredPlate", culture);
                }
                else
                {
                    eventType.Message = item.Name;
                }
                knownEvents.Add(eventType);
            }
            
            return knownEvents;
        }
        public override OperationalState GetOperationalState(Item item)
        {
            return OperationalState.Ok;
        }

        /// <summary>
        /// Clears the item cache forcing the cache to be rebuilt on next access.
        /// </summary>
        private void ClearItemCache()
        {
            lock (_listLock)
            {
                _lists = null;
            }
        }

        /// <summary>
        /// Generates a name from baseName (if the name is unique) and if the name is not unique
        /// it generates a name from the baseNameNum with an added number
        /// </summary>
        /// <param name="baseName"></param>
        /// <param name="baseNameNum"></param>
        /// <param name="items"></param>
        /// <returns></returns>
        private static string GetUniqueItemName(string baseName, string baseNameNum, IEnumerable<LicensePlateListConfigItem> items)
        {
            int num = 0;
            string newName = baseName;
            bool isUnique = true;

            // In this loop isUnique actually means a clash was found and another pass is needed.
            while (isUnique)
            {
                isUnique = false;
                // A null items sequence ends the loop on the first pass and gives back baseName.
                if (items != null)
                {
                    foreach (var item in items)
                    {
                        if (item.Name.Equals(newName, StringComparison.Ordinal))
                        {
                            isUnique = true;
                            // baseNameNum is a composite format string with {0}. The counter
                            // increases and the scan restarts until no existing name equals the
                            // candidate. For example, with the base name and number 1 taken, this
                            // returns the name with number 2.
                            newName = string.Format(CultureInfo.InvariantCulture, baseNameNum, ++num);
                            break;
                        }
                    }
                }
            }
            return newName;
        }

        /// <summary>
        /// Determine if there's no other matchlist names equal to the one to validate
        /// </summary>
        /// <param name="name">The name to validate</param>
        /// <returns></returns>
        private bool IsUniqueName(string name)
        {
            foreach (var item in LicensePlateLists.Values)
            {
                if (item.Name.Equals(name, StringComparison.Ordinal))
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Loads the matchlists from the server.
        /// </summary>
        /// <returns>Dictionary of lists from the server, or null if no connection.</returns>
        private Dictionary<Guid, LicensePlateListConfigItem> LoadLicensePlateLists()
        {
            Task<LicensePlateList[]> task = null;
            // The async call is started on the thread pool and waited on there. Awaiting it on the
            // UI thread could deadlock with the Windows Forms synchronization context. The task
            // variable is set by the lambda before Wait returns, so reading task.Result afterwards
            // is valid.
            Task.Run(() => task = _listManager.GetMatchListsAsync()).Wait();

            var lists = task.Result;
            if (lists == null)
            {
                return null;
            }

            // Every list after the first one with a given Id counts as a duplicate. ToDictionary
            // would throw on a repeated key, so the extra entries are logged and dropped. For
            // example, Ids A, B, A give one duplicate, the second A.
            var duplicates = lists.GroupBy(list => list.Id).SelectMany(group => group.Skip(1)).ToList();
            foreach (var duplicate in duplicates)
            {
                EnvironmentManager.Instance.Log(true, "LPR.LicensePlateListManager", $"License plate list with duplicate id: {duplicate.Id}");
            }

            // Except compares by reference here, so only the exact duplicate instances are removed
            // and the first list with each Id is kept.
            var listItems = new Dictionary<Guid, LicensePlateListConfigItem>(lists.Except(duplicates).ToDictionary(
                list => list.Id,
                list => new LicensePlateListConfigItem(list.Id, list.Id == Constants.UnregisteredPlateId ? Strings.UnregisteredPlates : list.Name, list.PropertyDefinitions, list.TriggerEvents)
            ));

            // The unregistered list always exists in the cache, even when the server does not
            // return it. Context menus, renaming and event types all depend on that.
            if (!listItems.ContainsKey(Constants.UnregisteredPlateId))
            {
                listItems.Add(Constants.UnregisteredPlateId, new LicensePlateListConfigItem(Constants.UnregisteredPlateId, Strings.UnregisteredPlates, Array.Empty<LicensePlatePropertyDefinition>(), Array.Empty<FQID>()));
            }
            return listItems ;
        }
        /// <summary>
        /// Handles events issued when a connection is opened or closed.
        /// </summary>
        private void ConnectionStateChangedHandler(object sender, EventArgs e)
        {
            // A connection change may point to a different server state, so the cache is dropped
            // and the tree view is told to refresh. It reloads on next access.
            ClearItemCache();
            if (EnvironmentManager.Instance != null)
            {
                EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message(
                        MessageId.System.ApplicationRefreshTreeViewCommand, Constants.PlateListKind));
            }
        }

        #region Member methods
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // This performs the same release as ReleaseUserControl. It runs only for an explicit
            // Dispose, since the class has no finalizer.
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
