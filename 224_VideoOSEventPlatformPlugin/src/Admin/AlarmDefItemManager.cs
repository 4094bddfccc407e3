using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Xml;
using VideoOS.Event.PlatformPlugin.Shared;
using VideoOS.Event.PlatformPlugin.Resources.Strings;
using VideoOS.Event.PlatformPlugin.ConfigurationClient;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Messaging;
using System.Text;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    /// <summary>
    /// ItemManager to be able to list Alarm Definitions and create new/ delete Alarm Defintions.
    /// </summary>
    public class AlarmDefItemManager : ItemManager
    {
        /// <summary>
        /// Guards every rebuild or mutation of the cached alarm definition dictionary. Reads of an
        /// already loaded dictionary may happen outside it.
        /// </summary>
        private object _alarmDefItemsLock = new object();

        private AlarmDefItemUserControl _userControl;
        /// <summary>
        /// Null means not loaded yet. It is reloaded lazily on the next AlarmDefItems read and
        /// reset by ClearItemCache.
        /// </summary>
        private Dictionary<Guid, AlarmDefItem> _alarmDefItems;
        private List<EventType> _eventTypes;
        private List<EventTypeGroup> _eventTypeGroups;         

        /// <summary>
        /// Get a cached dictionary of Alarm Definitions. Writes to the cached dictionary need to be in a lock.
        /// Reads are safe without locking the dictionary.
        /// A deadlock is avoided by caching. Avoid calling the method within the _alarmDefItemsLock.
        /// </summary>
        /// <remarks>
        /// Note: The method can be used for read-only snapshots of the current Alarm Definitions.
        /// Reading the collection is safe since ClearItemCache and GetAlarmDefinitions does not clear or modify the
        /// snapshot.
        /// </remarks>
        public Dictionary<Guid, AlarmDefItem> AlarmDefItems
        {
            get
            {
                // Double-checked load. The outer test skips the lock once the cache is filled, and
                // the inner test stops a second thread from fetching again after it waited on the
                // lock.
                if (_alarmDefItems == null)
                {
                    lock (_alarmDefItemsLock)
                    {
                        if (_alarmDefItems == null)
                            _alarmDefItems = ConfigurationManager.Instance.GetAlarmDefinitions();
                    }
                }
                // If the server returned null, an empty dictionary comes back each time. It is not
                // cached, so the next read retries the fetch, and additions made to it are lost.
                return _alarmDefItems ?? new Dictionary<Guid, AlarmDefItem>();
            }
        }

        /// <summary>
        /// Called when Alarm Manager plugin is loaded. 
        /// </summary>
        public override void Init()
        {
            // A connection change invalidates the cache, so the definitions are fetched again from
            // the server that is now connected.
            ConfigurationManager.Instance.ConnectionStateChanged += ConnectionStateChangedHandler;
        }

        /// <summary>
        /// Called when Alarm Manager plugin is closed
        /// </summary>
        public override void Close()
        {
            base.Close();
            // The cache is dropped on close so a later Init starts from fresh server data.
            ClearItemCache();
            ConfigurationManager.Instance.ConnectionStateChanged -= ConnectionStateChangedHandler;
        }

        /// <summary>
        /// Called when the detail UserControl should be displayed
        /// </summary>
        /// <returns>the detail UserControl</returns>
        public override UserControl GenerateDetailUserControl()
        {
            // Only one detail control is kept. The previous one is unhooked and closed first so
            // its ConfigurationChangedByUser handler does not keep firing.
            if (_userControl != null)
                ReleaseUserControl();

            _userControl = new AlarmDefItemUserControl();
            _userControl.ConfigurationChangedByUser += ConfigurationChangedByUserHandler;
            return _userControl;
        }

        /// <summary>
        /// Called when the detail UserControl should be closed/destructed/cleared
        /// </summary>
        public override void ReleaseUserControl()
        {
            if (_userControl != null)
            {
                // The handler is detached before Close so the closed control no longer raises
                // changes into this manager.
                _userControl.ConfigurationChangedByUser -= ConfigurationChangedByUserHandler;
                _userControl.Close();
                _userControl = null;
            }
        }

        /// <summary>
        /// Called before an item is deselected (the current item setting will then change to null)
        /// Clear item data above the detail UserControl. Set CurrentItem to null
        /// </summary>
        public override void ClearUserControl()
        {
            if (_userControl != null)
            {
                _userControl.ClearContent();
            }
            // CurrentItem is cleared even when there is no control, so later validation and save
            // calls skip the deselected item.
            CurrentItem = null;
        }

        /// <summary>
        /// Called when an item has been selected.
        /// Fill new item data into the detail UserControl. Set CurrentItem to item.
        /// </summary>
        /// <param name="item">selected item</param>
        public override void FillUserControl(Item item)
        {
            AlarmDefItem selectedAlarmDef = item as AlarmDefItem;
            // Nothing is filled and CurrentItem is left unchanged when no control exists or the
            // item is not an alarm definition.
            if (_userControl != null && selectedAlarmDef != null)
            {
                CurrentItem = item;
                using (new WaitCursor())
                {
                    // The definition is reloaded before display so the control shows server state,
                    // not the cached copy.
                    selectedAlarmDef.Refresh();

                    // This also refreshes _eventTypes, which FormatEventMessage reuses for the
                    // report and summary text.
                    _eventTypes = ConfigurationManager.Instance.GetEventTypes();
                    _eventTypeGroups = ConfigurationManager.Instance.GetEventTypeGroups();
                    AlarmDataSettingsItem alarmDataSettings = ConfigurationManager.Instance.GetAlarmDataSettings(true); //Optimization: We do not need last modified info so just prefetch data.

                    List<Item> timeProfiles = Configuration.Instance.GetItemsByKind(Kind.TimeProfile);
                    List<Item> recursiveTimeProfiles = new List<Item>();
                    // Time profiles can be nested under folders. Only non-folder items of the
                    // TimeProfile kind, at any depth, are offered.
                    foreach (Item timeProfile in timeProfiles)
                    {
                        RecursivelyFindChildren(timeProfile, Kind.TimeProfile, recursiveTimeProfiles);
                    }
                    _userControl.FillContent(selectedAlarmDef, _eventTypes, _eventTypeGroups, recursiveTimeProfiles, alarmDataSettings);
                }
            }
        }

        /// <summary>
        /// User is changing item, validate user input if any. 
        /// </summary>
        /// <returns>Item can be changed, no invalid data or no unsaved user input</returns>
        public override bool ValidateAndSaveUserControl()
        {
            if (CurrentItem is AlarmDefItem && _userControl != null)
            {
                // A clean control always passes, so moving between items needs no server round
                // trip.
                if (!_userControl.IsDirty)
                    //Do not check validity nor save data if it is not dirty
                    return true;

                using (new WaitCursor())
                {
                    // The current name is passed so that keeping an unchanged name is not reported
                    // as a duplicate.
                    if (!_userControl.ValidateContent(CurrentItem.Name, IsUniqueAlarmDefinitionName))
                        return false;

                    // The control's values are copied into the item before the save, which sends
                    // that item.
                    _userControl.GetContent(CurrentItem as AlarmDefItem);
                    ConfigurationManager.Instance.SaveAlarmDefinition(CurrentItem as AlarmDefItem);
                }
            }

            return true;
        }

        /// <summary>
        /// Get Alarm Definition details in a key-value pair. Used for configuration reporting. It is up to the manager to decide what should be added regarding the Alarm Definition.
        /// Return all information that is considered part of the configuration. Called when generating the Configuration Report.
        /// </summary>
        public override Dictionary<string, string> GetConfigurationReportProperties(VideoOS.Platform.Item item)
        {
            AlarmDefItem selectedAlarmDef = item as AlarmDefItem;
            // Reading cached settings can give null. In that case no report entry is made for this
            // definition.
            AlarmDataSettingsItem alarmDataSetting = ConfigurationManager.Instance.GetAlarmDataSettings(false); //Do not force reload to not overload config sever.
            if (selectedAlarmDef != null && selectedAlarmDef.Enabled && alarmDataSetting != null)
            {
                //Add only enabled alarms. User-defined category and priority is stripped out 
                //if deleted. 
                //Remove ":" from the data view label name.
                Dictionary<string, string> configList = new Dictionary<string, string>();

                // Report keys reuse the localized label texts of the detail control, so the report
                // matches what the user sees. A trailing colon is trimmed, for example "Sources:"
                // becomes "Sources".
                System.Resources.ResourceManager rm = new System.Resources.ResourceManager(@"VideoOS.Event.PlatformPlugin.Admin.AlarmDefItemUserControl",
                                                        typeof(AlarmDefItemManager).Assembly);
		
                if (!string.IsNullOrWhiteSpace(selectedAlarmDef.Description))
                {
                    string label = rm.GetString("_descriptionLabel.Text",
                                    System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(new char[] {':'});
                    // Dictionary.Add throws on a duplicate key, so two labels that localize to the
                    // same text would fail the report.
                    configList.Add(label, selectedAlarmDef.Description);
                }

                string enableName = rm.GetString("_enableLabel.Text",
                                    System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(new char[] { ':' });
                // Only enabled definitions reach this point, so Enable is always reported as true.
                configList.Add(enableName, StringResources.ReportingTrue);
                
                string triggeringEventName = rm.GetString("_triggeringEventLabel.Text",
                                            System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(new char[] {':'});
                configList.Add(triggeringEventName, FormatEventMessage(selectedAlarmDef.EventType));
                

                if (selectedAlarmDef.Sources != null && selectedAlarmDef.Sources.Count > 0)
                {
                    string sourcesName = rm.GetString("_sourcesLabel.Text",
                                            System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(new char[] {':'});
                    configList.Add(sourcesName, FormatReportItems(selectedAlarmDef.Sources));
                }

                string activationName = rm.GetString("_activationGroupBox.Text",
                                            System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(new char[] {':'});
                configList.Add(activationName, FormatReportActivationPeriod(selectedAlarmDef));

                string operatorActionName = rm.GetString("_operatorActionGroupBox.Text",
                                            System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(new char[] {':'});
                configList.Add(operatorActionName, FormatReportOperatorAction(selectedAlarmDef));

                if (selectedAlarmDef.RelatedCameras != null && selectedAlarmDef.RelatedCameras.Count > 0)
                {
                    string relatedCame = rm.GetString("_relatedCamerasLabel.Text",
                                                        System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(new char[] {':'});
                    configList.Add(relatedCame, FormatReportItems(selectedAlarmDef.RelatedCameras));
                }

                if (selectedAlarmDef.AlarmActions != null && selectedAlarmDef.AlarmActions.Count > 0)
                {
                    AlarmAction alarmAction = null;
                    foreach (AlarmAction action in selectedAlarmDef.AlarmActions)
                    {
                        // Only the first map change action is reported.
                        if (action.ActionType.Equals(VideoOS.Central.Util.AlarmActionConstants.AlarmActionMapChange))
                        {
                            alarmAction = action;
                            break;
                        }
                    }

                    if (alarmAction != null)
                    {
                        XmlDocument alarmActionData = new XmlDocument();
                        // With no resolver, external DTDs and entities in the stored action data
                        // are not fetched.
                        alarmActionData.XmlResolver = null;
                        alarmActionData.LoadXml(alarmAction.Data);
                        XmlNode mapChangeNode = alarmActionData["mapChange"];
                        // If the mapChange root is missing, mapChangeNode is null and this line
                        // throws.
                        XmlNode mapNode = mapChangeNode["mapName"];
                        string mapName = string.Empty;
                        // An empty or missing mapName element is reported as an empty map name.
                        if (mapNode != null && mapNode.HasChildNodes)
                        {
                            mapName = mapNode.InnerText;
                        }

                        string mapLabelName = rm.GetString("_mapLabel.Text",
                                                            System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(new char[] {':'});
                        configList.Add(mapLabelName, mapName);
                    }
                }

                if (!string.IsNullOrWhiteSpace(selectedAlarmDef.Owner))
                {
                    string ownerLabelName = rm.GetString("_ownerLabel.Text",
                                                System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(new char[] {':'});
                    configList.Add(ownerLabelName, selectedAlarmDef.Owner);
                }

                // A priority or category id that no longer exists in the data settings finds
                // nothing, and the entry is left out.
                AlarmPriority priority = alarmDataSetting.Priorities.Find(x=> x.Id.Equals(selectedAlarmDef.Priority));
                if (priority != null)
                {
                    string alarmPriorityLabelName = rm.GetString("_alarmPriorityLabel.Text",
                                        System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(new char[] {':'});
                    configList.Add(alarmPriorityLabelName, priority.Name);
                }

                AlarmCategory category = alarmDataSetting.Categories.Find(x => x.Id.Equals(selectedAlarmDef.Category));

                if (category != null)
                {
                    string alarmCategoryLabelName = rm.GetString("_alarmCategoryLabel.Text",
                                        System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(new char[] {':'});
                    configList.Add(alarmCategoryLabelName, category.Name);
                }

                if (selectedAlarmDef.TriggerEvents != null && selectedAlarmDef.TriggerEvents.Count > 0)
                {
                    string triggerEventName = rm.GetString("_eventsTriggeredLabel.Text",
                                                            System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(new char[] {':'});
                    configList.Add(triggerEventName, FormatReportItems(selectedAlarmDef.TriggerEvents));
                }

                string autoCloseName = rm.GetString("_autoCloseAlarmLabel.Text",
                                        System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(new char[] {':'});
                configList.Add(autoCloseName, selectedAlarmDef.AutoClose ? StringResources.ReportingTrue : StringResources.ReportingFalse);

                return configList;
            }
            // Null means this item is left out of the report. That covers non-alarm items,
            // disabled definitions, and missing settings.
            return null;
        }

        /// <summary>
        /// Return CurrentItem Name. Overwrite default implementation
        /// </summary>
        /// <returns>CurrentItem name</returns>
        public override string GetItemName()
        {
            if (CurrentItem is AlarmDefItem)
                return CurrentItem.Name;
            // An empty name is returned when no alarm definition is selected.
            return "";
        }

        /// <summary>
        /// Set the item name. Called by default name implementation when item is selected.
        /// </summary>
        /// <param name="name">new item name</param>
        public override void SetItemName(string name)
        {
            if (_userControl != null)
                _userControl.AlarmDefinitionName = name;
        }

        /// <summary>
        /// Used to validate the name of the Alarm Definition resource.
        /// </summary>
        public delegate bool IsUniqueNameDelegate(string name);

        /// <summary>
        /// Create new Alarm Definition item. A better name is automatically generated. Update CurrentItem
        /// </summary>
        public override Item CreateItem(Item parentItem, FQID suggestedFQID)
        {
            using (new WaitCursor())
            {
                // The name check and the insertion share one lock so concurrent creates cannot
                // pick the same generated name.
                lock (_alarmDefItemsLock)
                {
                    string name = ConfigurationManager.Instance.GetUniqueItemName(StringResources.NewAlarmDefItemName,
                                        StringResources.NewAlarmDefItemNameNum, AlarmDefItems.Values);
                    CurrentItem = ConfigurationManager.Instance.CreateAlarmDefinition(name);
                    // A failed create leaves CurrentItem null and the cache unchanged.
                    if (CurrentItem != null)
                    {
                        AlarmDefItems.Add(CurrentItem.FQID.ObjectId, CurrentItem as AlarmDefItem);
                    }
                }
                return CurrentItem;
            }
        }

        /// <summary>
        /// Remove Alarm Definition represented in the Item from the system. Set CurrentItem to null.
        /// </summary>
        /// <param name="item">Alarm Definition to remove</param>
        public override void DeleteItem(Item item)
        {
            // CurrentItem is cleared even for items that are not alarm definitions.
            CurrentItem = null;
            if (item is AlarmDefItem)
            {
                using (new WaitCursor())
                {
                    // The server delete comes first. If it throws, the item stays in the cache and
                    // in the tree.
                    ConfigurationManager.Instance.DeleteAlarmDefinition(item.FQID.ObjectId);
                    lock (_alarmDefItemsLock)
                    {
                        AlarmDefItems.Remove(item.FQID.ObjectId);
                    }
                }
            }
        }

        /// <summary>
        /// Check if context menu is valid. Typically this method would return false when no children is allowed. 
        /// Recommendation to return false if adding items are illegal (i.e. licenses limitation, server call not possible
        /// due to offline server)
        /// </summary>
        /// <returns>false do not show context menu</returns>
        public override bool IsContextMenuValid(string command)
        {
            // Context menu commands such as create and delete need a server connection.
            return ConfigurationManager.Instance.IsConnected;
        }

        /// <summary>
        /// Return child items (typically for root item folder element).
        /// Please note that Integration Plugin must register the ItemManager for nessecary ItemSelectionRules etc.
        /// for a predefined folder (as configured by Activation Rule).
        /// </summary>
        /// <returns>child items</returns>
        public override List<Item> GetItems()
        {
            lock (_alarmDefItemsLock)
            {
                // A copy is returned so that later cache changes do not alter the caller's list.
                return new List<Item>(AlarmDefItems.Values);
            }
        }

        /// <summary>
        /// Return child items (typically for root item folder element).
        /// </summary>
        /// <returns>child items</returns>
        public override List<Item> GetItems(Item parentItem)
        {
            // Alarm definitions are flat and have no child items.
            return new List<Item>();
        }

        /// <summary>
        /// Return Item for fqid. Called when TreeNodeAction on parent item called - e.g. user selects root item folder element.
        /// </summary>
        /// <param name="fqid">id of child (identify in all folders)</param>
        /// <returns>child item</returns>
        public override Item GetItem(FQID fqid)
        {
            AlarmDefItem returnVal;
            lock (_alarmDefItemsLock)
            {
                AlarmDefItems.TryGetValue(fqid.ObjectId, out returnVal);
            }
            // Returns null when the id is not in the cache.
            return returnVal;
        }

        /// <summary>
        /// Get list of headers for summary list. Just return a generic Name to get the summary list with default names (GetItemsSummary)
        /// </summary>
        /// <returns>list of item summary headers to show for user defined summary lists</returns>
        public override List<ItemSummaryHeader> GetItemSummaryHeaders()
        {
            // Column order must match the value order in GetItemSummary and the indices used in
            // ValidateAndSaveItemSummary: Enable is 0 and Name is 1. Only those two columns are
            // editable.
            return new List<ItemSummaryHeader>()
                       {
                            new ItemSummaryHeader()
                                {
                                    Name = StringResources.Enable,
                                    Type = typeof(bool)
                                },
                            new ItemSummaryHeader()
                                {
                                    Name = StringResources.Name,
                                    Type = typeof(string)
                                },
                            new ItemSummaryHeader()
                                {
                                    Name = StringResources.TriggeringEvent,
                                    Type = typeof(string),
									ReadOnly = true
                                },
                            new ItemSummaryHeader()
                                {
                                    Name = StringResources.Sources,
                                    Type = typeof(string),
									ReadOnly = true
                                },
                            new ItemSummaryHeader()
                                {
                                    Name = StringResources.ActivationPeriod,
                                    Type = typeof(string),
									ReadOnly = true
                                },
                            new ItemSummaryHeader()
                                {
                                    Name = StringResources.RelatedCameras,
                                    Type = typeof(string),
									ReadOnly = true
                                }
                       };
        }

        /// <summary>
        /// Get Item value for header.
        /// </summary>
        public override List<Object> GetItemSummary(Item item)
        {
            AlarmDefItem selectedAlarmDef = item as AlarmDefItem;
            if (selectedAlarmDef != null)
            {
                // The item is refreshed from the server for every summary row, which costs one
                // call per definition.
                selectedAlarmDef.Refresh();
                string activationPeriod;
                if (selectedAlarmDef.EnableRule == EnableRule.EventTriggered)
                {
                    string enablingEvents = FormatItems(selectedAlarmDef.EnablingEvents);
                    string disablingEvents = FormatItems(selectedAlarmDef.DisablingEvents);
                    activationPeriod = string.Format(StringResources.ActivationPeriodEvents, enablingEvents, disablingEvents);
                }
                else if (selectedAlarmDef.EnableRule == EnableRule.TimeProfile)
                {
                    string timeProfileName = StringResources.UnknownItem;
                    if (selectedAlarmDef.TimeProfile != null)
                        timeProfileName = selectedAlarmDef.TimeProfile.Name;
                    activationPeriod = string.Format(StringResources.ActivationPeriodTimeProfile, timeProfileName);
                }
                else //Always
                {
                    // "Always" reuses the time profile format and fills it with the localized
                    // always text.
                    activationPeriod = string.Format(StringResources.ActivationPeriodTimeProfile, StringResources.TimeProfileAlways);
                }
                
                return new List<Object> 
                {               
                    selectedAlarmDef.Enabled,
		            selectedAlarmDef.Name,
		            FormatEventMessage(selectedAlarmDef.EventType),
		            FormatItems(selectedAlarmDef.Sources),
		            activationPeriod,
		            FormatItems(selectedAlarmDef.RelatedCameras)
	            };
	        }
            // Items that are not alarm definitions get an empty row.
            return new List<Object>();
        }

        /// <summary>
        /// Save field values for carette - cell edit. Just save everything, but can also save only changed indices. Set errIndex to illegal index.
        /// </summary>
        /// <returns>true - no errors</returns>
        public override bool ValidateAndSaveItemSummary(Item item, List<Object> allValues, List<int> changedIndices, out int errIndex)
        {
            AlarmDefItem selectedAlarmDef = item as AlarmDefItem;
            if (selectedAlarmDef != null)
            {
                using (new WaitCursor())
                {
                    int i = 1; //Name index
                    if (changedIndices.Contains(i))
                    {
                        // A null or whitespace-only name trims to empty and is rejected.
                        string name = (allValues[i] as string ?? string.Empty).Trim();
                        if (name == String.Empty)
                        {
                            errIndex = 1; //Name index
                            throw new ValidateAndSaveDRARIVELException(string.Format(StringResources.AlarmDefinitionFieldMustBeSpecified,
                                                                                StringResources.Name));
                        }
                        // The uniqueness check is skipped when the name is unchanged, since it
                        // would match the item itself.
                        if (item.Name != name && !IsUniqueAlarmDefinitionName(name))
                        {
                            errIndex = i;
                            throw new ValidateAndSaveDRARIVELException(StringResources.AlarmDefinitionNotUniqueName);
                        }
                        selectedAlarmDef.Name = name;
                    }

                    i = 0; //Enable index
                    if (changedIndices.Contains(i))
                        selectedAlarmDef.Enabled = (bool) allValues[i];
                    
                    // The save runs even when neither editable column changed.
                    ConfigurationManager.Instance.SaveAlarmDefinition(selectedAlarmDef);
                }
            }

            errIndex = -1; //illegal index, no error
            return true;
        }
        /// <summary>
        /// Recursively find child items of a given Kind.
        /// </summary>
        /// <param name="item">Parent item.</param>
        /// <param name="kind">Requested Kind</param>
        /// <param name="result">Collection of found items.</param>
        private void RecursivelyFindChildren(Item item, Guid kind, List<Item> result)
        {
            // Folder nodes of the same kind are walked but not collected.
            if (item.FQID.Kind.Equals(kind) && item.FQID.FolderType == FolderType.No)
            {
                result.Add(item);
            }

            List<Item> children = item.GetChildren();
            if (children != null)
            {
                foreach (Item child in children)
                {
                    RecursivelyFindChildren(child, kind, result);
                }
            }
        }

        private void ClearItemCache()
        {
            lock (_alarmDefItemsLock)
            {
                _alarmDefItems = null;
            }
        }

        private bool IsUniqueAlarmDefinitionName(string name)
        {
            lock (_alarmDefItemsLock)
            {
                // Name comparison is exact and case-sensitive. "Door" and "door" count as
                // different names.
                foreach (Item item in AlarmDefItems.Values)
                {
                    if (item.Name.Equals(name))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Summary cells show the name for a single item and a count for several. For example,
        /// three sources use the AlarmDefinitionItemsSelected format with 3.
        /// </summary>
        private string FormatItems(List<Item> items)
        {
            if (items == null || items.Count == 0)
                return string.Empty;
            else if (items.Count == 1)
                return items[0].Name;

            return string.Format(StringResources.AlarmDefinitionItemsSelected, items.Count);
        }

        /// <summary>
        /// Callers must pass a non-null list. The Sources, RelatedCameras, TriggerEvents and the
        /// enabling and disabling event list calls are guarded.
        /// </summary>
        private string FormatReportItems(List<Item> items)
        {
            //Create list with one element per line
            StringBuilder sb = new StringBuilder();
            bool firstItem = true;
            foreach (Item item in items)
            {
                if (firstItem)
                {
                    sb.Append(item.Name);
                    firstItem = false;
                }
                else
                {
                    sb.AppendLine();
                    sb.Append(item.Name);
                }
            }
            return sb.ToString();
        }

        private string FormatEventMessage(string eventType)
        {
            // The event types are loaded lazily so report and summary calls work before any item
            // has been shown in detail.
            if (_eventTypes == null)
            {
                _eventTypes = ConfigurationManager.Instance.GetEventTypes();
            }

            //Always show something
            TargetServerType serverType = TargetServerType.XPE | TargetServerType.XPCO;
            string message = string.Empty;
            if (_eventTypes != null)
            {
                foreach (EventType eventTypeItem in _eventTypes)
                {
                    // An entry with an empty ID is matched on its stored message text, so a
                    // definition that keeps the message instead of the ID still resolves.
                    if (eventTypeItem.ID.ToString() == eventType ||
                        (eventTypeItem.ID == Guid.Empty && eventTypeItem.Message == eventType)) //To handle messages on old format 
                    {
                        serverType = eventTypeItem.ServerType;
                        message = eventTypeItem.Message;
                        break;
                    }
                }
            }
            // When nothing matches, an empty message with both server type flags is formatted, so
            // something is always shown.
            return AlarmDefItemUserControl.FormatEventMessage(message, serverType);
        }

        private string FormatReportActivationPeriod(AlarmDefItem alarmDefItem)
        {
            if (alarmDefItem.EnableRule == EnableRule.EventTriggered)
            {
                string enablingEvents = alarmDefItem.EnablingEvents != null ? FormatReportItems(alarmDefItem.EnablingEvents) : string.Empty;
                string disablingEvents = alarmDefItem.DisablingEvents != null ? FormatReportItems(alarmDefItem.DisablingEvents) : string.Empty;
                return string.Format(StringResources.ActivationPeriodEventsWithLineBreak, enablingEvents, disablingEvents);
            }
            else if (alarmDefItem.EnableRule == EnableRule.TimeProfile)
            {
                string timeProfileName = StringResources.UnknownItem;
                if (alarmDefItem.TimeProfile != null)
                    timeProfileName = alarmDefItem.TimeProfile.Name;
                return string.Format(StringResources.ActivationPeriodTimeProfile, timeProfileName);
            }
            else //Always
            {
                return string.Format(StringResources.ActivationPeriodTimeProfile, StringResources.TimeProfileAlways);
            }
        }

        private string FormatReportOperatorAction(AlarmDefItem alarmDefItem)
        {
            string operatorEvents = "";
            if (alarmDefItem.ManagementTimeoutEvents != null && alarmDefItem.ManagementTimeoutEvents.Count > 0)
            {
                operatorEvents = FormatReportItems(alarmDefItem.ManagementTimeoutEvents);
            }
            // The timeout is passed in minutes as a double, so for example 90 seconds appears as
            // 1.5.
            return string.Format(StringResources.OperatorAction, operatorEvents, alarmDefItem.ManagementTimeoutTime.TotalMinutes);
        }

        private void ConnectionStateChangedHandler(object sender, EventArgs e)
        {
            // The cache is cleared before the refresh message so the tree reload fetches
            // definitions from the new connection.
            ClearItemCache();
            // Refresh the tree view to show the reloaded Alarm Definitions
            if (EnvironmentManager.Instance != null)
                EnvironmentManager.Instance.SendMessage(new Message(MessageId.System.ApplicationRefreshTreeViewCommand, AlarmPluginDefinition.AlarmDefKind));
        }
    }
}
