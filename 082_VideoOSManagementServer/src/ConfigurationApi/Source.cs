/*
 * Wraps configuration calls to the event server (alarm definitions, general settings, event
 * retentions, event types and groups, alarm data settings) behind a lazily created singleton, and
 * also lists maps from the master site. Each public operation first checks the caller's alarm read
 * or write permission. Most read operations then call EnsureConnected, and the work runs through
 * CallWithTryCatch, which fetches a configuration client for the current site. Any failure is
 * logged, becomes a default result (null, false or empty), and sets the shared connected flag to
 * false, so the next guarded read tries Connect again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;
using VideoOS.Management.Common;
using VideoOS.EventServer.Communication.Map;
using VideoOS.EventServer.Communication.Map.Client;

namespace VideoOS.Management.Server.ConfigurationApi
{
    class AlarmDefinitionConfigurationManager
    {
        /// <summary>
        /// Raised once per real change of the connected flag, never when the flag is set to the
        /// value it already holds.
        /// </summary>
        public event EventHandler ConnectionStateChanged;

        private static AlarmDefinitionConfigurationManager _instance = null;
        private static readonly object _instanceLock = new object();

        /// <summary>
        /// Double-checked locking creates the singleton and runs one Connect probe while holding
        /// the lock. The instance is stored even when that probe fails; it then stays disconnected
        /// until EnsureConnected retries.
        /// </summary>
        public static AlarmDefinitionConfigurationManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_instanceLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new AlarmDefinitionConfigurationManager();
                            _instance.Connect();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Lets callers test for the singleton without creating it, so nothing is constructed and
        /// no connection is attempted.
        /// </summary>
        public static bool HasInstance
        {
            get { if (_instance != null) return true; return false; }
        }

        private const int _bindingValue = 50000000 * 10;
        private const int _maxItems = 1000 * 1000;

        /// <summary>
        /// Shared by every call; each operation asks it for a client keyed by the current site's
        /// server id instead of holding a client itself.
        /// </summary>
        private ConfigurationClientManager _clientManager = new ConfigurationClientManager();
        private bool _connected;
        /// <summary>
        /// Guards changes to _connected and also serializes reconnect attempts in EnsureConnected.
        /// </summary>
        private object _connectedLock = new object();

        private AlarmDefinitionConfigurationManager()
        {
        }

        /// <summary>
        /// Shuts down the instance.
        /// </summary>
        public void Close()
        {
            _clientManager.Close();
        }

        /// <summary>
        /// Resolves the client on every call, so a change of current site takes effect without
        /// reconnecting. A null client yields default(T) without logging, and so does any exception
        /// after HandleException has run. For bool results that means false, and for reference
        /// types null.
        /// </summary>
        private T CallWithTryCatch<T>(Func<ConfigurationClient, T> func, string logWhere, string logText, bool showError = true)
        {
            try
            {
                ConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                if (client != null)
                {
                    return func(client);
                }
                return default(T);
            }
            catch (Exception e)
            {
                HandleException(e, logWhere, logText, showError);
                return default(T);
            }
        }

        /// <summary>
        /// Unlike the generic overload, this one passes the client to func without a null check.
        /// Exceptions thrown inside func, including its own thrown errors, take the same logging
        /// path.
        /// </summary>
        private void CallWithTryCatch(Action<ConfigurationClient> func, string logWhere, string logText, bool showError = true)
        {
            try
            {
                ConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                func(client);
            }
            catch (Exception e)
            {
                HandleException(e, logWhere, logText, showError);
            }
        }

        /// <summary>
        /// Logging needs showError plus a non-empty location and text. The connected flag is
        /// cleared in every case, so even an unlogged failure forces a reconnect probe on the next
        /// EnsureConnected call.
        /// </summary>
        private void HandleException(Exception e, string logWhere, string logText, bool showError)
        {
            if (showError && !string.IsNullOrEmpty(logWhere) && !string.IsNullOrEmpty(logText))
            {
                string errorMessage = e.Message;
                if (e.InnerException != null)
                    errorMessage += System.Environment.NewLine + "InnerException: " + e.InnerException.Message;

                VideoOS.Platform.EnvironmentManager.Instance.Log(true, logWhere, logText + ": " + errorMessage);
            }
            IsConnected = false;
        }

        private bool IsConnected
        {
            get
            {
                return _connected;
            }
            // The value is compared and written under the lock, and the event is raised only after
            // this setter's lock is released. Because Monitor locks are reentrant, this setter
            // also works while EnsureConnected already holds _connectedLock. In that case the
            // event fires with the outer lock still held.
            set
            {
                bool toCallEvent = false;
                lock (_connectedLock)
                {
                    if (_connected != value)
                    {
                        _connected = value;
                        if (_connected)
                        {
                            VideoOS.Platform.EnvironmentManager.Instance.Log(false, "ServerStatus", "Connected to the event server.");
                        }
                        else
                        {
                            VideoOS.Platform.EnvironmentManager.Instance.Log(false, "ServerStatus", "Event server connection lost.");
                        }
                        toCallEvent = true;
                    }
                }
                if (toCallEvent && ConnectionStateChanged != null)
                    ConnectionStateChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// The second check inside the lock stops concurrent callers from each running Connect
        /// after one of them has already reconnected. The return value is the flag after the
        /// attempt.
        /// </summary>
        private bool EnsureConnected()
        {
            if (!IsConnected)
            {
                lock (_connectedLock)
                {
                    if (!IsConnected)
                    {
                        Connect();
                    }
                }
            }
            return IsConnected;
        }

        public GeneralSettings GetGeneralSettings(IGeminiRequestContext requestContext)
        {
            VerifyReadAccess(requestContext);
            if (!EnsureConnected())
                return null;
            return CallWithTryCatch(client =>
                {
                    GeneralSettings generalSettings = client.GetGeneralSettings();
                    return generalSettings;
                }, "GeneralSettings", "Failed to get general settings");
        }

        /// <summary>
        /// Skips EnsureConnected, so it runs even while the flag says disconnected. False means
        /// either no client or a caught exception.
        /// </summary>
        public bool SetGeneralSettings(IGeminiRequestContext requestContext, GeneralSettings settings)
        {
            VerifyWriteAccess(requestContext);
            return CallWithTryCatch(client =>
                {
                    client.SetGeneralSettings(settings);
                    return true;
                }, "GeneralSettings", "Failed to save general settings");
        }

        public EventRetentions GetEventRetentions(IGeminiRequestContext requestContext)
        {
            VerifyReadAccess(requestContext);
            if (!EnsureConnected())
                return null;
            return CallWithTryCatch(client =>
                {
                    // The null-conditional access makes a null response come back as null rather
                    // than throwing.
                    EventRetentions eventRetentions = client.GetEventRetention(new GetEventRetentionParams())?.EventRetentions;
                    return eventRetentions;
                }, "EventRetentions", "Failed to get event retentions");
        }

        public EventRetentions GetDefaultEventRetentions(IGeminiRequestContext requestContext)
        {
            VerifyReadAccess(requestContext);
            if (!EnsureConnected())
                return null;
            return CallWithTryCatch(client =>
                {
                    EventRetentions eventRetentions = client.GetDefaultEventRetention(new GetDefaultEventRetentionParams())?.EventRetentions;
                    return eventRetentions;
                }, "EventRetentions", "Failed to get default event retentions");
        }

        public AlarmDefinition[] GetAlarmDefinitions(IGeminiRequestContext requestContext)
        {
            VerifyReadAccess(requestContext);
            if (!EnsureConnected())
                return null;
            return CallWithTryCatch(client =>
                {
                    AlarmDefinition[] alarmDefinition = client.GetAlarmDefinitions();
                    return alarmDefinition;
                }, "ConfigAPI.AlarmDefinitions", "Failed to get alarm definitions");
        }

        public AlarmDefinition GetAlarmDefinition(IGeminiRequestContext requestContext, Guid id)
        {
            VerifyReadAccess(requestContext);
            if (!EnsureConnected())
                return null;
            return CallWithTryCatch(client =>
            {
                AlarmDefinition alarmDefinition = client.GetAlarmDefinition(id);
                return alarmDefinition;
            }, "ConfigAPI.AlarmDefinition", "Failed to get alarm definition");
        }

        /// <summary>
        /// A false result from UpdateAlarmDefinition is turned into an exception, so a rejected
        /// update is logged and clears the connected flag just like a transport failure. Nothing
        /// reaches the caller either way.
        /// </summary>
        public void SaveAlarmDefinition(IGeminiRequestContext requestContext, AlarmDefinition alarmDefinition)
        {
            VerifyWriteAccess(requestContext);
            CallWithTryCatch(client =>
                {
                    if (!client.UpdateAlarmDefinition(alarmDefinition))
                        throw new ArgumentException("Unable to update alarm definition");
                }, "AlarmDefinitions", "Failed to save alarm definition");
        }

        public AlarmDefinition CreateAlarmDefinition(IGeminiRequestContext requestContext, string name)
        {
            VerifyWriteAccess(requestContext);
            // The returned object is the locally built definition. Whatever CreateAlarmDefinition
            // returns is ignored, and null is returned only when no client is available or the
            // call throws.
            return CallWithTryCatch(client =>
                {
                    // New definitions get a fresh id, start enabled at high priority, and have an
                    // empty event type and no actions, so callers fill these in and save
                    // afterwards.
                    AlarmDefinition alarmDefinition = new AlarmDefinition
                    {
                        Id = Guid.NewGuid(),
                        Name = name,
                        Enabled = true,
                        Priority = AlarmDefinitionConstants.PriorityHigh,
                        EventType = "",
                        AlarmActions = new AlarmAction[] { }
                    };
                    client.CreateAlarmDefinition(alarmDefinition);
                    return alarmDefinition;
                }, "AlarmDefinitions", "Failed to create alarm definition");
        }

        public bool DeleteAlarmDefinition(IGeminiRequestContext requestContext, Guid id)
        {
            VerifyWriteAccess(requestContext);
            // Returns the server's own result. A missing client or an exception also gives false,
            // so false does not by itself mean the definition was absent.
            return CallWithTryCatch(client =>
                {
                    return client.DeleteAlarmDefinition(id);
                }, "AlarmDefinitions", "Failed to delete alarm definition");
        }

        public List<EventType> GetEventTypes(IGeminiRequestContext requestContext)
        {
            VerifyReadAccess(requestContext);
            if (!EnsureConnected())
                return null;
            return CallWithTryCatch(client =>
                {
                    // Event servers reporting a version below 3 get an empty list rather than
                    // null. That keeps "not supported" separate from null, which means
                    // disconnected or failed.
                    if (ServerReceiver.GetEventServerVersion(EnvironmentManager.Instance.CurrentSite.ServerId) >= 3)
                    {
                        return new List<EventType>(client.GetEventTypes());
                    }
                    else
                        return new List<EventType>();
                }, "ConfigurationManager", "Failed to get event types");
        }

        public List<EventType> GetEventTypes(IGeminiRequestContext requestContext, CultureInfo culture)
        {
            VerifyReadAccess(requestContext);
            if (!EnsureConnected())
                return null;
            return CallWithTryCatch(client =>
            {
                if (ServerReceiver.GetEventServerVersion(EnvironmentManager.Instance.CurrentSite.ServerId) >= 3)
                {
                    return new List<EventType>(client.GetEventTypes(culture));
                }
                else
                    return new List<EventType>();
            }, "ConfigurationManager", "Failed to get event types");
        }

        public List<EventTypeGroup> GetEventTypeGroups(IGeminiRequestContext requestContext, CultureInfo culture = null, bool replaceAccessControlCategories = false)
        {
            VerifyReadAccess(requestContext);
            if (!EnsureConnected())
                return null;
            return CallWithTryCatch(client =>
                {
                    // Swaps the requested culture onto the thread and keeps the previous one in
                    // the captured culture variable. Example: the caller passes fr-FR while the
                    // thread is en-US, so the thread becomes fr-FR, culture now holds en-US, and
                    // the finally block puts en-US back.
                    if (culture != null)
                    {
                        CultureInfo tempCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                        Thread.CurrentThread.CurrentUICulture = culture;
                        culture = tempCulture;
                    }
                    try
                    {
                        EventTypeGroup[] eventTypeGroup = client.GetEventTypeGroups();

                        // Only the first group carrying the category id is rewritten, in place on
                        // the returned objects. It gets the access control group id and a fixed
                        // English name.
                        if (replaceAccessControlCategories)
                        {
                            EventTypeGroup accessCat = eventTypeGroup.FirstOrDefault(group => group.ID == AlarmDefinitionConstants.AccessControlCategoryEventGroup);
                            if (accessCat != null)
                            {
                                accessCat.ID = AlarmDefinitionConstants.AccessControlEventGroup;
                                accessCat.Name = "Access Control Events";
                            }
                        }

                        return new List<EventTypeGroup>(eventTypeGroup);
                    }
                    finally
                    {
                        if (culture != null)
                            Thread.CurrentThread.CurrentUICulture = culture;
                    }
                },
                "ConfigurationManager", "Failed to get event type groups");
        }

        /// <summary>
        /// Any exception from the GetGeneralSettings probe counts as not connected. The probe's
        /// result is discarded because only reachability matters.
        /// </summary>
        public bool Connect()
        {
            // A host containing this marker string is treated as unreachable without contacting
            // any server.
            if (EnvironmentManager.Instance.CurrentSite.ServerId.Uri.Host.Contains("http://fakeaddress"))
            {
                IsConnected = false;
                return IsConnected;
            }
            try
            {
                _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId).GetGeneralSettings();
                IsConnected = true;
            }
            catch (Exception)
            {
                IsConnected = false;
            }
            return IsConnected;
        }

        #region helpers
        /// <summary>
        /// baseNameNum is a composite format string with one numeric placeholder. After every
        /// rename, the scan restarts over all items, because a numbered name can itself be taken.
        /// Example: with items "Alarm" and "Alarm 1" and a format of "Alarm {0}", the first pass
        /// moves to "Alarm 1", the second to "Alarm 2", and the third finds no match and returns
        /// "Alarm 2". A null items gives baseName unchanged, and matching is case-sensitive.
        /// </summary>
        public static string GetUniqueItemName(string baseName, string baseNameNum, IEnumerable<Item> items)
        {
            int count = 0;
            string newName = baseName;
            bool ok = true;
            while (ok)
            {
                ok = false;
                if (items != null)
                    foreach (Item item in items)
                    {
                        if (item.Name.Equals(newName))
                        {
                            ok = true;
                            newName = String.Format(CultureInfo.InvariantCulture, baseNameNum, ++count);
                            break;
                        }
                    }
            }
            return newName;
        }

        /// <summary>
        /// Both permission checks run before any connection work and outside CallWithTryCatch.
        /// Whatever CheckOverallPermission raises therefore reaches the caller instead of being
        /// logged and turned into a default result.
        /// </summary>
        private static void VerifyReadAccess(IGeminiRequestContext requestContext)
        {
            requestContext.GetSecurityManagerService().CheckOverallPermission(requestContext, SecurityNamespaceIdentifier.Alarms, "GENERIC_READ");
        }

        private static void VerifyWriteAccess(IGeminiRequestContext requestContext)
        {
            requestContext.GetSecurityManagerService().CheckOverallPermission(requestContext, SecurityNamespaceIdentifier.Alarms, "GENERIC_WRITE");
        }

        #endregion

        #region Alarm Data Settings
        public AlarmDataSettings GetAlarmDataSettings(IGeminiRequestContext requestContext)
        {
            VerifyReadAccess(requestContext);
            // No EnsureConnected guard here, so it always attempts the call through
            // CallWithTryCatch.
            return CallWithTryCatch(client =>
            {
                AlarmDataSettings alarmDataSettings = client.GetAlarmDataSettings();
                return alarmDataSettings;
            }, "AlarmDataSettings", "Failed to get alarm data settings");
        }
        #endregion

        #region Map Functionality
        /// <summary>
        /// Passed as the type filter to GetAllObjectsContaining.
        /// </summary>
        readonly Guid MAP_TYPE = new Guid("da39f4ca-20fc-48ab-82cf-8508bbb7e67a");

        /// <summary>
        /// Works against the master site, not the current site, with a new map client manager per
        /// call. Failures return an empty dictionary rather than null, and they also clear the
        /// event server connected flag.
        /// </summary>
        public Dictionary<string, MapUpdateData> GetMapList(IGeminiRequestContext requestContext)
        {
            VerifyReadAccess(requestContext);
            try
            {
                MapClientManager mapClientManager = new MapClientManager();
                MapClient mapClient = mapClientManager.GetMapClient(EnvironmentManager.Instance.MasterSite.ServerId);

                SimpleVisualElement[] mapsInfo = mapClient.GetAllObjectsContaining(MAP_TYPE, null);
                Dictionary<string, MapUpdateData> mapList = new Dictionary<string, MapUpdateData>();
                foreach (var map in mapsInfo)
                {
                    // Entries without a usable id are skipped instead of failing the whole list.
                    if (map == null || map.Id == null || string.IsNullOrWhiteSpace(map.Id.ID))
                        continue;
                    string mapId = map.Id.ID;


                    // An empty server id is accepted as local. Any other id must match the master
                    // site, so maps owned by other servers are left out.
                    if (!map.Id.ServerID.Equals(Guid.Empty) && !map.Id.ServerID.Equals(EnvironmentManager.Instance.MasterSite.ServerId.Id))
                    {
                        continue;
                    }

                    // When several objects share an id, the first one seen supplies the name.
                    if (!mapList.ContainsKey(mapId))
                    {
                        mapList.Add(mapId, new MapUpdateData() { Id = mapId, Name = map.Name, ServerId = EnvironmentManager.Instance.MasterSite.ServerId, ServerOrder = 1 });
                    }
                }
                // Both the manager and the client are closed only on the successful path.
                mapClientManager.Close();
                ((AbstractClient)mapClient).Close();
                return mapList;
            }
            catch (Exception exc)
            {
                HandleException(exc, "AlarmDefinitionConfigurationManager", exc.Message, true);
                return new Dictionary<string, MapUpdateData>();
            }
        }
        #endregion
    }

    /// <summary>
    /// Describes one map for display, always attributed to the master site with ServerOrder 1.
    /// </summary>
    public class MapUpdateData
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public ServerId ServerId { get; set; }
        public int ServerOrder { get; set; }
        /// <summary>
        /// Shows only the name. A null Name formats as an empty string.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}", Name);
        }
    }
}
