/*
 * Manages alarm definitions for an admin plugin: it keeps a cache of definition items keyed by
 * ObjectId, lists them as tree items and as summary-grid rows, edits one at a time through a
 * detail user control, and builds a localized configuration report per item. The cache is loaded
 * lazily from the configuration manager singleton under a lock, but only when the caller has
 * global read or edit-settings access. It is dropped on Close and on every connection state
 * change, so the next read reloads it. Init subscribes to connection changes and Close
 * unsubscribes, so each Close should follow an Init. Grid editing relies on matching column
 * positions across GetItemSummaryHeaders, GetItemSummary and ValidateAndSaveItemSummary.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    using Configuration = VideoOS.Platform.Configuration;
    public class AlarmDefItemManager : VideoOS.Platform.Admin.ItemManager
    {
        /// <summary>
        /// The single detail control currently handed out; a new one replaces it, and it is null
        /// once released.
        /// </summary>
        private AlarmDefItemUserControl _userControl;
        /// <summary>
        /// Null means not loaded yet or cleared; the AlarmDefItems getter fills it on first access.
        /// </summary>
        private Dictionary<Guid, AlarmDefItem> _alarmDefItems;
        /// <summary>
        /// Guards loading, clearing and reading of the item cache; CreateItem, DeleteItem and the
        /// lookups also take it around their use of AlarmDefItems.
        /// </summary>
        private object _alarmDefItemsLock = new object();

        /// <summary>
        /// Shared between FillUserControl, which reloads it each time an item is shown, and
        /// FormatEventMessage, which loads it only while it is still null.
        /// </summary>
        private List<VideoOS.EventServer.Communication.Configuration.EventType> _eventTypes;
        private List<VideoOS.EventServer.Communication.Configuration.EventTypeGroup> _eventTypeGroups;

        /// <summary>
        /// Its signature matches IsUniqueAlarmDefinitionName, which ValidateAndSaveUserControl
        /// passes to the user control for name checks.
        /// </summary>
        public delegate bool IsUniqueNameDelegate(string name);

        private VideoOS.EventServer.Communication.AlarmSecurity.AlarmSecurityClientManager _alarmSecurityClientManager;
        /// <summary>
        /// Kinds that may be picked as alarm sources; the list is passed unchanged to every detail
        /// control this manager creates.
        /// </summary>
        private List<Guid> _allowedSourceItems;

        public AlarmDefItemManager(VideoOS.EventServer.Communication.AlarmSecurity.AlarmSecurityClientManager alarmSecurityClientManager)
        {
            _alarmSecurityClientManager = alarmSecurityClientManager;
            // Five kinds are allowed: camera, input event, microphone, access control unit and the
            // door category unit type.
            _allowedSourceItems = new List<Guid>
            {
                // MVP: Supported AlarmDefItem Kinds
                VideoOS.Platform.Kind.Camera,
                VideoOS.Platform.Kind.InputEvent,
                VideoOS.Platform.Kind.Microphone,
                VideoOS.Platform.Kind.AccessControlUnit,
                VideoOS.Platform.AccessControl.Internal.Util.CategoryHandler.CategoryUnitTypeDoor.Id
            };
        }


        /// <summary>
        /// Without global read or edit-settings access this returns a fresh empty dictionary on
        /// every call, so anything added to it is not kept.
        /// </summary>
        public Dictionary<Guid, AlarmDefItem> AlarmDefItems
        {
            get
            {
                if (AlarmPluginDefinition.HasReadAccessGlobal() || AlarmPluginDefinition.HasEditSettingsAccessGlobal())
                {
                    // Double-checked load: the outer test avoids taking the lock once loaded, and
                    // the inner test stops a second thread from loading again after waiting on the
                    // lock.
                    if (_alarmDefItems == null)
                    {
                        lock (_alarmDefItemsLock)
                        {
                            if (_alarmDefItems == null)
                            {
                                _alarmDefItems = VideoOS.EventServer.AlarmPlugin.Admin.Util.ConfigurationManager.Instance.GetAlarmDefinitions();
                            }
                        }
                    }
                    // A null result from the configuration manager leaves the cache null, so an
                    // empty dictionary is returned and the next call tries the load again.
                    return _alarmDefItems ?? new Dictionary<Guid, AlarmDefItem>();
                }
                else
                    return new Dictionary<Guid, AlarmDefItem>();
            }
        }

        #region Public methods

        /// <summary>
        /// Without this subscription the cache would keep items from a previous connection.
        /// </summary>
        public override void Init()
        {
            VideoOS.EventServer.AlarmPlugin.Admin.Util.ConfigurationManager.Instance.ConnectionStateChanged += ConnectionStateChangedHandler;
        }

        public override void Close()
        {
            // The cache is cleared after the base close, so the next access after a reopen reloads
            // from the configuration manager.
            base.Close();
            ClearItemCache();

            VideoOS.EventServer.AlarmPlugin.Admin.Util.ConfigurationManager.Instance.ConnectionStateChanged -= ConnectionStateChangedHandler;
        }

        /// <summary>
        /// "User control" that appears in bottom right panel of MIPAC, when this item manager is selected from the list of installed item managers.
        /// </summary>
        public override System.Windows.Forms.UserControl GenerateDetailUserControl()
        {
            // Releasing first unhooks and closes the old control, so only one control at a time
            // raises change events into this manager.
            if (_userControl != null)
            {
                ReleaseUserControl();
            }

            _userControl = new AlarmDefItemUserControl(_alarmSecurityClientManager, _allowedSourceItems);

            // Unhooked again in ReleaseUserControl; a control whose handler stays attached would
            // keep this manager reachable.
            _userControl.ConfigurationChangedByUser += ConfigurationChangedByUserHandler;

            return _userControl;
        }

        public override void ReleaseUserControl()
        {
            if (_userControl != null)
            {
                _userControl.ConfigurationChangedByUser -= ConfigurationChangedByUserHandler;
                _userControl.Close();
                _userControl = null;
            }
        }

        public override void ClearUserControl()
        {
            // CurrentItem is reset even when no control exists, so later saves and name lookups
            // see no item.
            if (_userControl != null)
            {
                _userControl.ClearContent();
            }
            CurrentItem = null;
        }

        public override void FillUserControl(VideoOS.Platform.Item item)
        {
            var alarmDefItem = item as AlarmDefItem;

            // Anything that is not an alarm definition, or a call with no control, is ignored and
            // leaves CurrentItem as it was.
            if (_userControl != null && alarmDefItem != null)
            {
                CurrentItem = item;
                using (new WaitCursor())
                {
                    // Reloads the item before its values are shown, so the control shows current
                    // data.
                    alarmDefItem.Refresh();

                    // Stored in the field, so later summary and report calls in FormatEventMessage
                    // reuse this list.
                    _eventTypes = VideoOS.EventServer.AlarmPlugin.Admin.Util.ConfigurationManager.Instance.GetEventTypes();
                    _eventTypeGroups = VideoOS.EventServer.AlarmPlugin.Admin.Util.ConfigurationManager.Instance.GetEventTypeGroups(null, false);
                    // Task.Run keeps the async call's continuations off the UI thread's
                    // synchronization context, so blocking on it here does not deadlock; GetResult
                    // rethrows the original exception rather than an AggregateException.
                    var alarmCategories = System.Threading.Tasks.Task.Run(async () => await VideoOS.EventServer.AlarmPlugin.Admin.Util.ConfigurationManager.Instance.GetAlarmCategoriesAsync()).GetAwaiter().GetResult();
                    var alarmPriorities = System.Threading.Tasks.Task.Run(async () => await VideoOS.EventServer.AlarmPlugin.Admin.Util.ConfigurationManager.Instance.GetAlarmPrioritiesAsync()).GetAwaiter().GetResult();
                    // Only the Enabled flag of the reason-code configuration is passed on to the
                    // control.
                    var alarmCloseReasons = System.Threading.Tasks.Task.Run(async () => await VideoOS.EventServer.AlarmPlugin.Admin.Util.ConfigurationManager.Instance.GetAlarmReasonCodesConfigAsync()).GetAwaiter().GetResult();
                    List<VideoOS.Platform.Item> timeProfileItems = VideoOS.Platform.Configuration.Instance.GetItemsByKind(VideoOS.Platform.Kind.TimeProfile);
                    List<VideoOS.Platform.Item> timeProfiles = new List<VideoOS.Platform.Item>();
                    // Top-level time-profile items can be folders, so each is walked down to its
                    // leaf profiles.
                    foreach (var timeProfileParentItem in timeProfileItems)
                    {
                        RecursivelyFindChildren(timeProfileParentItem, VideoOS.Platform.Kind.TimeProfile, timeProfiles);
                    }

                    _userControl.FillContent(alarmDefItem, _eventTypes, _eventTypeGroups, timeProfiles, alarmCategories, alarmPriorities, alarmCloseReasons.Enabled);
                }
            }
        }

        /// <summary>
        /// Depth-first walk that adds every item of the given kind that is not a folder, while
        /// still descending into folders. For example, a folder holding two profiles adds the two
        /// profiles and not the folder. A null child list ends that branch.
        /// </summary>
        private static void RecursivelyFindChildren(VideoOS.Platform.Item item, System.Guid kind, List<VideoOS.Platform.Item> result)
        {
            if (item.FQID.Kind.Equals(kind) && item.FQID.FolderType == VideoOS.Platform.FolderType.No)
            {
                result.Add(item);
            }

            var children = item.GetChildren();
            if (children != null)
            {
                foreach (var child in children)
                {
                    RecursivelyFindChildren(child, kind, result);
                }
            }
        }

        /// <summary>
        /// Returns false only when validation fails. With no current alarm definition or no control
        /// it saves nothing and still returns true. The order matters: validate, then copy the
        /// control values into the item, then save that item.
        /// </summary>
        public override bool ValidateAndSaveUserControl()
        {
            if (CurrentItem is AlarmDefItem && _userControl != null)
            {
                using (new WaitCursor())
                {
                    if (!_userControl.ValidateContent(CurrentItem.Name, IsUniqueAlarmDefinitionName))
                        return false;

                    // Get data from controls
                    _userControl.GetContent(CurrentItem as AlarmDefItem);

                    // Save to Management Application
                    VideoOS.EventServer.AlarmPlugin.Admin.Util.ConfigurationManager.Instance.SaveAlarmDefinition(
                        CurrentItem as AlarmDefItem);
                }
            }
            return true;
        }

        /// <summary>
        /// Builds label-to-value pairs for the configuration report, or returns null when the item
        /// is not an alarm definition, is disabled, or either lookup list could not be loaded.
        /// </summary>
        public override Dictionary<string, string> GetConfigurationReportProperties(VideoOS.Platform.Item item)
        {
            var alarmDefItem = item as AlarmDefItem;
            var alarmCategories = System.Threading.Tasks.Task.Run(async () => await VideoOS.EventServer.AlarmPlugin.Admin.Util.ConfigurationManager.Instance.GetAlarmCategoriesAsync()).GetAwaiter().GetResult();
            var alarmPriorities = System.Threading.Tasks.Task.Run(async () => await VideoOS.EventServer.AlarmPlugin.Admin.Util.ConfigurationManager.Instance.GetAlarmPrioritiesAsync()).GetAwaiter().GetResult();

            // Disabled items have already returned null here, which is why the enable row below
            // always reports the true text.
            if (alarmDefItem == null || !alarmDefItem.Enabled || alarmCategories == null || alarmPriorities == null)
                return null;

            var configurationReportProperties = new Dictionary<string, string>();
            // Labels are read from the detail control's own resource file, so the report uses the
            // same localized captions as the form.
            var rm = new System.Resources.ResourceManager($"{typeof(AlarmDefItemUserControl).Namespace}.{nameof(AlarmDefItemUserControl)}", System.Reflection.Assembly.GetAssembly(typeof(AlarmDefItemManager)));
            if (!string.IsNullOrWhiteSpace(alarmDefItem.Description))
            {
                // Each caption has its trailing colon trimmed, so "Owner:" becomes the key
                // "Owner". Dictionary.Add throws if two captions trim to the same text.
                var descriptionText = rm.GetString("_descriptionLabel.Text", System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(':');
                configurationReportProperties.Add(descriptionText, alarmDefItem.Description);
            }

            var enableText = rm.GetString("_enableLabel.Text", System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(':');
            configurationReportProperties.Add(enableText, VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.ReportingTrue);

            var triggeringEventText = rm.GetString("_triggeringEventLabel.Text", System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(':');
            configurationReportProperties.Add(triggeringEventText, FormatEventMessage(alarmDefItem.EventType));

            // Optional rows such as sources, related cameras, map, owner, priority, category and
            // triggered events are left out when they have no value.
            if (alarmDefItem.Sources != null && alarmDefItem.Sources.Count > 0)
            {
                var sourcesText = rm.GetString("_sourcesLabel.Text", System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(':');
                configurationReportProperties.Add(sourcesText, FormatReportItems(alarmDefItem.Sources));
            }

            var activationPeriodText = rm.GetString("_activationGroupBox.Text", System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(':');
            configurationReportProperties.Add(activationPeriodText, FormatReportActivationPeriod(alarmDefItem));

            var operatorActionText = rm.GetString("_operatorActionGroupBox.Text", System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(':');
            configurationReportProperties.Add(operatorActionText, FormatReportOperatorAction(alarmDefItem));

            if (alarmDefItem.RelatedCameras != null && alarmDefItem.RelatedCameras.Count > 0)
            {
                var camerasText = rm.GetString("_relatedCamerasLabel.Text", System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(':');
                configurationReportProperties.Add(camerasText, FormatReportItems(alarmDefItem.RelatedCameras));
            }

            // Only the first map-change action is reported; any later ones are ignored.
            if (alarmDefItem.AlarmActions != null && alarmDefItem.AlarmActions.Count > 0)
            {
                VideoOS.EventServer.Communication.Configuration.AlarmAction alarmActionMapChange = null;
                foreach (var alarmAction in alarmDefItem.AlarmActions)
                {
                    if (alarmAction.ActionType.Equals(VideoOS.Central.Util.AlarmActionConstants.AlarmActionMapChange))
                    {
                        alarmActionMapChange = alarmAction;
                        break;
                    }
                }

                if (alarmActionMapChange != null)
                {
                    var xmlDocument = new System.Xml.XmlDocument();
                    // The action data is parsed as XML; the map name is the text of the mapName
                    // element under the mapChange root.
                    xmlDocument.LoadXml(alarmActionMapChange.Data);
                    var mapNameElement = xmlDocument["mapChange"]["mapName"] as System.Xml.XmlElement;
                    string mapName = string.Empty;
                    // An element with no child nodes gives an empty map name, but the map row is
                    // still added.
                    if (mapNameElement != null && mapNameElement.HasChildNodes)
                    {
                        mapName = mapNameElement.InnerText;
                    }

                    var mapText = rm.GetString("_mapLabel.Text", System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(':');
                    configurationReportProperties.Add(mapText, mapName);
                }
            }

            if (!string.IsNullOrWhiteSpace(alarmDefItem.Owner))
            {
                var ownerText = rm.GetString("_ownerLabel.Text", System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(':');
                configurationReportProperties.Add(ownerText, alarmDefItem.Owner);
            }


            // Priority and category are stored as ids; they are looked up by Id in the loaded
            // lists, and a row is added only when a match is found.
            var cachedPriority = alarmPriorities.Find(x => x.Id.Equals(alarmDefItem.Priority));
            if (cachedPriority != null)
            {
                var eventCategoryText = rm.GetString("_alarmPriorityLabel.Text", System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(':');
                configurationReportProperties.Add(eventCategoryText, cachedPriority.Name);
            }

            var cachedCategory = alarmCategories.Find(x => x.Id.Equals(alarmDefItem.Category));
            if (cachedCategory != null)
            {
                var eventCategoryText = rm.GetString("_alarmCategoryLabel.Text", System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(':');
                configurationReportProperties.Add(eventCategoryText, cachedCategory.Name);
            }

            if (alarmDefItem.TriggerEvents != null && alarmDefItem.TriggerEvents.Count > 0)
            {
                var eventsTriggeredText = rm.GetString("_eventsTriggeredLabel.Text", System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(':');
                configurationReportProperties.Add(eventsTriggeredText, FormatReportItems(alarmDefItem.TriggerEvents));
            }

            // Auto-close and the admin-assignable flag are always reported, as the true or false
            // text.
            var autoCloseText = rm.GetString("_autoCloseAlarmLabel.Text", System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(':');
            configurationReportProperties.Add(autoCloseText, alarmDefItem.AutoClose ? VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.ReportingTrue : VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.ReportingFalse);

            var adminsAllowText = rm.GetString("_assignableToAdminsLabel.Text", System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(':');
            configurationReportProperties.Add(adminsAllowText, alarmDefItem.AssignableToAdmins ? VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.ReportingTrue : VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.ReportingFalse);
            // A map type of 0 adds no row; 2 uses the smart map caption, and any other non-zero
            // value uses the plain map caption.
            if (alarmDefItem.MapType != 0)
            {
                string mapTypeNameRadioButtonText = rm.GetString((alarmDefItem.MapType == 2) ? "_smartMapRadioButton.Text" : "_mapRadioButton.Text", System.Globalization.CultureInfo.CurrentUICulture).TrimEnd(':');
                configurationReportProperties.Add(mapTypeNameRadioButtonText, VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.ReportingTrue);
            }

            return configurationReportProperties;
        }

        public override string GetItemName()
        {
            // Returns an empty string when nothing, or something other than an alarm definition,
            // is current.
            if (CurrentItem is AlarmDefItem)
            {
                return CurrentItem.Name;
            }
            return "";
        }

        public override void SetItemName(string name)
        {
            // Only the control's name field changes here; the item's name is updated when the
            // control content is saved.
            if (_userControl != null)
            {
                _userControl.AlarmDefinitionName = name;
            }
        }

        public override VideoOS.Platform.Item CreateItem(VideoOS.Platform.Item parentItem, VideoOS.Platform.FQID suggestedFQID)
        {
            // All of it runs under the cache lock, so two creations cannot pick the same generated
            // name. AlarmDefItems takes the same lock again, which is allowed because C# locks are
            // re-entrant on one thread.
            using (new WaitCursor())
            {
                lock (_alarmDefItemsLock)
                {
                    // Derives a free name from the base new-item name and its numbered pattern,
                    // checked against the names already in the cache.
                    var name = VideoOS.EventServer.AlarmPlugin.Admin.Util.ConfigurationManager.GetUniqueItemName(VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.NewAlarmDefItemName,
                        VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.NewAlarmDefItemNameNum,
                        AlarmDefItems.Values);
                    CurrentItem = VideoOS.EventServer.AlarmPlugin.Admin.Util.ConfigurationManager.Instance.CreateAlarmDefinition(name);
                    if (CurrentItem != null)
                    {
                        // The new item is cached under its ObjectId; Add throws if that id is
                        // already present.
                        AlarmDefItems.Add(CurrentItem.FQID.ObjectId, CurrentItem as AlarmDefItem);
                    }

                    return CurrentItem;
                }
            }
        }

        public override void DeleteItem(VideoOS.Platform.Item item)
        {
            // The current item is cleared even when the item passed in is not an alarm definition.
            CurrentItem = null;
            if (item is AlarmDefItem)
            {
                using (new WaitCursor())
                {
                    // Delete it from database
                    VideoOS.EventServer.AlarmPlugin.Admin.Util.ConfigurationManager.Instance.DeleteAlarmDefinition(item.FQID.ObjectId);

                    lock (_alarmDefItemsLock)
                    {
                        AlarmDefItems.Remove(item.FQID.ObjectId);
                    }
                }
            }
        }

        public override bool IsContextMenuValid(string command)
        {
            // Every command is allowed while connected and none while disconnected; the command
            // text is not checked.
            return VideoOS.EventServer.AlarmPlugin.Admin.Util.ConfigurationManager.Instance.IsConnected;
        }
        #endregion

        #region Public methods Item Summary

        /// <summary>
        /// Setting the cache to null makes the next AlarmDefItems access reload it from the
        /// configuration manager.
        /// </summary>
        private void ClearItemCache()
        {
            lock (_alarmDefItemsLock)
            {
                _alarmDefItems = null;
            }
        }


        /// <summary>
        /// Determines whether the new name is unique
        /// </summary>
        /// <param name="name">The name to investigate for uniqueness</param>
        /// <returns>True if the name is unique</returns>
        private bool IsUniqueAlarmDefinitionName(string name)
        {
            // The comparison is ordinal and case-sensitive with no trimming, so "Alarm" and
            // "alarm" count as different. The item being renamed is in the cache too, so a caller
            // must skip this check when the name is unchanged.
            lock (_alarmDefItemsLock)
            {
                foreach (var alarmDefItem in AlarmDefItems.Values)
                {
                    if (alarmDefItem.Name.Equals(name))
                        return false;
                }
                return true;
            }
        }

        public override List<VideoOS.Platform.Item> GetItems()
        {
            lock (_alarmDefItemsLock)
            {
                // Returns a copy, so callers can enumerate it after the lock is released while the
                // cache changes.
                return new List<VideoOS.Platform.Item>(AlarmDefItems.Values);
            }
        }

        public override List<VideoOS.Platform.Item> GetItems(VideoOS.Platform.Item parentItem)
        {
            // Alarm definitions form a flat list, so the parent is ignored and every item is
            // returned.
            return GetItems();
        }

        public override VideoOS.Platform.Item GetItem(VideoOS.Platform.FQID fqid)
        {
            AlarmDefItem alarmDefItem;
            lock (_alarmDefItemsLock)
            {
                // Returns null when the id is not cached; TryGetValue sets the out value to null
                // on a miss.
                AlarmDefItems.TryGetValue(fqid.ObjectId, out alarmDefItem);
            }
            return alarmDefItem;
        }

        public override List<VideoOS.Platform.Admin.ItemManager.ItemSummaryHeader> GetItemSummaryHeaders()
        {
            // For sites whose server type equals this literal, the summary grid gets no columns.
            if (VideoOS.Platform.EnvironmentManager.Instance.CurrentSite != null &&
                VideoOS.Platform.EnvironmentManager.Instance.CurrentSite.ServerId.ServerType == "XPCO")
            {
                return new List<VideoOS.Platform.Admin.ItemManager.ItemSummaryHeader>();
            }
            // Column order is a contract: GetItemSummary returns values in this order, and
            // ValidateAndSaveItemSummary edits by index, with 0 for Enable and 1 for Name. Only
            // these two columns are editable.
            return new List<VideoOS.Platform.Admin.ItemManager.ItemSummaryHeader>
            {
                new VideoOS.Platform.Admin.ItemManager.ItemSummaryHeader {Name = VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.Enable, Type = typeof(bool)},
                new VideoOS.Platform.Admin.ItemManager.ItemSummaryHeader {Name = VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.Name, Type = typeof(string)},
                new VideoOS.Platform.Admin.ItemManager.ItemSummaryHeader {Name = VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.TriggeringEvent, Type = typeof(string), ReadOnly = true},
                new VideoOS.Platform.Admin.ItemManager.ItemSummaryHeader {Name = VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.Sources, Type = typeof(string), ReadOnly = true},
                new VideoOS.Platform.Admin.ItemManager.ItemSummaryHeader {Name = VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.ActivationPeriod, Type = typeof(string), ReadOnly = true},
                new VideoOS.Platform.Admin.ItemManager.ItemSummaryHeader {Name = VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.RelatedCameras, Type = typeof(string), ReadOnly = true}
            };
        }

        public override VideoOS.Platform.Admin.ItemNodeUserControl GenerateOverviewUserControl()
        {
            // No overview control is offered for this item kind.
            return null;
        }

        public override List<object> GetItemSummary(VideoOS.Platform.Item item)
        {
            var alarmDefItem = item as AlarmDefItem;
            if (alarmDefItem != null)
            {
                // Refreshed before formatting, so the grid row reflects stored values.
                alarmDefItem.Refresh();
                string activationPeriod;
                // Three cases: event-triggered lists enabling and disabling events, time-profile
                // names the profile or the unknown-item text, and any other rule shows the always
                // text.
                if (alarmDefItem.EnableRule == VideoOS.EventServer.Communication.Configuration.EnableRule.EventTriggered)
                {
                    // FormatItems shortens each list, so one enabling event shows its name and,
                    // for example, three disabling events show the count format filled with 3.
                    var enablingEvents = FormatItems(alarmDefItem.EnablingEvents);
                    var disablingEvents = FormatItems(alarmDefItem.DisablingEvents);
                    activationPeriod = string.Format(VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.ActivationPeriodEvents, enablingEvents, disablingEvents);
                }
                else if (alarmDefItem.EnableRule == VideoOS.EventServer.Communication.Configuration.EnableRule.TimeProfile)
                {
                    var timeProfile = VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.UnknownItem;
                    if (alarmDefItem.TimeProfile != null)
                    {
                        timeProfile = alarmDefItem.TimeProfile.Name;
                    }
                    activationPeriod = string.Format(VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.ActivationPeriodTimeProfile, timeProfile);
                }
                else
                {
                    activationPeriod = string.Format(VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.ActivationPeriodTimeProfile, VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.TimeProfileAlways);
                }

                return new List<object>
                {
                    alarmDefItem.Enabled,
                    alarmDefItem.Name,
                    FormatEventMessage(alarmDefItem.EventType),
                    FormatItems(alarmDefItem.Sources),
                    activationPeriod,
                    FormatItems(alarmDefItem.RelatedCameras)
                };
            }
            // An empty row for anything that is not an alarm definition.
            return new List<object>();
        }
        /// <summary>
        /// Errors are reported by throwing with errIndex set to the failing column, not by
        /// returning false. On success errIndex is -1 and the result is always true.
        /// </summary>
        public override bool ValidateAndSaveItemSummary(VideoOS.Platform.Item item, List<object> allValues, List<int> changedIndices, out int errIndex)
        {
            var alarmDefItem = item as AlarmDefItem;
            if (alarmDefItem != null)
            {
                using (new WaitCursor())
                {
                    {        // Name
                        int index = 1;
                        if (changedIndices.Contains(index))
                        {
                            // A null value is treated as empty, and surrounding spaces are trimmed
                            // before the checks and before storing.
                            var newName = (allValues[index] as string ?? "").Trim();

                            // Error handling
                            if (newName == string.Empty)
                            {
                                errIndex = index;
                                throw new VideoOS.Platform.ValidateAndSaveDRARIVELException(string.Format(VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.AlarmDefinitionFieldMustBeSpecified, VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.Name));
                            }

                            // Only need to check uniqueness if the name has changed
                            if (item.Name != newName)
                            {
                                // A changed name must not match any cached name exactly; the
                                // item's own old name is not compared because this runs only when
                                // the name differs.
                                if (!IsUniqueAlarmDefinitionName(newName))
                                {
                                    errIndex = index;
                                    throw new VideoOS.Platform.ValidateAndSaveDRARIVELException(VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.AlarmDefinitionNotUniqueName);
                                }
                            }

                            // Changed value, set it and remember
                            alarmDefItem.Name = newName;
                        }

                    }
                    {        // Enable
                        int index = 0;
                        // Changed value, set it and remember
                        if (changedIndices.Contains(index))
                        {
                            // The cell value is cast directly to bool, matching the bool type
                            // declared for this column.
                            alarmDefItem.Enabled = (bool) allValues[index];
                        }

                    }

                    // Save if any changes
                    VideoOS.EventServer.AlarmPlugin.Admin.Util.ConfigurationManager.Instance.SaveAlarmDefinition(alarmDefItem);
                }
            }
            errIndex = -1;
            return true;
        }

        /// <summary>
        /// Compact grid text: empty for null or no items, the single name for one item, and the
        /// count pattern otherwise, so five items fill it with 5.
        /// </summary>
        private static string FormatItems(List<VideoOS.Platform.Item> items)
        {
            if (items == null || items.Count == 0)
                return string.Empty;

            if (items.Count == 1)
                return items[0].Name;

            return string.Format(VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.AlarmDefinitionItemsSelected, items.Count);
        }

        /// <summary>
        /// Report text with one name per line and no trailing line break; an empty list gives an
        /// empty string. The list must not be null.
        /// </summary>
        private static string FormatReportItems(List<VideoOS.Platform.Item> items)
        {
            var builder = new System.Text.StringBuilder();
            bool first = true;
            foreach (var item in items)
            {
                if (!first)
                {
                    builder.AppendLine();
                }
                builder.Append(item.Name);
                first = false;
            }
            return builder.ToString();
        }

        /// <summary>
        /// Finds the event type whose Guid string equals the stored value, or, for entries with an
        /// empty Guid, whose message equals it. Guid.ToString gives the hyphenated lowercase form,
        /// so the stored value must be in that form to match by id.
        /// </summary>
        private string FormatEventMessage(string eventType)
        {
            if (_eventTypes == null)
            {
                _eventTypes = VideoOS.EventServer.AlarmPlugin.Admin.Util.ConfigurationManager.Instance.GetEventTypes();
            }

            // With no match, an empty message and the default server type are passed on to the
            // control's formatter.
            var serverType = default(VideoOS.EventServer.Communication.Configuration.TargetServerType);
            string message = string.Empty;
            if (_eventTypes != null)
            {
                foreach (var type in _eventTypes)
                {
                    if (type.ID.ToString() == eventType || (type.ID == Guid.Empty && type.Message == eventType))
                    {
                        serverType = type.ServerType;
                        message = type.Message;
                        break;
                    }
                }
            }
            return AlarmDefItemUserControl.FormatEventMessage(message, serverType);
        }

        /// <summary>
        /// Same three cases as the grid's activation period, but it lists every enabling and
        /// disabling event on its own line instead of a count.
        /// </summary>
        private static string FormatReportActivationPeriod(AlarmDefItem alarmDefItem)
        {
            if (alarmDefItem.EnableRule == VideoOS.EventServer.Communication.Configuration.EnableRule.EventTriggered)
            {
                var enablingEvents = FormatReportItems(alarmDefItem.EnablingEvents);
                var disablingEvents = FormatReportItems(alarmDefItem.DisablingEvents);
                return string.Format(VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.ActivationPeriodEventsWithLineBreak, enablingEvents, disablingEvents);
            }
            if (alarmDefItem.EnableRule == VideoOS.EventServer.Communication.Configuration.EnableRule.TimeProfile)
            {
                var timeProfile = alarmDefItem.TimeProfile != null ? alarmDefItem.TimeProfile.Name : VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.UnknownItem;
                return string.Format(VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.ActivationPeriodTimeProfile, timeProfile);
            }
            return string.Format(VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.ActivationPeriodTimeProfile, VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.TimeProfileAlways);
        }

        private static string FormatReportOperatorAction(AlarmDefItem alarmDefItem)
        {
            // The timeout events stay empty when there are none, so the format still receives a
            // value.
            string timeoutEvents = "";
            if (alarmDefItem.ManagementTimeoutEvents != null && alarmDefItem.ManagementTimeoutEvents.Count > 0)
            {
                timeoutEvents = FormatReportItems(alarmDefItem.ManagementTimeoutEvents);
            }
            // Minutes come from TotalMinutes, a double, so a 90-second timeout reports as 1.5.
            return string.Format(VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.OperatorAction, timeoutEvents, alarmDefItem.ManagementTimeoutTime.TotalMinutes);
        }

        private void ConnectionStateChangedHandler(object sender, EventArgs e)
        {
            // Items cached from the old connection are dropped first, so the tree refresh below
            // reloads them through GetItems.
            ClearItemCache();
            if (VideoOS.Platform.EnvironmentManager.Instance != null)
            {
                // Asks the application to refresh the tree nodes of the alarm definition kind.
                VideoOS.Platform.EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.System.ApplicationRefreshTreeViewCommand, AlarmPluginDefinition.AlarmDefKind));
            }
        }

        #endregion

    }
}
