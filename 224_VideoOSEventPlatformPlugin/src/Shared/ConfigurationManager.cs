/*
 * Acts as the single process-wide gateway between the plugin and the event server's configuration
 * service. Each operation asks a shared client manager for the configuration client of the current
 * site's server, calls it, and converts between the service's data contracts and the plugin's
 * admin item types. All operations share one connection flag. Only Connect sets it to true, by
 * probing the server, and most caught exceptions set it back to false, which raises
 * ConnectionStateChanged on a real transition. Several read methods return null at once while the
 * flag is false, so Connect must succeed before they yield data. Failures of the server calls
 * become log entries, often an error dialog, and a null, false or empty result rather than a
 * thrown exception.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.Central.ClientControl.ServerInformationProvider;
using VideoOS.Event.PlatformPlugin.ConfigurationClient;
using VideoOS.Event.PlatformPlugin.Admin;
using VideoOS.Event.PlatformPlugin.Resources.Strings;
using VideoOS.Management.Library;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Util;
using VideoOS.Central.Util;

namespace VideoOS.Event.PlatformPlugin.Shared
{
    #region ConfigurationManager

    /// <summary>
    /// The main access point for accessing configuration from the plugin.
    /// This class holds a ConfigurationClient instance, that wraps all communication to and from the event server.
    /// </summary>
    public class ConfigurationManager
    {
        const int _bindingValue = 500000000;
        const int _maxItems = 1000000;

        /// <summary>
        /// The one shared object, created on first access to Instance and guarded by _instanceLock
        /// while it is being created.
        /// </summary>
        static ConfigurationManager _instance = null;
        static readonly object _instanceLock = new object();

        /// <summary>
        /// Hands out configuration clients keyed by server id. Every operation asks it again for
        /// the current site's server, so whichever site is current at the moment of the call
        /// decides which server is contacted.
        /// </summary>
        ConfigurationClientManager _clientManager = new ConfigurationClientManager();

        /// <summary>
        /// Connection flag read by the gated read methods and by Connect. It is changed only
        /// through the IsConnected setter, so that every transition is logged and announced.
        /// </summary>
        bool _connected = false;
        object _connectedLock = new object();

        /// <summary>
        /// Raised after IsConnected flips between true and false, on the thread that caused the
        /// change. Setting the flag to the value it already has does not raise it.
        /// </summary>
        internal event EventHandler ConnectionStateChanged;

        /// <summary>
        /// The constructor has no access modifier and is therefore private, so callers must go
        /// through Instance.
        /// </summary>
        ConfigurationManager()
        {
        }

        /// <summary>
        /// Delegates shutdown of the server clients to the client manager.
        /// </summary>
        internal void Close()
        {
            _clientManager.Close();
        }

        /// <summary>
        /// Singleton
        /// </summary>
        public static ConfigurationManager Instance
        {
            get
            {
                // Double-checked creation. The outer test skips the lock once the object exists,
                // and the inner test stops a second thread that was waiting on the lock from
                // creating another instance.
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
        /// Check if the singleton is instantiated
        /// </summary>
        public static bool HasInstance
        {
            // Reports whether Instance has been used yet, without creating the object as a side
            // effect.
            get
            {
                if (_instance != null)
                    return true;
                else
                    return false;
            }
        }

        public bool IsConnected
        {
            get
            {
                return _connected;
            }
            // Only a real change logs a status line and raises ConnectionStateChanged. For
            // example, when two failing calls in a row each set false, only the first one logs and
            // notifies.
            private set
            {
                bool changed = false;
                lock (_connectedLock)  // always enter this lock and then set changed, to minimize severity of race conditions
                {
                    if (_connected != value)
                    {
                        _connected = value;
                        if (_connected)
                        {
                            EnvironmentManager.Instance.Log(false, "ServerStaus", "Connected to the event server.");
                        }
                        else
                        {
                            EnvironmentManager.Instance.Log(false, "ServerStaus", "Event server connection lost.");
                        }
                        changed = true;
                    }
                }
                // The event is raised after the lock has been released, so handlers run without
                // _connectedLock held.
                if (changed)
                {
                    if (ConnectionStateChanged != null)
                    {
                        ConnectionStateChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Returns null without contacting the server while disconnected. It also returns null when
        /// no client is available or when the server returns no settings. Otherwise the server's
        /// settings are wrapped in a GeneralSettingsItem.
        /// </summary>
        internal GeneralSettingsItem GetGeneralSettings()
        {
            if (IsConnected)
            {
                try
                {
                    IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                    // A null client skips straight to the final return null and does not touch the
                    // connection flag.
                    if (client != null)
                    {
                        VideoOS.Event.PlatformPlugin.ConfigurationClient.GeneralSettings settings = client.GetGeneralSettings();
                        if (settings != null)
                            return new GeneralSettingsItem(settings);
                        else
                            return null;
                    }
                }
                catch (Exception e)
                {
                    // The log text holds the exception message plus, when present, the inner
                    // exception's message on a new line. Only one level of inner exception is
                    // included.
                    String description = e.Message;
                    if (e.InnerException != null)
                        description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                    EnvironmentManager.Instance.Log(true, "GeneralSettings", "Failed to get general settings: " + description);

                    // A failure here marks the connection lost, so the later gated reads return
                    // null until Connect succeeds again.
                    IsConnected = false;
                }
            }
            return null;
        }

        /// <summary>
        /// Set general settings
        /// </summary>
        internal bool SetGeneralSettings(VideoOS.Event.PlatformPlugin.Admin.GeneralSettingsItem settingsItem)
        {
            // Converts the item back to the service contract and sends it without checking
            // IsConnected. True means the call returned without throwing. False means it threw,
            // was logged without a dialog, and the connection was marked lost.
            try
            {
                IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                client.SetGeneralSettings(settingsItem.ToGeneralSettings());
                return true;
            }
            catch (Exception e)
            {
                String description = e.Message;
                if (e.InnerException != null)
                    description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                EnvironmentManager.Instance.Log(true, "GeneralSettings", "Failed to save general settings: " + description);

                IsConnected = false;
                return false;
            }
        }

        /// <summary>
        /// showError controls only the log entry and the dialog; the connection is marked lost on
        /// any failure either way.
        /// </summary>
        internal SoundConfigurationItem[] GetSoundConfiguration(bool showError)
        {
            SoundConfigurationItem[] soundConfigurationItems;

            try
            {
                IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                soundConfigurationItems = client.GetSoundConfiguration();
            }
            catch (Exception e)
            {
                if (showError)
                {
                    String description = e.Message;
                    if (e.InnerException != null)
                        description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                    EnvironmentManager.Instance.Log(true, "Sound configuration", "Failed to get sound configuration: " + description);
                    EnvironmentManager.Instance.ExceptionDialog(StringResources.SoundConfiguration, new Exception(StringResources.GetSoundConfigurationError));
                }
                IsConnected = false;
                // On failure the server part becomes an empty array, so callers still receive the
                // five built-in system sounds and never null.
                soundConfigurationItems = new SoundConfigurationItem[0];
            }

            /// Returned array is a result of appending the event server configuration items with the 5 default sounds.
            List<SoundConfigurationItem> soundConfigurationList = new List<SoundConfigurationItem>();

            // Built-in entries come first in a fixed order. A server returning two sounds
            // therefore yields seven items, with the server's two at indices 5 and 6.
            SoundConfigurationItem soundAsterisk = new SoundConfigurationItem();
            soundAsterisk.Name = StringResources.SystemSound_Asterisk;
            soundAsterisk.Id = Constants.SoundNotification_Asterisk;
            soundConfigurationList.Add(soundAsterisk);

            SoundConfigurationItem soundBeep = new SoundConfigurationItem();
            soundBeep.Name = StringResources.SystemSound_Beep;
            soundBeep.Id = Constants.SoundNotification_Beep;
            soundConfigurationList.Add(soundBeep);

            SoundConfigurationItem soundExclamation = new SoundConfigurationItem();
            soundExclamation.Name = StringResources.SystemSound_Exclamation;
            soundExclamation.Id = Constants.SoundNotification_Exclamation;
            soundConfigurationList.Add(soundExclamation);

            SoundConfigurationItem soundHand = new SoundConfigurationItem();
            soundHand.Name = StringResources.SystemSound_Hand;
            soundHand.Id = Constants.SoundNotification_Hand;
            soundConfigurationList.Add(soundHand);

            SoundConfigurationItem soundQuestion = new SoundConfigurationItem();
            soundQuestion.Name = StringResources.SystemSound_Question;
            soundQuestion.Id = Constants.SoundNotification_Question;
            soundConfigurationList.Add(soundQuestion);

            // AddRange keeps the server's order after the built-ins. Nothing is filtered between
            // the two groups.
            soundConfigurationList.AddRange(soundConfigurationItems);

            return soundConfigurationList.ToArray();
        }

        /// <summary>
        /// Passes the server's own true or false through. False is also returned when the call
        /// throws, after logging, a dialog and marking the connection lost. Callers therefore
        /// cannot tell the two cases apart from the return value alone.
        /// </summary>
        internal bool UploadSound(SoundDataItem soundData)
        {
            try
            {
                IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                return client.UploadSound(soundData);
            }
            catch (Exception e)
            {
                String description = e.Message;
                if (e.InnerException != null)
                    description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                EnvironmentManager.Instance.Log(true, "Sound configuration", "Failed to upload sound: " + description);
                EnvironmentManager.Instance.ExceptionDialog(StringResources.SoundConfiguration, new Exception(StringResources.UploadSoundError));
                IsConnected = false;
                return false;
            }
        }

        /// <summary>
        /// Follows the same pattern as UploadSound: the server's result on success, or false with a
        /// log entry, a dialog and a lost connection on failure.
        /// </summary>
        internal bool DeleteSound(Guid id)
        {
            try
            {
                IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                return client.DeleteSound(id);
            }
            catch (Exception e)
            {
                String description = e.Message;
                if (e.InnerException != null)
                    description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                EnvironmentManager.Instance.Log(true, "Sound configuration", "Failed to upload sound: " + description);
                EnvironmentManager.Instance.ExceptionDialog(StringResources.SoundConfiguration, new Exception(StringResources.UploadSoundError));
                IsConnected = false;
                return false;
            }
        }

        /// <summary>
        /// Returns whatever the server returns. After a failure it returns null, once the failure
        /// has been logged, shown and the connection marked lost.
        /// </summary>
        internal SoundDataItem DownloadSound(Guid id)
        {
            try
            {
                IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                return client.DownloadSound(id);
            }
            catch (Exception e)
            {
                String description = e.Message;
                if (e.InnerException != null)
                    description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                EnvironmentManager.Instance.Log(true, "Sound configuration", "Failed to download sound: " + description);
                EnvironmentManager.Instance.ExceptionDialog(StringResources.SoundConfiguration, new Exception(StringResources.DownloadSoundError));
                IsConnected = false;
                return null;
            }
        }

        /// <summary>
        /// Get priority/sound mappings
        /// </summary>
        internal Tuple<Guid, Guid>[] GetPrioritySoundMappings(bool showError)
        {
            // Each mapping is a pair of Guids exactly as the server returns them. Null is returned
            // on any failure, whether or not showError asks for the log entry and the dialog.
            try
            {
                IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                return client.GetPrioritySoundMappings();
            }
            catch (Exception e)
            {
                if (showError)
                {
                    String description = e.Message;
                    if (e.InnerException != null)
                        description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                    EnvironmentManager.Instance.Log(true, "Sound configuration", "Failed to get priority/sound mappings: " + description);
                    EnvironmentManager.Instance.ExceptionDialog(StringResources.SoundConfiguration, new Exception(StringResources.GetPrioritySoundError));
                    IsConnected = false;
                }
            }
            return null;
        }

        /// <summary>
        /// Set priority/sound settings
        /// </summary>
        internal void SetPrioritySoundMappings(Tuple<Guid, Guid>[] mappings)
        {
            // Returns nothing, so callers can see a failure only through the log, the dialog and
            // IsConnected becoming false.
            try
            {
                IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                client.SetPrioritySoundMappings(mappings);
            }
            catch (Exception e)
            {
                String description = e.Message;
                if (e.InnerException != null)
                    description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                EnvironmentManager.Instance.Log(true, "Sound configuration", "Failed to set priority/sound mappings: " + description);
                EnvironmentManager.Instance.ExceptionDialog(StringResources.SoundConfiguration, new Exception(StringResources.SetPrioritySoundError));
                IsConnected = false;
            }
        }

        /// <summary>
        /// Builds a dictionary keyed by each item's FQID.ObjectId. A null array from the server
        /// gives an empty dictionary, while a null result means disconnected or failed.
        /// </summary>
        internal Dictionary<Guid, VideoOS.Event.PlatformPlugin.Admin.AlarmDefItem> GetAlarmDefinitions()
        {
            if (IsConnected)
            {
                try
                {
                    IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                    VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmDefinition[] alarmDefinitions = client.GetAlarmDefinitions();
                    Dictionary<Guid, VideoOS.Event.PlatformPlugin.Admin.AlarmDefItem> result = new Dictionary<Guid, VideoOS.Event.PlatformPlugin.Admin.AlarmDefItem>();
                    if (alarmDefinitions != null)
                    {
                        foreach (VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmDefinition alarmDefinition in alarmDefinitions)
                        {
                            VideoOS.Event.PlatformPlugin.Admin.AlarmDefItem item = new VideoOS.Event.PlatformPlugin.Admin.AlarmDefItem(alarmDefinition);
                            // Dictionary.Add throws on a repeated id, which lands in the catch
                            // block. The partial result is then discarded, null is returned and
                            // the connection is marked lost.
                            result.Add(item.FQID.ObjectId, item);
                        }
                    }
                    return result;
                }
                catch (Exception e)
                {
                    String description = e.Message;
                    if (e.InnerException != null)
                        description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                    EnvironmentManager.Instance.Log(true, "AlarmDefinitions", "Failed to get alarm definitions: " + description);
                    IsConnected = false;
                }
            }
            return null;
        }

        /// <summary>
        /// There are two failure paths. A false reply from UpdateAlarmDefinition only shows the
        /// dialog and leaves the log and the connection flag untouched. An exception also logs and
        /// marks the connection lost. A null client does nothing.
        /// </summary>
        internal void SaveAlarmDefinition(VideoOS.Event.PlatformPlugin.Admin.AlarmDefItem alarmDefItem)
        {
            try
            {
                IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                if (client != null)
                {
                    VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmDefinition alarmDefinition = alarmDefItem.ToAlarmDefinition();
                    if (!client.UpdateAlarmDefinition(alarmDefinition))
                    {
                        EnvironmentManager.Instance.ExceptionDialog(StringResources.AlarmDefinitionCaption, new Exception(StringResources.SaveAlarmDefinitionError));
                    }
                }
            }
            catch (Exception e)
            {
                String description = e.Message;
                if (e.InnerException != null)
                    description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                EnvironmentManager.Instance.Log(true, "AlarmDefinitions", "Failed to save alarm definition: " + description);
                EnvironmentManager.Instance.ExceptionDialog(StringResources.AlarmDefinitionCaption, new Exception(StringResources.SaveAlarmDefinitionError));
                IsConnected = false;
            }
        }

        internal VideoOS.Event.PlatformPlugin.Admin.AlarmDefItem CreateAlarmDefinition(string name)
        {
            try
            {
                IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                if (client != null)
                {
                    // The new definition gets a fresh Guid, is enabled, has high priority, an
                    // empty event type and no actions. The same local object is wrapped in the
                    // returned AlarmDefItem after the server call; it is not read back from the
                    // server.
                    VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmDefinition alarmDefinition = new VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmDefinition
                    {
                        Id = Guid.NewGuid(),
                        Name = name,
                        Enabled = true,
                        Priority = VideoOS.Central.Util.Constants.PriorityHigh,
                        EventType = "",
                        AlarmActions = new VideoOS.Event.PlatformPlugin.ConfigurationClient.AlarmAction[0],
                    };
                    client.CreateAlarmDefinition(alarmDefinition);

                    return new VideoOS.Event.PlatformPlugin.Admin.AlarmDefItem(alarmDefinition);
                }
            }
            catch (Exception e)
            {
                String description = e.Message;
                if (e.InnerException != null)
                    description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                EnvironmentManager.Instance.Log(true, "AlarmDefinitions", "Failed to create alarm definition: " + description);
                EnvironmentManager.Instance.ExceptionDialog(StringResources.AlarmDefinitionCaption, new Exception(StringResources.CreateAlarmDefinitionError));
                IsConnected = false;
            }
            // Reached when no client is available or after a logged failure.
            return null;
        }

        /// <summary>
        /// Does nothing when no client is available. An exception is logged, shown in a dialog and
        /// marks the connection lost.
        /// </summary>
        internal void DeleteAlarmDefinition(Guid id)
        {
            try
            {
                IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                if (client != null)
                {
                    client.DeleteAlarmDefinition(id);
                }
            }
            catch (Exception e)
            {
                String description = e.Message;
                if (e.InnerException != null)
                    description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                EnvironmentManager.Instance.Log(true, "AlarmDefinitions", "Failed to delete alarm definition: " + description);
                EnvironmentManager.Instance.ExceptionDialog(StringResources.AlarmDefinitionCaption, new Exception(StringResources.DeleteAlarmDefinitionError));
                IsConnected = false;
            }
        }

        /// <summary>
        /// When the server reports an EventServerVersion below 3, the method returns an empty list
        /// without making the request. That keeps this case separate from null, which means
        /// disconnected, no client, or a failed call.
        /// </summary>
        internal List<VideoOS.Event.PlatformPlugin.ConfigurationClient.EventType> GetEventTypes()
        {
            if (IsConnected)
            {
                try
                {
                    IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                    if (client != null)
                    {
                        if (client.EventServerVersion >= 3)
                        {
                            VideoOS.Event.PlatformPlugin.ConfigurationClient.EventType[] eventTypes = client.GetEventTypes();
                            return new List<VideoOS.Event.PlatformPlugin.ConfigurationClient.EventType>(eventTypes);
                        }
                        else
                            return new List<VideoOS.Event.PlatformPlugin.ConfigurationClient.EventType>();
                    }
                }
                catch (Exception e)
                {
                    String description = e.Message;
                    if (e.InnerException != null)
                        description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                    EnvironmentManager.Instance.Log(true, "ConfigurationManager", "Failed to get event types: " + description);

                    IsConnected = false;
                }
            }
            return null;
        }

        /// <summary>
        /// Same flow as the parameterless overload, except that the culture is handed to the
        /// client's GetEventTypes call.
        /// </summary>
        internal List<VideoOS.Event.PlatformPlugin.ConfigurationClient.EventType> GetEventTypes(global::System.Globalization.CultureInfo culture)
        {
            if (IsConnected)
            {
                try
                {
                    IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                    if (client != null)
                    {
                        if (client.EventServerVersion >= 3)
                        {
                            VideoOS.Event.PlatformPlugin.ConfigurationClient.EventType[] eventTypes = client.GetEventTypes(culture);
                            return new List<VideoOS.Event.PlatformPlugin.ConfigurationClient.EventType>(eventTypes);
                        }
                        else
                            return new List<VideoOS.Event.PlatformPlugin.ConfigurationClient.EventType>();
                    }
                }
                catch (Exception e)
                {
                    String description = e.Message;
                    if (e.InnerException != null)
                        description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                    EnvironmentManager.Instance.Log(true, "ConfigurationManager", "Failed to get event types: " + description);

                    IsConnected = false;
                }
            }
            return null;
        }

        /// <summary>
        /// A null client or a null array from the server throws inside the try, either at the call
        /// or in the List constructor. Either case ends as a logged failure, a lost connection and
        /// a null result.
        /// </summary>
        internal List<VideoOS.Event.PlatformPlugin.ConfigurationClient.EventTypeGroup> GetEventTypeGroups()
        {
            if (IsConnected)
            {
                try
                {
                    IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                    VideoOS.Event.PlatformPlugin.ConfigurationClient.EventTypeGroup[] eventTypeGroups = client.GetEventTypeGroups();
                    return new List<VideoOS.Event.PlatformPlugin.ConfigurationClient.EventTypeGroup>(eventTypeGroups);
                }
                catch (Exception e)
                {
                    String description = e.Message;
                    if (e.InnerException != null)
                        description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                    EnvironmentManager.Instance.Log(true, "ConfigurationManager", "Failed to get event type groups: " + description);

                    IsConnected = false;
                }
            }
            return null;
        }

        /// <summary>
        /// Keyed by the definition's Id, and a null array gives an empty dictionary. A repeated Id
        /// makes Add throw, which turns the whole call into a logged failure that returns null and
        /// marks the connection lost.
        /// </summary>
        internal Dictionary<Guid, TimeProfileItem> GetTimeProfiles()
        {
            if (IsConnected)
            {
                try
                {
                    IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                    TimeProfileDefinition[] timeProfiles = client.GetTimeProfileDefinitions();
                    Dictionary<Guid, TimeProfileItem> result = new Dictionary<Guid, TimeProfileItem>();
                    if (timeProfiles != null)
                    {
                        foreach (TimeProfileDefinition timeProfileDefinition in timeProfiles)
                        {
                            TimeProfileItem item = new TimeProfileItem(timeProfileDefinition);
                            result.Add(timeProfileDefinition.Id, item);
                        }
                    }
                    return result;
                }
                catch (Exception e)
                {
                    String description = e.Message;
                    if (e.InnerException != null)
                        description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                    EnvironmentManager.Instance.Log(true, "TimeProfiles", "Failed to get timeprofiles: " + description);
                    IsConnected = false;
                }
            }
            return null;
        }

        /// <summary>
        /// Only the item's object id, name, description, definition and path are copied into the
        /// new contract object that is sent to the server.
        /// </summary>
        internal void SaveTimeProfileDefinition(TimeProfileItem timeProfileItem)
        {
            try
            {
                IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                if (client != null)
                {
                    TimeProfileDefinition timeProfileDefinition = new TimeProfileDefinition();
                    timeProfileDefinition.Id = timeProfileItem.FQID.ObjectId;
                    timeProfileDefinition.Name = timeProfileItem.Name;
                    timeProfileDefinition.Description = timeProfileItem.Description;
                    timeProfileDefinition.Definition = timeProfileItem.Definition;
                    timeProfileDefinition.Path = timeProfileItem.Path;

                    // A false reply only shows the dialog. Exceptions additionally log and mark
                    // the connection lost.
                    if (!client.UpdateTimeProfileDefinition(timeProfileDefinition))
                    {
                        EnvironmentManager.Instance.ExceptionDialog(StringResources.TimeProfileCaption, new Exception(StringResources.SaveTimeProfileError));
                    }
                }
            }
            catch (Exception e)
            {
                String description = e.Message;
                if (e.InnerException != null)
                    description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                EnvironmentManager.Instance.Log(true, "TimeProfiles", "Failed to save timeprofile: " + description);
                EnvironmentManager.Instance.ExceptionDialog(StringResources.TimeProfileCaption, new Exception(StringResources.SaveTimeProfileError));
                IsConnected = false;
            }
        }

        /// <summary>
        /// Starts the profile with a fresh Guid and an empty description, definition and path, then
        /// creates it on the server. It returns a TimeProfileItem around the local object, typed as
        /// the base Item. Null means no client or a failure.
        /// </summary>
        internal VideoOS.Platform.Item CreateTimeProfileDefinition(string name)
        {
            try
            {
                IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                if (client != null)
                {
                    TimeProfileDefinition timeProfileDefinition = new TimeProfileDefinition
                    {
                        Id = Guid.NewGuid(),
                        Name = name,
                        Description = "",
                        Definition = "",
                        Path = ""
                    };
                    client.CreateTimeProfileDefinition(timeProfileDefinition);
                    return new TimeProfileItem(timeProfileDefinition);
                }
            }
            catch (Exception e)
            {
                String description = e.Message;
                if (e.InnerException != null)
                    description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                EnvironmentManager.Instance.Log(true, "TimeProfiles", "Failed to create timeprofile: " + description);
                EnvironmentManager.Instance.ExceptionDialog(StringResources.TimeProfileCaption, new Exception(StringResources.CreateTimeProfileError));
                IsConnected = false;
            }
            return null;
        }

        /// <summary>
        /// Follows the same pattern as DeleteAlarmDefinition, reported under the time profile
        /// caption and messages.
        /// </summary>
        internal void DeleteTimeProfileDefinition(Guid id)
        {
            try
            {
                IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                if (client != null)
                {
                    client.DeleteTimeProfileDefinition(id);
                }
            }
            catch (Exception e)
            {
                String description = e.Message;
                if (e.InnerException != null)
                    description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                EnvironmentManager.Instance.Log(true, "TimeProfiles", "Failed to delete timeprofile: " + description);
                EnvironmentManager.Instance.ExceptionDialog(StringResources.TimeProfileCaption, new Exception(StringResources.DeleteTimeProfileError));
                IsConnected = false;
            }
        }

        /// <summary>
        /// The only place that sets the flag to true. A GetGeneralSettings call, whose result is
        /// discarded, serves as a probe. Any exception from it, including one caused by a null
        /// client, leaves the flag false. Apart from the setter's transition message, nothing is
        /// logged or shown.
        /// </summary>
        internal bool Connect()
        {
            try
            {
                IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                client.GetGeneralSettings();
                IsConnected = true;
            }
            catch (Exception)
            {
                IsConnected = false;
            }
            return IsConnected;
        }

        /// <summary>
        /// Get a name that is not used by any of the items
        /// </summary>
        /// <param name="baseName"></param>
        /// <param name="baseNameNum"></param>
        /// <param name="items"></param>
        internal String GetUniqueItemName(String baseName, String baseNameNum, IEnumerable<VideoOS.Platform.Item> items)
        {
            // Each rename restarts the scan from the first item, so the order of the items does
            // not matter. Example with baseName "Alarm", baseNameNum "Alarm {0}" and existing
            // names "Alarm 1" and "Alarm". The first pass hits "Alarm" and tries "Alarm 1". The
            // second pass hits "Alarm 1" and tries "Alarm 2". The third pass finds no match and
            // returns "Alarm 2".
            int i = 0;
            String newName = baseName;
            bool changed = true;
            while (changed)
            {
                changed = false;
                // With null items nothing can clash, and baseName comes back unchanged. Names are
                // compared with String.Equals, so the comparison is case-sensitive.
                if (items != null)
                {
                    foreach (VideoOS.Platform.Item item in items)
                    {
                        if (item.Name.Equals(newName))
                        {
                            changed = true;
                            // i only grows, so suffixes are tried as 1, 2, 3 and so on, and the
                            // first free one is returned.
                            newName = String.Format(baseNameNum, (++i));
                            break;
                        }
                    }
                }
            }
            return newName;
        }

        /// <summary>
        /// Generate the 'All <T>' item depending on the kind
        /// </summary>
        /// <param name="kind"></param>
        internal VideoOS.Platform.Item GetAllItem(Guid kind)
        {
            // Built-in kinds map to fixed localized names. Any other kind is looked up among the
            // plugin item nodes. It gets a name only when its node exists and is selectable,
            // formatted with the node's plural name. A missing or empty name yields null.
            String name = null;
            if (kind == VideoOS.Platform.Kind.Server)
            {
                name = StringResources.AllServers;
            }
            else if (kind == VideoOS.Platform.Kind.Camera)
            {
                name = StringResources.AllCameras;
            }
            else if (kind == VideoOS.Platform.Kind.TriggerEvent)
            {
                name = StringResources.AllEvents;
            }
            else if (kind == VideoOS.Platform.Kind.InputEvent)
            {
                name = StringResources.AllInputs;
            }
            else if (kind == VideoOS.Platform.Kind.Output)
            {
                name = StringResources.AllOutputs;
            }
            else if (kind == VideoOS.Platform.Kind.Speaker)
            {
                name = StringResources.AllSpeakers;
            }
            else if (kind == VideoOS.Platform.Kind.Microphone)
            {
                name = StringResources.AllMicrophones;
            }
            else if (kind == VideoOS.Platform.Kind.Matrix)
            {
                name = StringResources.AllMatrix;
            }
            else if (kind == VideoOS.Platform.Kind.Alert)
            {
                name = StringResources.AllAlerts;
            }
            else
            {
                // Search plugins
                ItemNode itemNode = PluginManager.GetItemNode(kind);
                if (itemNode != null && itemNode.Selectable)
                {
                    name = string.Format(StringResources.AllPluginKinds, itemNode.NameMultiple);
                }
            }

            if (!string.IsNullOrEmpty(name))
            {
                // The returned item's FQID carries the requested kind, and the item is flagged so
                // that its children load lazily.
                ServerId sid = new ServerId("XP", "", 0, Guid.Empty);
                FQID fqid = new FQID(sid, Guid.Empty, Guid.Empty, FolderType.No, kind);

                Item item = new Item(fqid, name);
                item.HasChildren = HasChildren.LazyLoaded;

                return item;
            }
            return null;
        }

        #region AlarmDataSettings
        /// <summary>
        /// Fills a new item from two server calls: the alarm data settings first, then the
        /// priority/sound mappings. Each server array is copied into a new list. A null Priorities,
        /// States, Categories or ListColumns array, or a failure of either call, ends in the catch
        /// block and returns null.
        /// </summary>
        internal AlarmDataSettingsItem GetAlarmDataSettings(bool showError)
        {
            try
            {
                AlarmDataSettingsItem item = new AlarmDataSettingsItem();
                IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                ConfigurationClient.AlarmDataSettings settings = client.GetAlarmDataSettings();
                item.Priorities = new List<ConfigurationClient.AlarmPriority>(settings.Priorities);
                item.States = new List<ConfigurationClient.AlarmState>(settings.States);
                item.Categories = new List<ConfigurationClient.AlarmCategory>(settings.Categories);
                item.ListColumns = new List<ConfigurationClient.AlarmListColumn>(settings.ListColumns);
                // ReasonCodes is assigned only when the server sends an array. Otherwise it keeps
                // whatever the new item started with.
                if (settings.ReasonCodes != null)
                {
                    item.ReasonCodes = new List<string>(settings.ReasonCodes);
                }
                item.ReasonCodeEnabled = settings.ReasonCodeEnabled;

                item.PrioritySoundMappings = new List<Tuple<Guid, Guid>>(client.GetPrioritySoundMappings());

                return item;
            }
            catch (Exception e)
            {
                if (showError)
                {
                    String description = e.Message;
                    if (e.InnerException != null)
                        description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                    EnvironmentManager.Instance.Log(true, "AlarmDataSettings", "Failed to get alarm data settings: " + description);
                    EnvironmentManager.Instance.ExceptionDialog(StringResources.AlarmDataSettingsConfiguration, new Exception(StringResources.GetAlarmDataSettingsError));
                    IsConnected = false;
                }
            }
            return null;
        }

        /// <summary>
        /// Sends the settings and then the priority/sound mappings as two separate calls. If the
        /// first succeeds and the second throws, the settings stay saved on the server but false is
        /// returned. A null list on the item makes ToArray throw and takes the same failure path.
        /// </summary>
        internal bool SetAlarmDataSettings(AlarmDataSettingsItem settingsItem)
        {
            try
            {
                IConfigurationClient client = _clientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);
                var settings = new ConfigurationClient.AlarmDataSettings();

                settings.Priorities = settingsItem.Priorities.ToArray();
                settings.States = settingsItem.States.ToArray();
                settings.Categories = settingsItem.Categories.ToArray();
                settings.ListColumns = settingsItem.ListColumns.ToArray();
                settings.ReasonCodes = settingsItem.ReasonCodes.ToArray();
                settings.ReasonCodeEnabled = settingsItem.ReasonCodeEnabled;

                client.SetAlarmDataSettings(settings);

                client.SetPrioritySoundMappings(settingsItem.PrioritySoundMappings.ToArray());
                return true;
            }
            catch (Exception e)
            {
                String description = e.Message;
                if (e.InnerException != null)
                    description = description + Environment.NewLine + "InnerException: " + e.InnerException.Message;
                EnvironmentManager.Instance.Log(true, "AlarmDataSettings", "Failed to set alarm data settings: " + description);
                EnvironmentManager.Instance.ExceptionDialog(StringResources.AlarmDataSettingsConfiguration, new Exception(StringResources.SetAlarmDataSettingsError));

                IsConnected = false;
            }
            // Reached only after the catch block, because success returns true inside the try.
            return false;
        }
        #endregion

    }
    #endregion
}
