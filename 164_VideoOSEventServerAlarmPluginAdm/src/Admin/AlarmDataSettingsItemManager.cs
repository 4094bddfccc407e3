/*
 * Runs the alarm data settings page in the Management Client. It loads alarm states, categories,
 * priorities, sound configuration, reasons for closing and Alarm Manager columns from the
 * ConfigurationManager singleton into one user control, and writes the edited lists back to the
 * server. GenerateDetailUserControl creates the control and fills it at once.
 * ValidateAndSaveUserControl starts one save path per area, then reloads the control from the
 * server. Server calls are async but are run to completion by blocking on Task.Run, so the fill,
 * save and report methods return only after the server has answered.
 * GetConfigurationReportProperties builds localized report text from the same data, and a
 * connection state change asks the tree view to refresh.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.EventServer.AlarmPlugin.Admin.Util;
using VideoOS.EventServer.AlarmPlugin.Shared;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.EventServer.Alarms.RestApi.Client;
using AlarmPriority = VideoOS.EventServer.Alarms.RestApi.Client.AlarmPriority;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Messaging;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Resources;
using System.Globalization;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    using Message = VideoOS.Platform.Messaging.Message;
    /// <summary>
    /// Item manager for the alarm data settings node. It keeps at most one live user control, and
    /// it reports no items of its own.
    /// </summary>
    public class AlarmDataSettingsItemManager : ItemManager
    {
        /// <summary>
        /// The control currently shown, or null when there is none. The fill and clear methods
        /// check it first, and ValidateAndSaveUserControl returns false before any private save
        /// path runs when it is null, because those paths read the view without a null check.
        /// </summary>
        private AlarmDataSettingsUserControl _userControl;
        private object _settingsItemLock = new object();


        /// <summary>
        /// Add event handler that listens to when we are logged out
        /// </summary>
        public override void Init()
        {
            // The handler is added on a singleton, so Close must remove this same handler. Until
            // it is removed, the singleton keeps a reference to this manager and its handler keeps
            // running.
            ConfigurationManager.Instance.ConnectionStateChanged += ConnectionStateChangedHandler;
        }

        /// <summary>
        /// Removes the event handler
        /// </summary>
        public override void Close()
        {
            ConfigurationManager.Instance.ConnectionStateChanged -= ConnectionStateChangedHandler;
        }

        /// <summary>
        /// Create the usercontrol
        /// </summary>
        public override UserControl GenerateDetailUserControl()
        {
            // Only one control is kept. An earlier control is unhooked first, so its
            // ConfigurationChangedByUser event no longer reaches this manager.
            if (_userControl != null)
                ReleaseUserControl();
            _userControl = new AlarmDataSettingsUserControl();
            _userControl.ConfigurationChangedByUser += ConfigurationChangedByUserHandler;
            // The new control is filled before it is returned, so it shows server data at once, or
            // is disabled if any read fails.
            FillUserControl(null);
            return _userControl;
        }

        /// <summary>
        /// Release the usercontrol
        /// </summary>
        public override void ReleaseUserControl()
        {
            if (_userControl == null) return;
            _userControl.ConfigurationChangedByUser -= ConfigurationChangedByUserHandler;
            // With the reference cleared, later calls to FillUserControl and ClearUserControl do
            // nothing, and ValidateAndSaveUserControl returns false.
            _userControl = null;
        }


        /// <summary>
        /// The usercontrol is shown so make sure we have an updated object
        /// </summary>
        public override void FillUserControl(Item item)
        {
            if (_userControl == null) return;
            // The wait cursor lasts for all the blocking reads below and is disposed on every
            // return path, including the early ones.
            using var dummy = new WaitCursor();
            var manager = ConfigurationManager.Instance;

            // The async call runs on the thread pool, so its continuation does not need this
            // thread, which GetResult blocks. The reads run one after another, and each finishes
            // before the next one starts.
            var alarmStates = System.Threading.Tasks.Task.Run(async () =>
            {
                return await manager.GetAlarmStatesAsync();
            }).GetAwaiter().GetResult();

            // A null result disables the whole control and skips the remaining reads. The control
            // is not cleared, so it keeps whatever content it showed before.
            if (alarmStates == null)
            {
                _userControl.Enabled = false;
                return;
            }

            var alarmCategories = System.Threading.Tasks.Task.Run(async () =>
            {
                return await manager.GetAlarmCategoriesAsync();
            }).GetAwaiter().GetResult();

            if (alarmCategories == null)
            {
                _userControl.Enabled = false;
                return;
            }

            var soundConfig = System.Threading.Tasks.Task.Run(async () =>
            {
                return await manager.GetSoundConfigurationAsync();
            }).GetAwaiter().GetResult();

            if (soundConfig == null)
            {
                _userControl.Enabled = false;
                return;
            }

            var priorities = System.Threading.Tasks.Task.Run(async () =>
            {
                return await manager.GetAlarmPrioritiesAsync();
            }).GetAwaiter().GetResult();

            if (priorities == null)
            {
                _userControl.Enabled = false;
                return;
            }

            var reasonCodesConfig = System.Threading.Tasks.Task.Run(async () =>
            {
                return await manager.GetAlarmReasonCodesConfigAsync();
            }).GetAwaiter().GetResult();

            if (reasonCodesConfig == null)
            {
                _userControl.Enabled = false;
                return;
            }

            var columnsConfig = System.Threading.Tasks.Task.Run(async () =>
            {
                return await manager.GetAlarmManagerColumnsAsync();
            }).GetAwaiter().GetResult();

            if (columnsConfig == null)
            {
                _userControl.Enabled = false;
                return;
            }

            // This call is reached only when all six reads returned non-null data.
            _userControl.FillContent(soundConfig, alarmStates, alarmCategories, priorities, reasonCodesConfig,
                columnsConfig);
        }

        /// <summary>
        /// Clear the usercontrol - in case Management Client wants to be nice
        /// </summary>
        public override void ClearUserControl()
        {
            // Calling this with no current control does nothing.
            _userControl?.ClearContent();
        }

        /// <summary>
        /// The DRARIVEL has asked to save configuration changes made in the usercontrol
        /// </summary>
        public override bool ValidateAndSaveUserControl()
        {
            // The null-conditional gives a nullable bool, so comparing it with true sends both a
            // missing control and failed validation to return false, and nothing is saved.
            if (_userControl?.ValidateContent() != true)
            {
                return false;
            }

            using var dummy = new WaitCursor();

            // The save paths are started on this thread so each reads the view here before its
            // first await. With no synchronization context set, their continuations run on the
            // thread pool, so blocking on the result below does not wait on this thread.
            List<System.Threading.Tasks.Task<bool>> tasks;
            var uiContext = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                tasks = new List<System.Threading.Tasks.Task<bool>>
                {
                    ValidateAndSaveAlarmStatesAsync(),
                    ValidateAndSaveAlarmCategoriesAsync(),
                    ValidateAndSaveAlarmPrioritiesAsync(),
                    ValidateAndSaveReasonsForClosingAsync(),
                    ValidateAndSaveAlarmManagerColumnsAsync(),
                };
            }
            finally
            {
                // The context is restored in finally, so the calling thread gets its context back
                // even if starting a save path throws, for example on duplicate ids in the view.
                System.Threading.SynchronizationContext.SetSynchronizationContext(uiContext);
            }

            // The five areas run at the same time, and one area that reports false does not stop
            // the others. The result is true only when every area reports true; for example, saved
            // states but a failed category save gives false. If any path throws, GetResult
            // rethrows and the control is not reloaded.
            bool result = System.Threading.Tasks.Task.Run(async () =>
            {
                var results = await System.Threading.Tasks.Task.WhenAll(tasks);

                return results.All(ok => ok);
            }).GetAwaiter().GetResult();

            // The control is reloaded from the server whether the save succeeded or not, so the
            // view shows what the server now holds.
            FillUserControl(null);
            return result;
        }

        /// <summary>
        /// The column list is not compared with the server. The whole enabled set from the view is
        /// sent as one update, and success means only that the response was non-null.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> ValidateAndSaveAlarmManagerColumnsAsync()
        {
            var columnsInView = _userControl.GetAlarmManagerColumnsFromView();

            var alarmManagerColumns = new AlarmManagerColumns
            {
                EnabledColumns = columnsInView
            };
            var response = await ConfigurationManager.Instance.UpdateAlarmManagerColumnsAsync(alarmManagerColumns, false);
            return response != null;
        }

        /// <summary>
        /// Like the column save, this sends the whole reasons configuration from the view in one
        /// update, with no comparison against the server.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> ValidateAndSaveReasonsForClosingAsync()
        {
            var reasonCodesConfig = _userControl.GetAlarmReasonsForClosingFromView();

            var result = await ConfigurationManager.Instance.UpdateAlarmReasonCodesConfigAsync(reasonCodesConfig, false);
            return result != null;
        }

        private async System.Threading.Tasks.Task<bool> ValidateAndSaveAlarmStatesAsync()
        {
            // The view is read before the first await, on the calling thread.
            var dictStates = _userControl.GetAlarmStatesFromView().ToDictionary(x => x.Id);
            var tmp = await ConfigurationManager.Instance.GetAlarmStatesAsync();
            // If there is no server list, the save fails for this area without sending anything.
            // ToDictionary throws on duplicate ids, both here and for the view list above.
            var oldStates = tmp?.ToDictionary(x => x.Id);
            if (oldStates == null)
            {
                return false;
            }

            // Server ids and view ids are compared as two sets. The three returned groups drive
            // the three loops below: remove calls, patch calls for changed entries, and post
            // calls.
            var (addedIds, removedIds, otherIds) =
                AddedRemovedOtherHelper<Guid>.Get(new HashSet<Guid>(oldStates.Keys), new HashSet<Guid>(dictStates.Keys));

            var tasks = new List<System.Threading.Tasks.Task<bool>>();

            // Each remove starts as soon as it is added, before any patch or post starts. Nothing
            // waits between the calls, so the order in which they finish on the server is not
            // fixed.
            foreach (var removedId in removedIds)
            {
                tasks.Add(ConfigurationManager.Instance.RemoveAlarmStateAsync(removedId, false));
            }

            foreach (var otherId in otherIds)
            {
                // An entry that keeps its id but has a new name or level gets a patch. For
                // example, renaming a level 2 state sends a patch with the new Name and Level 2.
                var otherStateModified = dictStates[otherId].Name != oldStates[otherId].Name;
                var levelModified = dictStates[otherId].Level != oldStates[otherId].Level;
                if (otherStateModified || levelModified)
                {
                    // The patch always carries both fields, taken from the view, even when only
                    // one of them changed. Entries with no change send no request.
                    var c = new PatchAlarmStateBody()
                    {
                        Level = dictStates[otherId].Level,
                        Name = dictStates[otherId].Name,
                    };

                    tasks.Add(ConfigurationManager.Instance.PatchAlarmStateAsync(otherId, c, false));
                }
            }

            foreach (var addedId in addedIds)
            {
                // The post body has no id. The view's id for a new entry is used only to find that
                // entry in the dictionary.
                var c = new PostAlarmStateDto()
                {
                    Level = dictStates[addedId].Level,
                    Name = dictStates[addedId].Name,
                };

                tasks.Add(ConfigurationManager.Instance.PostAlarmStateAsync(c, false));
            }

            // With no changes, the task list is empty. WhenAll then completes with an empty array,
            // and All over an empty array is true, so this area counts as saved.
            var results = await System.Threading.Tasks.Task.WhenAll(tasks);
            return results.All(x => x);
        }

        private async System.Threading.Tasks.Task<bool> ValidateAndSaveAlarmPrioritiesAsync()
        {
            // Id, Name and Level are read through a cast to AlarmPriority. The notification and
            // sound fields are read directly on the type returned by the view, the same way for
            // both view items and server items.
            var dictPriorities = _userControl.GetAlarmPrioritiesFromView().ToDictionary(x => ((AlarmPriority) x).Id);
            var tmp = await ConfigurationManager.Instance.GetAlarmPrioritiesAsync();
            var oldPriorities = tmp?.ToDictionary(x => ((AlarmPriority) x).Id);
            if (oldPriorities == null)
            {
                return false;
            }

            var (addedIds, removedIds, otherIds) =
                AddedRemovedOtherHelper<Guid>.Get(new HashSet<Guid>(oldPriorities.Keys), new HashSet<Guid>(dictPriorities.Keys));

            var tasks = new List<System.Threading.Tasks.Task<bool>>();

            foreach (var removedId in removedIds)
            {
                tasks.Add(ConfigurationManager.Instance.RemoveAlarmPriorityAsync(removedId, false));
            }

            foreach (var otherId in otherIds)
            {
                var otherStateModified = ((AlarmPriority) dictPriorities[otherId]).Name !=
                                         ((AlarmPriority) oldPriorities[otherId]).Name;
                var levelModified = ((AlarmPriority) dictPriorities[otherId]).Level !=
                                    ((AlarmPriority) oldPriorities[otherId]).Level;
                var desktopNotificationsEnabled =
                    dictPriorities[otherId].DesktopNotificationsEnabled != oldPriorities[otherId].DesktopNotificationsEnabled;
                var soundNotificationsOnLoopEnabled =
                    dictPriorities[otherId].SoundNotificationsOnLoop != oldPriorities[otherId].SoundNotificationsOnLoop;
                var soundSelected = dictPriorities[otherId].SoundId != oldPriorities[otherId].SoundId;
                // A change in any one of these five fields sends a patch that carries all five
                // values from the view.
                if (otherStateModified || levelModified || soundSelected || soundNotificationsOnLoopEnabled ||
                    desktopNotificationsEnabled)
                {
                    var c = new PatchAlarmPriorityBody
                    {
                        Level = ((AlarmPriority) dictPriorities[otherId]).Level,
                        Name = ((AlarmPriority) dictPriorities[otherId]).Name,
                        DesktopNotificationsEnabled = dictPriorities[otherId].DesktopNotificationsEnabled,
                        SoundNotificationsOnLoop = dictPriorities[otherId].SoundNotificationsOnLoop,
                        SoundId = dictPriorities[otherId].SoundId
                    };

                    tasks.Add(ConfigurationManager.Instance.PatchAlarmPriorityAsync(otherId, c, false));
                }
            }

            foreach (var addedId in addedIds)
            {
                // A new priority is posted with its sound and notification settings in the same
                // request, so no second call is needed.
                var c = new PostAlarmPriorityDto()
                {
                    Level = ((AlarmPriority) dictPriorities[addedId]).Level,
                    Name = ((AlarmPriority) dictPriorities[addedId]).Name,
                    DesktopNotificationsEnabled = dictPriorities[addedId].DesktopNotificationsEnabled,
                    SoundNotificationsOnLoop = dictPriorities[addedId].SoundNotificationsOnLoop,
                    SoundId = dictPriorities[addedId].SoundId
                };

                tasks.Add(ConfigurationManager.Instance.PostAlarmPriorityAsync(c, false));
            }

            // An empty task list again yields true, so a save with no priority changes counts as
            // successful.
            var results = await System.Threading.Tasks.Task.WhenAll(tasks);
            return results.All(x => x);
        }

        /// <summary>
        /// Follows the same pattern as the alarm state save: a fresh server copy, a comparison by
        /// id, then remove, patch and post calls. Only Name and Level are compared and sent.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> ValidateAndSaveAlarmCategoriesAsync()
        {
            var dictCategories = _userControl.GetAlarmCategoriesFromView().ToDictionary(x => x.Id);
            var tmp = await ConfigurationManager.Instance.GetAlarmCategoriesAsync();
            var oldCategories = tmp?.ToDictionary(x => x.Id);
            if (oldCategories == null)
            {
                return false;
            }

            var (addedIds, removedIds, otherIds) =
                AddedRemovedOtherHelper<Guid>.Get(new HashSet<Guid>(oldCategories.Keys), new HashSet<Guid>(dictCategories.Keys));

            var tasks = new List<System.Threading.Tasks.Task<bool>>();

            foreach (var removedId in removedIds)
            {
                tasks.Add(ConfigurationManager.Instance.RemoveAlarmCategoryAsync(removedId, false));
            }

            foreach (var otherId in otherIds)
            {
                var otherCategoryModified = dictCategories[otherId].Name != oldCategories[otherId].Name;
                var levelModified = dictCategories[otherId].Level != oldCategories[otherId].Level;
                if (otherCategoryModified || levelModified)
                {
                    var c = new PatchAlarmCategoryBody()
                    {
                        Level = dictCategories[otherId].Level,
                        Name = dictCategories[otherId].Name,
                    };

                    tasks.Add(ConfigurationManager.Instance.PatchAlarmCategoryAsync(otherId, c, false));
                }
            }

            foreach (var addedId in addedIds)
            {
                var c = new PostAlarmCategoryDto()
                {
                    Level = dictCategories[addedId].Level,
                    Name = dictCategories[addedId].Name,
                };

                tasks.Add(ConfigurationManager.Instance.PostAlarmCategoryAsync(c, false));
            }

            var results = await System.Threading.Tasks.Task.WhenAll(tasks);
            return results.All(x => x);
        }

        /// <summary>
        /// Returns null when any source is missing. Otherwise it returns a map from localized
        /// section labels to text with one entry per line. A section with no entries is left out of
        /// the map.
        /// </summary>
        public override Dictionary<string, string> GetConfigurationReportProperties(Item item)
        {
            var manager = ConfigurationManager.Instance;

            // The priority-to-sound mappings are read synchronously, before any of the async reads
            // start.
            var prioritySoundMappings = manager.GetPrioritySoundMappings(false);

            // All six requests are started before the first await, so they overlap, and the total
            // wait is roughly that of the slowest request.
            var tup = System.Threading.Tasks.Task.Run(async () =>
            {
                var soundConfigTask = manager.GetSoundConfigurationAsync();
                var statesTask = manager.GetAlarmStatesAsync();
                var categoriesTask = manager.GetAlarmCategoriesAsync();
                var prioritiesTask = manager.GetAlarmPrioritiesAsync();
                var reasonsForClosingTask = manager.GetAlarmReasonCodesConfigAsync();
                var columnsTask = manager.GetAlarmManagerColumnsAsync();

                // await all
                var soundConfig = await soundConfigTask;
                var states = await statesTask;
                var categories = await categoriesTask;
                var priorities = await prioritiesTask;
                var reasonsForClosing = await reasonsForClosingTask;
                var columns = await columnsTask;

                return (soundConfig, states, categories, priorities, reasonsForClosing, columns);
            }).ConfigureAwait(false).GetAwaiter().GetResult();

            var (soundConfig, states, categories, priorities, reasonsForClosing, columns) = tup;
            // A single missing source aborts the whole report instead of giving a partial one.
            if (prioritySoundMappings == null || soundConfig == null || states == null || categories == null ||
                priorities == null || reasonsForClosing == null || columns == null)
            {
                return null;
            }

            // Create resource managers once outside loops
            var userControlResources = new ResourceManager(
                "VideoOS.EventServer.AlarmPlugin.Admin.Admin.AlarmDataSettingsUserControl",
                Assembly.GetAssembly(typeof(AlarmDataSettingsItemManager)));
            // The keys come from resources looked up in the current UI culture, so the section
            // labels follow the user's language.
            var resources = new Dictionary<string, string>();

            // Priorities
            if (priorities.Count > 0)
            {
                var prioritiesText = new StringBuilder();
                // Entries are sorted by ascending level, and a line break is added before each
                // one, so every section text starts with a newline. For example, High at level 1
                // with sound Chime and Low at level 3 with no sound give "\nHigh = 1 (Chime)\nLow
                // = 3".
                foreach (var alarmPriority in priorities.OrderBy(p => ((AlarmPriority) p).Level))
                {
                    string soundName = null;
                    prioritiesText.AppendLine();
                    // The sound name takes two lookups: first the mapping whose Item1 equals the
                    // priority id, then the sound configuration entry whose Id equals that
                    // mapping's Item2. If either lookup finds nothing, the line is written without
                    // a sound.
                    var prioritySoundMapping = prioritySoundMappings.ToList().Find(x => x.Item1.Equals(((AlarmPriority) alarmPriority).Id));
                    if (prioritySoundMapping != null)
                    {
                        var sc = soundConfig.ToList().Find(x => x.Id.Equals(prioritySoundMapping.Item2));
                        if (sc != null)
                            soundName = sc.Name;
                    }

                    if (soundName != null)
                    {
                        prioritiesText.AppendFormat("{0} = {1} ({2})", ((AlarmPriority) alarmPriority).Name,
                            ((AlarmPriority) alarmPriority).Level, soundName);
                    }
                    else
                    {
                        prioritiesText.AppendFormat("{0} = {1}", ((AlarmPriority) alarmPriority).Name,
                            ((AlarmPriority) alarmPriority).Level);
                    }
                }

                var key =
                    userControlResources.GetString("_prioritiesLabel.Text", CultureInfo.CurrentUICulture);
                resources.Add(key, prioritiesText.ToString());
            }

            // States
            if (states.Count != 0)
            {
                // Only these four state names are replaced with localized text, and any other name
                // is printed as it is. For example, "On hold" at level 3 becomes the localized
                // StateOnHold text followed by " = 3", while a custom name stays unchanged.
                var stateMapping = new Dictionary<string, string>
                {
                    { "New", StringResources.StateNew },
                    { "In progress", StringResources.StateInProgress },
                    { "On hold", StringResources.StateOnHold },
                    { "Closed", StringResources.StateClosed }
                };
                var stateText = new StringBuilder();
                foreach (var s in states.OrderBy(s => s.Level))
                {
                    var localizedName = stateMapping.TryGetValue(s.Name, out var mappedName) ? mappedName : s.Name;
                    stateText.AppendLine();
                    stateText.AppendFormat("{0} = {1}", localizedName, s.Level);
                }

                var key =
                    userControlResources.GetString("_statesLabel.Text", CultureInfo.CurrentUICulture);
                resources.Add(key, stateText.ToString());
            }

            // Categories
            if (categories.Count != 0)
            {
                var categoryText = new StringBuilder();
                // Categories are listed by ascending level, in the same "name = level" form as
                // states.
                foreach (var c in categories.OrderBy(c => c.Level))
                {
                    categoryText.AppendLine();
                    categoryText.AppendFormat("{0} = {1}", c.Name, c.Level);
                }

                var key =
                    userControlResources.GetString("_categoriesLabel.Text", CultureInfo.CurrentUICulture);
                resources.Add(key, categoryText.ToString());
            }

            // Column settings
            if (columns.EnabledColumns.Count > 0)
            {
                // The column section takes its label from a different control's resources, so it
                // matches the heading that users see on that control.
                var alarmListResources = new ResourceManager(
                    "VideoOS.EventServer.AlarmPlugin.Admin.Admin.AlarmListSettingsUserControl",
                    Assembly.GetAssembly(typeof(AlarmDataSettingsItemManager)));
                var columnText = new StringBuilder();
                // Columns are listed in their stored order, not sorted, and each name is
                // translated for display.
                foreach (var column in columns.EnabledColumns)
                {
                    columnText.AppendLine();
                    columnText.Append(TranslateColumnName.Translate(column));
                }

                // Trailing colons are trimmed so the label reads as a heading. For example, a
                // label ending in ":" is used without it.
                var key =
                    alarmListResources.GetString("_listSettingsSelectedLabel.Text", CultureInfo.CurrentUICulture)
                        .TrimEnd(':');
                resources.Add(key, columnText.ToString());
            }

            // Reason codes
            if (reasonsForClosing.Enabled && reasonsForClosing.Reasons.Count > 0)
            {
                // Reasons appear only when the feature is enabled and at least one reason exists.
                // They are listed in their stored order.
                var reasonCodeResources = new ResourceManager(
                    "VideoOS.EventServer.AlarmPlugin.Admin.Admin.AlarmReasonCodeUserControl",
                    Assembly.GetAssembly(typeof(AlarmDataSettingsItemManager)));
                var closingReasonText = new StringBuilder();
                foreach (var reason in reasonsForClosing.Reasons)
                {
                    closingReasonText.AppendLine();
                    closingReasonText.Append(reason);
                }

                var key =
                    reasonCodeResources.GetString("_reasonCodeColumn.HeaderText", CultureInfo.CurrentUICulture);
                resources.Add(key, closingReasonText.ToString());
            }

            return resources;
        }

        /// <summary>
        /// No context menu commands are valid
        /// </summary>
        public override bool IsContextMenuValid(string command)
        {
            // Every command is rejected, so this node offers no context menu actions.
            return false;
        }

        /// <summary>
        /// There are no items
        /// </summary>
        public override List<Item> GetItems()
        {
            // A new empty list is returned on each call.
            return new List<Item>();
        }

        /// <summary>
        /// There are no items
        /// </summary>
        public override List<Item> GetItems(Item parentItem)
        {
            return new List<Item>();
        }

        /// <summary>
        /// There are no items
        /// </summary>
        public override Item GetItem(FQID fqid)
        {
            // Every lookup returns null, because this manager owns no items.
            return null;
        }

        /// <summary>
        /// Any connection state change asks the Management Client to refresh the tree for this
        /// plugin's kind. The sender and the event arguments are not used.
        /// </summary>
        private void ConnectionStateChangedHandler(object sender, EventArgs e)
        {
            // Nothing is sent while EnvironmentManager has no instance.
            if (EnvironmentManager.Instance == null) return;
            EnvironmentManager.Instance.SendMessage(
                new Message(MessageId.System.ApplicationRefreshTreeViewCommand, AlarmPluginDefinition.AlarmDataSettingsKind));
        }
    }
}
