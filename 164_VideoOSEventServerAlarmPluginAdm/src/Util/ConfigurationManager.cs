/*
 * Acts as the admin side's single gateway to the event server's alarm configuration, reached
 * through the lazily created Instance singleton. It uses two channels. A configuration client,
 * fetched per call for the current site's server, serves event retentions, alarm definitions, time
 * profiles, event types and priority-sound mappings through the CallWithTryCatch wrappers. A REST
 * client serves alarm settings, sounds, close reasons, manager columns, states, priorities and
 * categories. Failures in these data methods go through HandleException, which logs, may show a
 * dialog and clears the shared IsConnected flag; only Connect sets that flag true, and several
 * reads return null without calling the server while it is false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.EventServer.AlarmPlugin.Admin.Admin;
using VideoOS.EventServer.AlarmPlugin.Admin.Resources;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.EventServer.Alarms.RestApi.Client;
using AlarmCategory = VideoOS.EventServer.Alarms.RestApi.Client.AlarmCategory;
using AlarmState = VideoOS.EventServer.Alarms.RestApi.Client.AlarmState;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.EventServer.Communication.AlarmsRestApiClient;
using VideoOS.EventServer.Communication.Rest.Client;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Central.Util;
using Task = System.Threading.Tasks.Task;
using Strings = VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Util
{
    /// <summary>
    /// Callers reach this class through Instance, because the constructor is private.
    /// </summary>
    internal class ConfigurationManager : IConfigurationManager
    {
        /// <summary>
        /// Created on the first read of Instance, and shared from then on.
        /// </summary>
        private static ConfigurationManager _instance = null;
        /// <summary>
        /// Serializes the first creation of _instance inside the Instance getter.
        /// </summary>
        private static readonly object _instanceLock = new object();

        /// <summary>
        /// Hands out configuration clients keyed by server id; Close releases them through this
        /// manager.
        /// </summary>
        private readonly ConfigurationClientManager _clientManager;
        private readonly RestApiCustomHeaderFactory _restHeaderFactory;
        /// <summary>
        /// Supplies REST clients keyed by server id; the RestClient property asks it again on every
        /// access.
        /// </summary>
        private readonly AlarmsRestApiClientManager _restClientManager;

        /// <summary>
        /// Connection flag, written only through the IsConnected setter, which compares and assigns
        /// it while holding _connectedLock.
        /// </summary>
        private bool _connected;

        private object _connectedLock = new object();

        private ConfigurationManager()
        {
            _clientManager = new ConfigurationClientManager();
            _restHeaderFactory = new RestApiCustomHeaderFactory();
            // The header factory's CreateHeaders method is passed as a delegate, not a set of
            // headers computed here in the constructor.
            _restClientManager = new AlarmsRestApiClientManager(_restHeaderFactory.CreateHeaders);
        }

        public static ConfigurationManager Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads that both saw null from each creating their
                // own instance.
                if (_instance == null)
                {
                    lock (_instanceLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new ConfigurationManager();
                        }
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Reports whether Instance has already been read, without creating the instance as a side
        /// effect.
        /// </summary>
        public static bool HasInstance
        {
            get
            {
                if (_instance == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Raised synchronously on the thread whose assignment to IsConnected actually changed the
        /// value.
        /// </summary>
        public event EventHandler ConnectionStateChanged;

        public bool IsConnected
        {
            get => _connected;
            private set
            {
                // The change is recorded inside the lock so that the event can be raised after the
                // lock is released. Handlers therefore never run while holding _connectedLock, and
                // assigning the value the flag already has logs nothing and raises nothing.
                var changed = false;
                lock (_connectedLock)
                {
                    if (_connected != value)
                    {
                        _connected = value;
                        if (_connected)
                        {
                            EnvironmentManager.Instance.Log(false, "ServerStaus", "Connected to the event server.", null);
                        }
                        else
                        {
                            EnvironmentManager.Instance.Log(false, "ServerStaus", "Event server connection lost.", null);
                        }

                        changed = true;
                    }
                }

                // Example: if the flag is false and Connect sets it to true, one "connected" log
                // line and one event follow; a second assignment of true produces neither.
                if (changed && ConnectionStateChanged != null)
                {
                    ConnectionStateChanged.Invoke(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Resolved again on each access from the current site's server id, so each REST call goes
        /// to whichever site is current at that moment.
        /// </summary>
        private IClient RestClient => _restClientManager.Get(EnvironmentManager.Instance.CurrentSite.ServerId);

        public void Close()
        {
            _clientManager.Close();
        }

        /// <summary>
        /// Runs func against the current server's configuration client and returns its result. If
        /// the lookup yields no client, it returns default without calling func: null for reference
        /// results, false for SetEventRetentions. Any exception, including one thrown inside func,
        /// is passed to HandleException before default is returned.
        /// </summary>
        private T CallWithTryCatch<T>(Func<ConfigurationClient, T> func, string logWhere, string logText, string errorDialogCaption = null, string errorDialogMessage = null, bool showError = true)
        {
            try
            {
                ConfigurationClient cc = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                return (cc != null) ? func(cc) : default;
            }
            catch (Exception e)
            {
                HandleException(e, logWhere, logText, errorDialogCaption, errorDialogMessage, showError);
                return default;
            }
        }

        /// <summary>
        /// Action overload used by the save and delete methods. Any exception from the client
        /// lookup or from func is handled as in the generic overload, and IsConnected is left
        /// false.
        /// </summary>
        private void CallWithTryCatch(Action<ConfigurationClient> func, string logWhere, string logText, string errorDialogCaption = null, string errorDialogMessage = null, bool showError = true)
        {
            try
            {
                var cc = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                func(cc);
            }
            catch (Exception e)
            {
                HandleException(e, logWhere, logText, errorDialogCaption, errorDialogMessage, showError);
                IsConnected = false;
            }
        }

        /// <summary>
        /// Central failure handler. It logs only when logWhere and logText are both non-empty. It
        /// shows a dialog only when showError is set and the caption and message are both
        /// non-empty, so callers that pass null for both never get a dialog, whatever showError
        /// says. The connection is always marked lost, so one REST failure raises
        /// ConnectionStateChanged if the flag was true.
        /// </summary>
        private void HandleException(Exception e, string logWhere, string logText, string errorDialogCaption = null, string errorDialogMessage = null, bool showError = false)
        {
            var logMessage = e.Message;
            // Only one level of inner exception is added. Example: an outer message "A" with an
            // inner message "B" logs "A", a newline, then "InnerException: B".
            if (e.InnerException != null)
            {
                logMessage += Environment.NewLine + "InnerException: " + e.InnerException.Message;
            }

            if (!string.IsNullOrEmpty(logWhere) && !string.IsNullOrEmpty(logText))
            {
                EnvironmentManager.Instance.Log(true, logWhere, logText + ": " + logMessage, null);
            }

            if (showError && !string.IsNullOrEmpty(errorDialogCaption) && !string.IsNullOrEmpty(errorDialogMessage))
            {
                // The dialog wraps the caller's fixed message in a new exception; e's own message
                // reaches only the log.
                EnvironmentManager.Instance.ExceptionDialog(errorDialogCaption, new Exception(errorDialogMessage));
            }
            IsConnected = false;
        }

        /// <summary>
        /// showError is true, but the caption and message are null, so a failure is logged and
        /// marks the connection lost with no dialog; the caller gets null.
        /// </summary>
        public async Task<AlarmSettings> GetAlarmSettingsAsync()
        {
            try
            {
                var result = await RestClient.AlarmSettings_GetAsync();
                return result.Data;
            }
            catch (Exception e)
            {
                HandleException(e, "ConfigurationManager", "Failed to get alarm settings", null, null, true);
                return null;
            }
        }

        /// <summary>
        /// Returns true once the patch request completes without throwing. A failure logs, marks
        /// the connection lost and returns false, with no dialog for the same reason as in
        /// GetAlarmSettingsAsync.
        /// </summary>
        public async Task<bool> PatchAlarmSettingsAsync(PatchAlarmSettingsBody settings)
        {
            try
            {
                await RestClient.AlarmSettings_PatchAsync(settings);
                return true;
            }
            catch (Exception e)
            {
                HandleException(e, "ConfigurationManager", "Failed to save alarm settings", null, null, true);
                return false;
            }
        }

        public EventRetentions GetEventRetentions()
        {
            // Returns null without contacting the server while disconnected; a null response from
            // the client also gives null through the null-conditional access.
            if (!IsConnected)
            {
                return null;
            }
            return CallWithTryCatch(client => client.GetEventRetention(new GetEventRetentionParams())?.EventRetentions, "EventRetentions", "Failed to get event retentions");
        }

        public EventRetentions GetDefaultEventRetentions()
        {
            if (!IsConnected)
            {
                return null;
            }
            return CallWithTryCatch(client => client.GetDefaultEventRetention(new GetDefaultEventRetentionParams())?.EventRetentions, "EventRetentions", "Failed to get default event retentions");
        }

        /// <summary>
        /// Unlike the two getters, this makes no IsConnected check, so a save is attempted even
        /// while disconnected. It returns true after the call completes, and false if the call
        /// throws or no client is available.
        /// </summary>
        public bool SetEventRetentions(EventRetentions retentions)
        {
            return CallWithTryCatch(client =>
            {
                client.SetEventRetention(new SetEventRetentionParams
                {
                    EventRetentions = retentions
                });
                return true;
            }, "EventRetentions", "Failed to save event retentions");
        }

        public async Task<SoundConfigurationItem[]> GetSoundConfigurationAsync()
        {
            // Items gathered before a failure are kept: on an exception this returns the pages
            // already read instead of null, unlike the other paged getters in this class.
            var configurationItems = new List<SoundConfigurationItem>();

            try
            {
                GetAlarmSoundsResponse response = null;
                int page = 0;
                // The null test forces the first request for page 0, and paging then continues
                // while the latest response carries a next link. Example: with three pages, it
                // requests pages 0, 1 and 2, and stops when page 2 reports no next link.
                while (response == null || response._links.Next != null)
                {
                    response = await RestClient.AlarmSounds_GetAsync(page);
                    // Only the Id and Name of each sound are copied into the configuration items.
                    configurationItems.AddRange(response.Array.Select(sound => new SoundConfigurationItem()
                    {
                        Id = sound.Id,
                        Name = sound.Name
                    }));
                    page++;
                }
            }
            catch (Exception e)
            {
                HandleException(e, "ConfigurationManager", "Failed to get sound configuration", null, null, false);
            }
            return configurationItems.ToArray();
        }

        public async Task<AlarmSound> UploadSound(PostAlarmSoundDto alarmSound)
        {
            try
            {
                var result = await RestClient.AlarmSounds_PostAsync(alarmSound);
                return result.Data;
            }
            catch (Exception e)
            {
                // Upload, delete and download failures show a dialog with a fixed caption and
                // message, while the sound list fetch passes showError false.
                HandleException(e, "ConfigurationManager", "Failed to upload sound", Strings.SoundConfiguration, Strings.ServerConnectionError, true);
                return null;
            }
        }

        public async Task<bool> DeleteSoundAsync(Guid id)
        {
            try
            {
                await RestClient.AlarmSounds_DeleteByIdAsync(id);
                return true;
            }
            catch (Exception e)
            {
                HandleException(e, "ConfigurationManager", "Failed to delete sound", Strings.SoundConfiguration, Strings.ServerConnectionError, true);
                return false;
            }
        }

        public async Task<AlarmSound> DownloadSoundAsync(Guid id)
        {
            try
            {
                var result = await RestClient.AlarmSounds_GetByIdAsync(id);
                return result.Data;
            }
            catch (Exception e)
            {
                // A download failure uses its own dialog message, distinct from the one used for
                // upload and delete.
                HandleException(e, "ConfigurationManager", "Failed to download sound", Strings.SoundConfiguration, Strings.DownloadSoundError, true);
                return null;
            }
        }

        public Tuple<Guid, Guid>[] GetPrioritySoundMappings(bool showError)
        {
            // showError is forwarded, so the caller decides whether a failure shows a dialog. The
            // result is null when the call fails or no client is available.
            return CallWithTryCatch(client => client.GetPrioritySoundMappings(), "Sound configuration", "Failed to get sound configuration", Strings.SoundConfiguration, Strings.ServerConnectionError, showError);
        }

        public Dictionary<Guid, AlarmDefItem> GetAlarmDefinitions()
        {
            // When disconnected, this shows a dialog itself and returns null without any server
            // call. When connected, a failure also yields null, but the dialog then comes from
            // HandleException.
            if (IsConnected)
            {
                return CallWithTryCatch(client =>
                {
                    var items = client.GetAlarmDefinitions();
                    var dict = new Dictionary<Guid, AlarmDefItem>();
                    if (items != null)
                    {
                        foreach (var definition in items)
                        {
                            AlarmDefItem alarmDefItem = new AlarmDefItem(definition);
                            // The dictionary is keyed by the item's FQID object id. Dictionary.Add
                            // throws on a duplicate id, and the wrapper catches that, so one
                            // duplicate makes the whole result null and marks the connection lost.
                            dict.Add(alarmDefItem.FQID.ObjectId, alarmDefItem);
                        }
                    }

                    return dict;
                }, "AlarmDefinitions", "Failed to get alarm definitions", Strings.AlarmDefinitionsCaption, Strings.AlarmDefinitionsEventServerConnectionLost);
            }

            EnvironmentManager.Instance.ExceptionDialog(Strings.AlarmDefinitionsCaption, new Exception(Strings.AlarmDefinitionsEventServerConnectionLost));
            return null;
        }

        public void SaveAlarmDefinition(AlarmDefItem alarmDefItem)
        {
            CallWithTryCatch(client =>
            {
                var alarmDef = alarmDefItem.ToAlarmDefinition();
                // A false return from the server shows a dialog but, unlike an exception, leaves
                // the connection state unchanged.
                if (!client.UpdateAlarmDefinition(alarmDef))
                {
                    EnvironmentManager.Instance.ExceptionDialog(Strings.AlarmDefinitionCaption, new Exception(Strings.ServerConnectionError));
                }
            }, "AlarmDefinitions", "Failed to save alarm definition", Strings.AlarmDefinitionCaption, Strings.ServerConnectionError);
        }

        public AlarmDefItem CreateAlarmDefinition(string name)
        {
            return CallWithTryCatch(client =>
            {
                // A new definition gets a fresh id and fixed defaults: enabled, high priority,
                // assignable to admins, a reason required on close, no comment required and no
                // actions.
                var newDef = new AlarmDefinition
                {
                    Id = Guid.NewGuid(),
                    AssignableToAdmins = true,
                    RequireReasonOnClose = true,
                    RequireCommentOnClose = false,
                    Name = name,
                    Enabled = true,
                    Priority = Constants.PriorityHigh,
                    EventType = "",
                    AlarmActions = Array.Empty<AlarmAction>()
                };
                client.CreateAlarmDefinition(newDef);
                // The returned item wraps the locally built definition, not one read back from the
                // server after creation.
                return new AlarmDefItem(newDef);
            }, "AlarmDefinitions", "Failed to create alarm definition", Strings.AlarmDefinitionCaption, Strings.ServerConnectionError);
        }

        public void DeleteAlarmDefinition(Guid id)
        {
            // Success or failure is not returned to the caller; a failure shows only through the
            // log, the dialog and IsConnected.
            CallWithTryCatch(client => client.DeleteAlarmDefinition(id), "AlarmDefinitions", "Failed to delete alarm definition", Strings.AlarmDefinitionCaption, Strings.ServerConnectionError);
        }

        public Dictionary<Guid, TimeProfileItem> GetTimeProfiles()
        {
            // Unlike GetAlarmDefinitions, a disconnected state returns null silently, with no
            // dialog.
            if (IsConnected)
            {
                return CallWithTryCatch(client =>
                {
                    var items = client.GetTimeProfileDefinitions();
                    var dict = new Dictionary<Guid, TimeProfileItem>();
                    if (items != null)
                    {
                        foreach (var definition in items)
                        {
                            // Keyed by definition.Id; a duplicate id throws inside the lambda,
                            // which turns the whole result into null.
                            dict.Add(definition.Id, new TimeProfileItem(definition));
                        }
                    }

                    return dict;
                }, "TimeProfiles", "Failed to get time profiles", Strings.TimeProfilesCaption, Strings.ServerConnectionError);
            }
            return null;
        }

        public void SaveTimeProfileDefinition(TimeProfileItem timeProfileItem)
        {
            CallWithTryCatch(client =>
            {
                // Rebuilds the wire definition from the item, taking the id from the item's FQID
                // object id.
                var definition = new TimeProfileDefinition
                {
                    Id = timeProfileItem.FQID.ObjectId,
                    Name = timeProfileItem.Name,
                    Description = timeProfileItem.Description,
                    Definition = timeProfileItem.Definition,
                    Path = timeProfileItem.Path
                };
                if (!client.UpdateTimeProfileDefinition(definition))
                {
                    EnvironmentManager.Instance.ExceptionDialog(Strings.TimeProfilesCaption, new Exception(Strings.ServerConnectionError));
                }
            }, "TimeProfiles", "Failed to save time profile", Strings.TimeProfilesCaption, Strings.ServerConnectionError);
        }

        public TimeProfileItem CreateTimeProfileDefinition(string name)
        {
            return CallWithTryCatch(client =>
            {
                // Only the name comes from the caller; the description, definition and path start
                // empty.
                var definition = new TimeProfileDefinition { Id = Guid.NewGuid(), Name = name, Description = "", Definition = "", Path = "" };
                client.CreateTimeProfileDefinition(definition);
                return new TimeProfileItem(definition);
            }, "TimeProfiles", "Failed to create time profile", Strings.TimeProfilesCaption, Strings.ServerConnectionError);
        }

        public void DeleteTimeProfileDefinition(Guid id)
        {
            CallWithTryCatch(client => client.DeleteTimeProfileDefinition(id), "TimeProfiles", "Failed to delete time profile", Strings.TimeProfilesCaption, Strings.ServerConnectionError);
        }

        public List<EventType> GetEventTypes()
        {
            if (IsConnected)
            {
                return CallWithTryCatch(client =>
                {
                    // The server version is looked up on every call. An older server, or an
                    // unknown version, gets an empty list, because a lifted comparison with null
                    // is false. Example: version 2 or null gives an empty list; version 3 gives
                    // the client's event types.
                    int? eventServerVersion = ServerReceiver.GetEventServerVersion(EnvironmentManager.Instance.CurrentSite.ServerId);
                    return (eventServerVersion >= 3) ? new List<EventType>(client.GetEventTypes()) : new List<EventType>();
                }, "ConfigurationManager", "Failed to get event types");
            }
            return null;
        }

        /// <summary>
        /// Applies the same version gate as the parameterless overload, but passes culture to the
        /// client so the types come back localized.
        /// </summary>
        public List<EventType> GetEventTypes(CultureInfo culture)
        {
            if (IsConnected)
            {
                return CallWithTryCatch(client =>
                {
                    int? eventServerVersion = ServerReceiver.GetEventServerVersion(EnvironmentManager.Instance.CurrentSite.ServerId);
                    return (eventServerVersion >= 3) ? new List<EventType>(client.GetEventTypes(culture)) : new List<EventType>();
                }, "ConfigurationManager", "Failed to get event types");
            }
            return null;
        }

        public List<EventTypeGroup> GetEventTypeGroups(CultureInfo culture = null, bool replaceAccessControlCategories = false)
        {
            if (IsConnected)
            {
                return CallWithTryCatch(client =>
                {
                    // The culture override swaps the thread's UI culture. The caller's culture is
                    // applied, and the culture variable is reused to hold the previous culture,
                    // which the finally block restores. When culture is null, the thread culture
                    // is neither changed nor restored.
                    CultureInfo currentCulture = Thread.CurrentThread.CurrentUICulture;
                    if (culture != null)
                    {
                        Thread.CurrentThread.CurrentUICulture = culture;
                        culture = currentCulture;
                    }

                    try
                    {
                        var result = client.GetEventTypeGroups();
                        if (replaceAccessControlCategories)
                        {
                            // Only the first group with the access control category id is
                            // affected; its id and display name are changed in place on the object
                            // the client returned.
                            var aclEvents = result.FirstOrDefault(group => group.ID == Constants.AccessControlCategoryEventGroup);
                            if (aclEvents != null)
                            {
                                aclEvents.ID = Constants.AccessControlEventGroup;
                                aclEvents.Name = Resources.Strings.AccessControlEvents;
                            }
                        }
                        return new List<EventTypeGroup>(result);
                    }
                    finally
                    {
                        if (culture != null)
                        {
                            Thread.CurrentThread.CurrentUICulture = culture;
                        }
                    }
                }, "ConfigurationManager", "Failed to get event type groups");
            }
            return null;
        }

        /// <summary>
        /// Probes the server with a general-settings request whose result is discarded; this is the
        /// only place IsConnected becomes true. An exception is logged with its full text instead
        /// of going through HandleException, so no dialog is shown.
        /// </summary>
        public bool Connect()
        {
            try
            {
                var cc = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                cc.GetGeneralSettings();
                IsConnected = true;
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(true, "ConfigurationManager", e.ToString());
                IsConnected = false;
            }
            return IsConnected;
        }

        /// <summary>
        /// Returns baseName if no item already has that name; otherwise it returns the first
        /// numbered form of baseNameNum not in use, with numbers starting at 1. Each clash restarts
        /// the scan from the start of items with the next number. Example: items "Alarm" and "Alarm
        /// 1" with "Alarm {0}": "Alarm" clashes, then "Alarm 1" clashes, so "Alarm 2" is returned.
        /// The comparison is ordinal and case-sensitive, and null items returns baseName.
        /// </summary>
        public static string GetUniqueItemName(string baseName, string baseNameNum, IEnumerable<Item> items)
        {
            int i = 0;
            string itemName = baseName;
            bool fail = true;
            while (fail)
            {
                fail = false;
                if (items != null)
                {
                    foreach (Item item in items)
                    {
                        if (item.Name.Equals(itemName))
                        {
                            fail = true;
                            itemName = string.Format(baseNameNum, ++i);
                            break;
                        }
                    }
                }
            }
            return itemName;
        }

        /// <summary>
        /// Builds a synthetic item that stands for every item of the given kind, naming it from
        /// string resources; returns null when no name applies to the kind.
        /// </summary>
        public static Item GetAllItem(Guid kind)
        {
            string name = null;
            if (kind == Kind.Server)
            {
                name = Strings.AllServers;
            }
            else if (kind == Kind.Camera)
            {
                name = Strings.AllCameras;
            }
            else if (kind == Kind.TriggerEvent)
            {
                name = Strings.AllEvents;
            }
            else if (kind == Kind.InputEvent)
            {
                name = Strings.AllInputs;
            }
            else if (kind == Kind.Output)
            {
                name = Strings.AllOutputs;
            }
            else if (kind == Kind.Speaker)
            {
                name = Strings.AllSpeakers;
            }
            else if (kind == Kind.Microphone)
            {
                name = Strings.AllMicrophones;
            }
            else if (kind == Kind.Matrix)
            {
                name = Strings.AllMatrix;
            }
            else if (kind == Kind.Hardware)
            {
                name = Strings.AllHardware;
            }
            else if (kind == CategoryHandler.CategoryUnitTypeDoor.Id)
            {
                name = $"{Strings.AllDoors} {Resources.Strings.AccessControlPlusUnits}";
            }
            else
            {
                //all plugin created item types goes here
                var itemNode = VideoOS.Platform.Util.PluginManager.GetItemNode(kind);
                // A plugin kind gets a name only when its item node exists and is selectable;
                // otherwise name stays null, and null is returned below.
                if (itemNode != null && itemNode.Selectable)
                {
                    name = string.Format(Strings.AllPluginKinds, itemNode.NameMultiple);
                }
            }

            if (!string.IsNullOrEmpty(name))
            {
                // The item carries a fixed server id, two empty Guids, the system-defined folder
                // type and the requested kind, and it reports that it has children.
                return new Item(new FQID(new ServerId("XP", "", 0), Guid.Empty, Guid.Empty, FolderType.SystemDefined, kind), name)
                {
                    HasChildren = HasChildren.Yes
                };
            }
            return null;
        }

        /// <summary>
        /// A failure returns null with no dialog, because showError is false, but the connection is
        /// still marked lost.
        /// </summary>
        public async Task<AlarmCloseReasons> GetAlarmReasonCodesConfigAsync()
        {
            try
            {
                var result = await RestClient.AlarmCloseReasons_GetAsync();
                return result.Data;
            }
            catch (Exception e)
            {
                HandleException(e, "ConfigurationManager", "Failed to get alarm reason codes configuration", null, null, false);
                return null;
            }
        }

        /// <summary>
        /// showError decides whether a failure shows the data-settings dialog. On success, the
        /// server's response data is returned, not the reasons passed in.
        /// </summary>
        public async Task<AlarmCloseReasons> UpdateAlarmReasonCodesConfigAsync(AlarmCloseReasons reasons, bool showError)
        {
            try
            {
             var result = await RestClient.AlarmCloseReasons_PutAsync(reasons);
             return result.Data;
            }
            catch (Exception e)
            {
                HandleException(e, "ConfigurationManager", "Failed to put alarm reason codes configuration", Strings.AlarmDataSettingsConfiguration, Strings.ServerConnectionError, showError);
                return null;
            }
        }

        public async Task<AlarmManagerColumns> GetAlarmManagerColumnsAsync()
        {
            try
            {
                var result = await RestClient.AlarmManagerColumns_GetAsync();
                return result.Data;
            }
            catch (Exception e)
            {
                HandleException(e, "ConfigurationManager", "Failed to get alarm manager columns configuration", null, null, false);
                return null;
            }
        }

        public async Task<AlarmManagerColumns> UpdateAlarmManagerColumnsAsync(AlarmManagerColumns columns, bool showError)
        {
            try
            {
               var result = await RestClient.AlarmManagerColumns_PutAsync(columns);
               return result.Data;
            }
            catch (Exception e)
            {
                HandleException(e, "ConfigurationManager", "Failed to put alarm manager columns configuration", Strings.AlarmDataSettingsConfiguration, Strings.ServerConnectionError, showError);
                return null;
            }
        }

        public async Task<List<AlarmState>> GetAlarmStatesAsync()
        {
            var alarmStates = new List<AlarmState>();

            try
            {
                GetAlarmStatesResponse response = null;
                int page = 0;
                // Uses the same page loop as the sound list, but a failure discards the pages
                // already read and returns null, so callers can tell a failed load from an empty
                // one.
                while (response == null || response._links.Next != null)
                {
                    response = await RestClient.AlarmStates_GetAsync(page);
                    alarmStates.AddRange(response.Array);
                    page++;
                }
            }
            catch (Exception e)
            {
                HandleException(e, "ConfigurationManager", "Failed to get alarm states", null, null, false);
                return null;
            }
            return alarmStates;
        }

        /// <summary>
        /// Returns true only when the delete request completes without throwing; the patch and post
        /// methods for states, priorities and categories follow the same pattern.
        /// </summary>
        public async Task<bool> RemoveAlarmStateAsync(Guid id, bool showError)
        {
            try
            {
                await RestClient.AlarmStates_DeleteByIdAsync(id);
            }
            catch (Exception e)
            {
                HandleException(e, "ConfigurationManager", "Failed to delete alarm state", Strings.AlarmDataSettingsConfiguration, Strings.ServerConnectionError, showError);
                return false;
            }

            return true;
        }

        public async Task<bool> PatchAlarmStateAsync(Guid id, PatchAlarmStateBody body, bool showError)
        {
            try
            {
                await RestClient.AlarmStates_PatchByIdAsync(id, body);
            }
            catch (Exception e)
            {
                HandleException(e, "ConfigurationManager", "Failed to patch alarm state", Strings.AlarmDataSettingsConfiguration, Strings.ServerConnectionError, showError);
                return false;
            }

            return true;
        }

        public async Task<bool> PostAlarmStateAsync(PostAlarmStateDto body, bool showError)
        {
            try
            {
                await RestClient.AlarmStates_PostAsync(body);
            }
            catch (Exception e)
            {
                HandleException(e, "ConfigurationManager", "Failed to post alarm state", Strings.AlarmDataSettingsConfiguration, Strings.ServerConnectionError, showError);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Pages the same way as GetAlarmStatesAsync: null on failure, otherwise every page joined
        /// in request order.
        /// </summary>
        public async Task<List<AlarmPriorityConfig>> GetAlarmPrioritiesAsync()
        {
            var alarmPriorities = new List<AlarmPriorityConfig>();

            try
            {
                GetAlarmPrioritiesResponse response = null;
                int page = 0;
                while (response == null || response._links.Next != null)
                {
                    response = await RestClient.AlarmPriorities_GetAsync(page);
                    alarmPriorities.AddRange(response.Array);
                    page++;
                }
            }
            catch (Exception e)
            {
                HandleException(e, "ConfigurationManager", "Failed to get alarm priorities", null, null, false);
                return null;
            }
            return alarmPriorities;
        }

        public async Task<bool> RemoveAlarmPriorityAsync(Guid id, bool showError)
        {
            try
            {
                await RestClient.AlarmPriorities_DeleteByIdAsync(id);
            }
            catch (Exception e)
            {
                HandleException(e, "ConfigurationManager", "Failed to delete alarm priority", Strings.AlarmDataSettingsConfiguration, Strings.ServerConnectionError, showError);
                return false;
            }

            return true;
        }

        public async Task<bool> PatchAlarmPriorityAsync(Guid id, PatchAlarmPriorityBody body, bool showError)
        {
            try
            {
                await RestClient.AlarmPriorities_PatchByIdAsync(id, body);
            }
            catch (Exception e)
            {
                HandleException(e, "ConfigurationManager", "Failed to patch alarm priority", Strings.AlarmDataSettingsConfiguration, Strings.ServerConnectionError, showError);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The created priority is not returned; the caller gets only a success flag.
        /// </summary>
        public async Task<bool> PostAlarmPriorityAsync(PostAlarmPriorityDto body, bool showError)
        {
            try
            {
                await RestClient.AlarmPriorities_PostAsync(body);
            }
            catch (Exception e)
            {
                HandleException(e, "ConfigurationManager", "Failed to post alarm priority", Strings.AlarmDataSettingsConfiguration, Strings.ServerConnectionError, showError);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Categories follow the same paging and null-on-failure rule as states and priorities.
        /// </summary>
        public async Task<List<AlarmCategory>> GetAlarmCategoriesAsync()
        {
            var alarmCategories = new List<AlarmCategory>();

            try
            {
                GetAlarmCategoriesResponse response = null;
                int page = 0;
                while (response == null || response._links.Next != null)
                {
                    response = await RestClient.AlarmCategories_GetAsync(page);
                    alarmCategories.AddRange(response.Array);
                    page++;
                }
            }
            catch (Exception e)
            {
                HandleException(e, "ConfigurationManager", "Failed to get alarm categories", null, null, false);
                return null;
            }
            return alarmCategories;
        }

        public async Task<bool> RemoveAlarmCategoryAsync(Guid id, bool showError)
        {
            try
            {
                await RestClient.AlarmCategories_DeleteByIdAsync(id);
            }
            catch (Exception e)
            {
                HandleException(e, "ConfigurationManager", "Failed to delete alarm category", Strings.AlarmDataSettingsConfiguration, Strings.ServerConnectionError, showError);
                return false;
            }

            return true;
        }

        public async Task<bool> PatchAlarmCategoryAsync(Guid id, PatchAlarmCategoryBody body, bool showError)
        {
            try
            {
                await RestClient.AlarmCategories_PatchByIdAsync(id, body);
            }
            catch (Exception e)
            {
                HandleException(e, "ConfigurationManager", "Failed to patch alarm category", Strings.AlarmDataSettingsConfiguration, Strings.ServerConnectionError, showError);
                return false;
            }

            return true;
        }

        /// <summary>
        /// As with states and priorities, the caller learns only whether the post completed, not
        /// what the server created.
        /// </summary>
        public async Task<bool> PostAlarmCategoryAsync(PostAlarmCategoryDto body, bool showError)
        {
            try
            {
                await RestClient.AlarmCategories_PostAsync(body);
            }
            catch (Exception e)
            {
                HandleException(e, "ConfigurationManager", "Failed to post alarm category", Strings.AlarmDataSettingsConfiguration, Strings.ServerConnectionError, showError);
                return false;
            }
            return true;
        }
    }
}
