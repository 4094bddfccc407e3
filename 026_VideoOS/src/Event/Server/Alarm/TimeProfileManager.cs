/*
 * Holds the time profiles loaded from the "timeprofiles" configuration section and also evaluates
 * time profiles fetched from the management server, so that ActiveNow can answer for either kind.
 * LoadConfiguration fills the local dictionary and the shared evaluator under _lock, and
 * SaveConfiguration writes the dictionary back as XML. On an XP server, Start launches a one-off
 * upgrade thread that copies each local profile to the management server, repoints matching alarms
 * and drops the local copy. It also starts a one-minute timer that pulls new or changed
 * management-server profiles into the evaluator. Close stops the thread and timer, and the
 * web-service methods create, update and read local profiles.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Xml;
using VideoOS.Common.SharedTimeProfile;
using VideoOS.Event.Server.Alarm.Data;
using VideoOS.Event.Server.Config;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Communication.Data;
using VideoOS.EventServer.Util;
using VideoOS.Management.VmoClient;
using TimeProfile = VideoOS.EventServer.Util.TimeProfile;

namespace VideoOS.Event.Server.Alarm
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    using Configuration = VideoOS.Event.Server.Config.Configuration;
    using VideoOS.EventServer.Common.Domain;
    /// <summary>
    /// Keeps track of all time profiles available as configuration and time profiles on the management server.
    /// </summary>
    public class TimeProfileManager : IConfigurable, IDisposable
    {
        /// <summary>
        /// Address and port of the management server, plus the server type that decides whether
        /// Start does any work.
        /// </summary>
        private ConfigHost _configHost;
        /// <summary>
        /// Must be set through ConfigAlarmManager before the upgrade thread reaches a successful
        /// Create, because that step walks every alarm returned by GetAlarmAll.
        /// </summary>
        private ConfigAlarmManager _configAlarmManager;
        /// <summary>
        /// Connection used by the refresh timer; it is created in Start and disposed and cleared in
        /// Close.
        /// </summary>
        private VmoClient _vmoClient;
        private Timer _refreshTimer;
        private Thread _updateThread;
        /// <summary>
        /// Volatile so that the upgrade thread and timer callback see Close's request without
        /// taking a lock; the upgrade thread checks it before each profile.
        /// </summary>
        private volatile bool _stop;

        internal ConfigAlarmManager ConfigAlarmManager
        {
            set { _configAlarmManager = value; }
        }

        /// <summary>
        /// Profiles owned by this server's own configuration, keyed by id; every read and write of
        /// it in this class takes _lock.
        /// </summary>
        private Dictionary<Guid, TimeProfile> _timeProfiles = new Dictionary<Guid, TimeProfile>();
        /// <summary>
        /// Evaluators for both the local profiles and the profiles fetched from the management
        /// server; ActiveNow queries it by id.
        /// </summary>
        private VideoOS.Common.SharedTimeProfile.TimeProfileManager _timeProfileEvaluators = new VideoOS.Common.SharedTimeProfile.TimeProfileManager();
        /// <summary>
        /// Last-modified time of each management-server profile already given to the evaluator, so
        /// the timer only re-adds profiles that are new or have changed since.
        /// </summary>
        private Dictionary<Guid, DateTime> _vmoTimeProfileLastModified = new Dictionary<Guid, DateTime>();
        private object _lock = new object();
        /// <summary>
        /// Serializes refresh-timer callbacks so overlapping ticks do not use the one VmoClient at
        /// the same time; it is separate from _lock so a slow server call does not block
        /// configuration access.
        /// </summary>
        private object _vmolock = new object();

        /// <summary>
        /// Only stores the host; no thread, timer or connection exists until Start.
        /// </summary>
        internal TimeProfileManager(ConfigHost configHost)
        {
            _configHost = configHost;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        internal void Start()
        {
            // Cleared on each Start so a manager that was closed can run its upgrade thread and
            // timer again.
            _stop = false;			
            if (_configHost.Type.Equals(ConfigHost.ServerType.XPServer))
            {
                // Profiles must already have been loaded through LoadConfiguration before Start
                // for the upgrade thread to be created; with none loaded, nothing needs copying.
                if (_timeProfiles.Count > 0)
                {
                    _updateThread = new Thread(UpgradeThreadFunction, VideoOS.Central.Util.ThreadConstants.DefaultThreadStackSize);
                    _updateThread.Name = "TimeProfileManager upgrade thread";

                    _updateThread.Start();
                }

            ServerConnection _serverConnection = new ServerConnection(_configHost.Address);
            _serverConnection.ServerPort = _configHost.Port;
            _vmoClient = new VmoClient(_serverConnection);

            // Due time of 1 ms and a period of 60000 ms: the first refresh runs almost at once,
            // and after that it repeats every minute.
            _refreshTimer = new Timer(RefreshTimer_Elapsed, null, 1, 60000);
            }
        }

        internal void Close()
        {
            // The connection is closed before the thread is joined; a server call in progress on
            // the upgrade thread uses its own VmoClient and connection.
            if (_vmoClient != null)
            {
                _vmoClient.ServerConnection.Disconnect();
                _vmoClient.Dispose();
                _vmoClient = null;
            }

            _stop = true;
            if ((_updateThread != null) && _updateThread.IsAlive)
            {
                // Blocks until the upgrade thread ends; it stops either before its next profile
                // because _stop is set, or when its retries run out.
                _updateThread.Join();
            }

            if (_refreshTimer != null)
            {
                // Change(-1, -1) is Timeout.Infinite for both values, so the timer schedules no
                // further callbacks before it is disposed.
                _refreshTimer.Change(-1, -1);
                _refreshTimer.Dispose();
                _refreshTimer = null;
            }
        }

        #region IConfigurable implementation

        /// <summary>
        /// XML Configuration section name 
        /// </summary>
        public string ConfigurationName
        {
            // Matches the root element that LoadConfiguration accepts and SaveConfiguration
            // writes.
            get { return "timeprofiles"; }
        }

        /// <summary>
        /// API to populate configuration data into the object
        /// <param name="configurationNode"></param>
        /// </summary>
        public void LoadConfiguration(XmlNode configurationNode)
        {
            // A missing section or a node with another name leaves the current profiles and
            // ShouldSave as they are.
            if (configurationNode == null)
                return;

            if (configurationNode.Name.Equals("timeprofiles"))
            {
                lock (_lock)
                {
                    // Both stores are cleared together so the dictionary and the evaluator start
                    // this load from the same empty set.
                    _timeProfiles.Clear();
                    _timeProfileEvaluators.Clear();
                    foreach (XmlNode node in configurationNode)
                    {
                        if (node.Name.Equals("timeprofile"))
                        {
                            string name = Config.NodeUtil.InnerText(node, "name");
                            string id = Config.NodeUtil.InnerText(node, "id");
                            string description = Config.NodeUtil.InnerText(node, "description");
                            string definition = Config.NodeUtil.InnerText(node, "definition");

                            // The Guid constructor parses the id text; if the id is missing or
                            // malformed, that constructor throws outside the try below, so this
                            // method does not catch it.
                            TimeProfile timeProfile = new TimeProfile(new Guid(id), name, description, definition);

                            try
                            {
                                // The evaluator is given the profile first, so a definition it
                                // rejects with ArgumentException never reaches the dictionary. A
                                // duplicate id also ends up in the catch, because Dictionary.Add
                                // throws ArgumentException for a key it already holds.
                                _timeProfileEvaluators.AddTimeProfile(timeProfile.Id, timeProfile.Definition, TimeProfileType.CalendarProfile);
                                _timeProfiles.Add(timeProfile.Id, timeProfile);
                            }
                            catch (ArgumentException ae)
                            {
                                Log.Error("TimeProfileManager", String.Format(CultureInfo.InvariantCulture, "Error loading time profile {0} ({1}): {2}\r\nType: {3}\r\nDefinition: {4}", timeProfile.Name, timeProfile.Id, ae.Message, TimeProfileType.CalendarProfile, timeProfile.Definition), ae);
                            }
                        }
                    }
                }

                // The section now matches what was loaded, so there is nothing to write back yet.
                ShouldSave = false;
            }
        }

        /// <summary>
        /// API to populate configuration data into the object
        /// This overloading would only get called if the object doesn't have any configuration 
        /// </summary>
        public void CreateDefaultConfiguration()
        {
            //Nothing to do
        }

        /// <summary>
        /// API to read current configuration data from the object.
        /// <returns>Configuration containing generic configuration data</returns>
        /// </summary>
        public Configuration SaveConfiguration()
        {
            lock (_lock)
            {
                StringBuilder sb = new StringBuilder();
                // The XML declaration is left out so the result is just the <timeprofiles>
                // fragment. With no profiles, the fragment is an empty element.
                using (XmlWriter writer = XmlWriter.Create(sb, new XmlWriterSettings() { OmitXmlDeclaration = true }))
                {
                    writer.WriteStartElement("timeprofiles");

                    foreach (TimeProfile timeProfile in _timeProfiles.Values)
                    {
                        timeProfile.WriteXml(writer);
                    }

                    writer.WriteEndElement();
                }
                // Cleared while the lock is still held, so a change made by Update, Remove or the
                // upgrade thread can only set it again after this snapshot is taken.
                ShouldSave = false;
                return new Configuration(sb.ToString());
            }
        }

        /// <summary>
        /// Tell the object that we now have stored the changes read by SaveConfiguration and that it can now reset the ShouldSave flag.
        /// </summary>
        public void ConfigurationSaved()
        {
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void SetConfigurationDataCache(ConfigurationDataCache configurationDataCache)
        {
        }

        /// <summary>
        /// API to check if any change needs to be updated before server restarts
        /// </summary>
        public bool ShouldSave { get; private set; }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "ServerConnection is owned by VmoClient, and also the responsibility of disposing")]
        public void UpgradeThreadFunction()
        {
            try
            {
                Log.Debug("TimeProfileManager", "Upgrade thread started");

                // One ServerConnection is reused across retries; each pass wraps it in a new
                // VmoClient.
                ServerConnection serverConnection = new ServerConnection(_configHost.Address);
                serverConnection.ServerPort = _configHost.Port;

                int retryCount = 0;
                // Each pass goes through every profile that is still local, so profiles already
                // moved are skipped on a retry.
                while (retryCount < 3 && _timeProfiles.Count > 0)
                {
                    VmoClient vmoClient = null;
                    try
                    {
                        using (vmoClient = new VmoClient(serverConnection))
                        {
                            vmoClient.ServerConnection.Connect();
                            ManagementServer managementServer = vmoClient.ManagementServer;
                            try
                            {
                                List<Guid> timeProfileIdList;

                                lock (_lock)
                                {
                                    // Takes a snapshot of the ids so the loop can remove entries
                                    // from the dictionary without changing the collection it is
                                    // iterating over.
                                    timeProfileIdList = new List<Guid>(_timeProfiles.Keys);
                                }

                                // Iterate over a temporal list since we'll change the original collection
                                foreach (Guid tpId in timeProfileIdList)
                                {
                                    // Returning here still runs the finally blocks below, so the
                                    // connection is disconnected and _updateThread is cleared.
                                    if (_stop)
                                    {
                                        Log.Debug("TimeProfileManager", "Upgrade thread signalled to stop");
                                        return;
                                    }

                                    CalendarTimeProfile newTp = null;
                                    Guid replaceTpId = Guid.Empty;
                                    // The profile may have been removed by Remove or
                                    // LoadConfiguration since the snapshot; in that case newTp
                                    // stays null and the id is skipped.
                                    lock (_lock)
                                    {
                                        if (_timeProfiles.ContainsKey(tpId))
                                        {
                                            TimeProfile tp = _timeProfiles[tpId];

                                            // Gives the copy a name not already used on the
                                            // management server, such as "Night(1)" when "Night"
                                            // is taken.
                                            string name = FindValidName(tp.Name, managementServer.TimeProfiles);

                                            // The management-server object is built from the local
                                            // profile's id, definition and description, with only
                                            // the name possibly changed.
                                            newTp = new CalendarTimeProfile(managementServer, tp.Id);
                                            newTp.DefinitionXml = tp.Definition;
                                            newTp.Name = name;
                                            newTp.Description = tp.Description;

                                            replaceTpId = tp.Id;
                                        }
                                    }

                                    if (newTp != null)
                                    {
                                        try
                                        {
                                            // Called outside _lock so the network round trip does
                                            // not block configuration readers and writers.
                                            newTp.Create();

                                            Log.Info("TimeProfileManager", String.Format(CultureInfo.InvariantCulture, "Upgraded time profile {0}", newTp.Name));

                                            lock (_lock)
                                            {
                                                // Check again to make sure that no change has been made while we weren't holding the lock
                                                if (_timeProfiles.ContainsKey(replaceTpId))
                                                {
                                                    // Update time profile id in Alarm configuration
                                                    foreach (ConfigAlarmDetail cad in _configAlarmManager.GetAlarmAll())
                                                    {
                                                        // Every alarm that pointed at the old id is switched
                                                        // to the id of the created profile.
                                                        if (cad.TimeProfileId.Equals(replaceTpId))
                                                        {
                                                            cad.TimeProfileId = newTp.Id;
                                                        }
                                                    }

                                                    _timeProfiles.Remove(replaceTpId);
                                                    // From now on the evaluator entry for this id comes
                                                    // only from the refresh timer, which adds the
                                                    // management-server copy when it reaches it.
                                                    _timeProfileEvaluators.RemoveTimeProfile(replaceTpId);

                                                    // Both the alarms and the local profile list
                                                    // changed, so the configuration needs to be saved.
                                                    ShouldSave = true;
                                                }
                                            }
                                        }
                                        catch (TimeProfileCreationException tpce)
                                        {
                                            // A failed Create counts as one retry, and the loop
                                            // goes on to the next profile in the same pass.
                                            retryCount++;
                                            Log.Error("TimeProfileManager", String.Format(CultureInfo.InvariantCulture, "Failed to upgrade time profile: {0} with message: {1}", newTp.Name, tpce.Message), tpce);
                                        }
                                    }
                                }
                                
                            }
                            finally
                            {
                                // Runs on every exit from the pass, including the early return on
                                // stop, before the using block disposes the client.
                                vmoClient.ServerConnection.Disconnect();
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // On the third failure in a row (retryCount already 2), the exception goes
                        // to the outer catch and ends the thread; otherwise the while loop makes
                        // another pass.
                        if (retryCount == 2)
                            throw;
                        retryCount++;
                    }
                }
            }
            catch (Exception ex)
            {
                // The inner exception's message is preferred when there is one, because it usually
                // carries the underlying cause of a connection failure.
                string message = ex.Message;
                if (ex.InnerException != null)
                {
                    message = ex.InnerException.Message;
                }
                Log.Error("TimeProfileManager.Upgrade", String.Format(CultureInfo.InvariantCulture, "Error opening VMO connection to: {0} with message: {1}", _configHost.Address, message), ex);
            }
            finally
            {
                // Cleared on every exit, so a later Close does not try to join a thread that has
                // finished.
                _updateThread = null;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "dummy", Justification = "To force an update of the cached time profiles")]
        private void RefreshTimer_Elapsed(object state)
        {
            try
            {
                if ((_vmoClient != null) && !_stop)
                {
                    lock (_vmolock)
                    {
                        // Reopens the connection when it has dropped or has not yet been opened,
                        // such as on the first tick.
                        if (!_vmoClient.ServerConnection.IsOpen)
                        {
                            _vmoClient.ServerConnection.Connect();
                        }
                        ManagementServer managementServer = _vmoClient.ManagementServer;
                        if (managementServer != null)
                        {
                            // The argument true asks for a fresh read from the server instead of
                            // the cached collection.
                            managementServer.TimeProfiles.Refresh(true);
                        }
                        foreach (VideoOS.Management.VmoClient.TimeProfile timeProfile in managementServer.TimeProfiles)
                        {
                            DateTime lastModified;
                            // Example: a profile cached with a last-modified time of 10:00 is
                            // skipped while the server still reports 10:00, and is re-added once
                            // the server reports 10:05.
                            if (!_vmoTimeProfileLastModified.TryGetValue(timeProfile.Id, out lastModified) || lastModified < timeProfile.LastModified)
                            {
                                // Sun-clock profiles need their own evaluator type; every other
                                // management-server profile is evaluated as a calendar.
                                TimeProfileType tpType = timeProfile is SunClockTimeProfile ? TimeProfileType.SunclockProfile : TimeProfileType.CalendarProfile;

                                try
                                {
                                    _timeProfileEvaluators.AddTimeProfile(timeProfile.Id, timeProfile.DefinitionXml, tpType);
                                    // The time is recorded only after the evaluator accepts the
                                    // definition, so a rejected profile is tried again on every
                                    // tick until it is corrected.
                                    _vmoTimeProfileLastModified[timeProfile.Id] = timeProfile.LastModified;
                                }
                                catch (ArgumentException ae)
                                {
                                    Log.Error("TimeProfileManager", String.Format(CultureInfo.InvariantCulture, "Error adding or updating time profile {0} ({1}): {2}\r\nType: {3}\r\nDefinition: {4}", timeProfile.Name, timeProfile.Id, ae.Message, tpType, timeProfile.DefinitionXml), ae);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("TimeProfileManager.Refresh", String.Format(CultureInfo.InvariantCulture, "Error opening VMO connection to: {0} with message: {1}", _configHost.Address, ex.Message), ex);
            }
        }

        /// <summary>
        /// Returns the name unchanged when it is free, or the name with the lowest free "(n)"
        /// suffix. For example, with "Day" and "Day(1)" taken: count 0 matches "Day" and restarts
        /// at 1, "Day(1)" matches and restarts at 2, "Day(2)" is free, so the result is "Day(2)".
        /// At count 0, a profile named "Day(0)" also counts as taken.
        /// </summary>
        private static string FindValidName(string name, TimeProfileCollection timeProfileCollection)
        {
            int count = 0;
            bool done = false;

            while (!done)
            {
                done = true;

                foreach (VideoOS.Management.VmoClient.TimeProfile tp in timeProfileCollection)
                {
                    if ((count == 0 && tp.Name.Equals(name)) ||
                        (tp.Name.Equals(name + '(' + count.ToString(CultureInfo.CurrentCulture) + ')')))
                    {
                        done = false;
                        count++;
                        // A new candidate can match an entry the loop has already passed, so the
                        // scan starts again from the beginning.
                        break; // Start again if new name is taken
                    }
                }
            }

            if (count == 0)
            {
                return name;
            }

            return name + '(' + count.ToString(CultureInfo.CurrentCulture) + ')';
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal bool Remove(Guid id, VideoOS.Event.Server.UserValidation.Data.UserId[] userIds)
        {
            lock (_lock)
            {
                if (_timeProfiles.ContainsKey(id))
                {
                    TimeProfile timeProfile = _timeProfiles[id];
                    Server.Instance.AuditLogger().LogDeleteTimeProfile(userIds, id, timeProfile.Name);
                    Log.Info("TimeProfileManager", String.Format(CultureInfo.InvariantCulture, "Time profile {0} removed", timeProfile.Name));
                    _timeProfiles.Remove(id);
                    _timeProfileEvaluators.RemoveTimeProfile(id);

                    ShouldSave = true;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Adds or replaces a local profile. The evaluator must accept the definition first; if it
        /// throws ArgumentException, the error is logged and nothing else changes, so there is no
        /// audit entry and ShouldSave is not set. A new id is audited as a create. An existing id
        /// is audited as an edit, preceded by a rename entry when the name differs.
        /// </summary>
        internal void Update(VideoOS.EventServer.Util.TimeProfile timeProfile, VideoOS.Event.Server.UserValidation.Data.UserId[] userIds)
        {
            lock (_lock)
            {
                TimeProfile oldTimeProfile = null;

                if (_timeProfiles.ContainsKey(timeProfile.Id))
                {
                    oldTimeProfile = _timeProfiles[timeProfile.Id];                    
                }

                try
                {
                    _timeProfileEvaluators.AddTimeProfile(timeProfile.Id, timeProfile.Definition, TimeProfileType.CalendarProfile);
                }
                catch (ArgumentException ae)
                {
                    Log.Error("TimeProfileManager", String.Format(CultureInfo.InvariantCulture, "Error adding or updating time profile {0} ({1}): {2}\r\nType: {3}\r\nDefinition: {4}", timeProfile.Name, timeProfile.Id, ae.Message, TimeProfileType.CalendarProfile, timeProfile.Definition), ae);
                    return;
                }

                // The lookup made before the evaluator call decides which audit path is taken.
                if (oldTimeProfile == null)
                {
                    Server.Instance.AuditLogger().LogCreateTimeProfile(userIds, timeProfile.Id, timeProfile.Name);
                    _timeProfiles.Add(timeProfile.Id, timeProfile);
                }
                else
                {
                    if (oldTimeProfile.Name != timeProfile.Name)
                    {
                        Server.Instance.AuditLogger().LogRenameTimeProfile(userIds, timeProfile.Id, oldTimeProfile.Name, timeProfile.Name);
                    }
                    Server.Instance.AuditLogger().LogEditTimeProfile(userIds, timeProfile.Id, timeProfile.Name);
                    _timeProfiles[timeProfile.Id] = timeProfile;
                }

                ShouldSave = true;
                Log.Info("TimeProfileManager", String.Format(CultureInfo.InvariantCulture, "Time Profile {0} updated", timeProfile.Name));
            }
        }

        internal void CreateTimeProfileDefinition(VideoOS.Event.Server.WebService.Configuration.TimeProfileDefinition timeprofileDefinition, VideoOS.Event.Server.UserValidation.Data.UserId[] userIds)
        {
            // Update takes _lock again while this method holds it; the monitor is re-entrant on
            // the same thread, so the existence check and the insert happen as one step.
            lock (_lock)
            {
                if (!_timeProfiles.ContainsKey(timeprofileDefinition.Id))
                {
                    VideoOS.EventServer.Util.TimeProfile tp = new VideoOS.EventServer.Util.TimeProfile(timeprofileDefinition.Id,timeprofileDefinition.Name,timeprofileDefinition.Description, timeprofileDefinition.Definition);
                    // An invalid definition is logged by Update and dropped, so no fault reaches
                    // the caller.
                    Update(tp, userIds);
                }
                else
                    throw new VideoOS.Event.Server.WebService.Configuration.ConfigurationServiceFaultException("Existing ID",
                        VideoOS.Event.Server.WebService.Configuration.ConfigurationFaultType.ExistingID);
            }
        }

        /// <summary>
        /// Only changes a profile that already exists locally; an unknown id is reported to the
        /// web-service caller as InvalidID.
        /// </summary>
        internal void UpdateTimeProfileDefinition(VideoOS.Event.Server.WebService.Configuration.TimeProfileDefinition timeprofileDefinition, VideoOS.Event.Server.UserValidation.Data.UserId[] userIds)
        {
            lock (_lock)
            {
                if (_timeProfiles.ContainsKey(timeprofileDefinition.Id))
                {
                    // A new object is passed to Update, so if Update rejects the definition the
                    // stored profile and the evaluator both keep the old values.
                    TimeProfile tp = new TimeProfile(timeprofileDefinition.Id, timeprofileDefinition.Name, timeprofileDefinition.Description, timeprofileDefinition.Definition);
                    Update(tp, userIds);
                }
                else
                    throw new VideoOS.Event.Server.WebService.Configuration.ConfigurationServiceFaultException("Invalid ID",
                        VideoOS.Event.Server.WebService.Configuration.ConfigurationFaultType.InvalidID);
            }
        }

        /// <summary>
        /// Returns a new definition object with the stored profile's four values, or reports an id
        /// that is not local as InvalidID.
        /// </summary>
        internal VideoOS.Event.Server.WebService.Configuration.TimeProfileDefinition GetTimeProfileDefinition(Guid timeprofileDefinitionId)
        {
            lock (_lock)
            {
                if (_timeProfiles.ContainsKey(timeprofileDefinitionId))
                    return new VideoOS.Event.Server.WebService.Configuration.TimeProfileDefinition(_timeProfiles[timeprofileDefinitionId].Id,
                        _timeProfiles[timeprofileDefinitionId].Name,
                        _timeProfiles[timeprofileDefinitionId].Description,
                        _timeProfiles[timeprofileDefinitionId].Definition);
                else
                    throw new VideoOS.Event.Server.WebService.Configuration.ConfigurationServiceFaultException("Invalid ID",
                        VideoOS.Event.Server.WebService.Configuration.ConfigurationFaultType.InvalidID);
            }
        }

        internal VideoOS.Event.Server.WebService.Configuration.TimeProfileDefinition[] GetTimeProfileDefinitions()
        {
            // The list is built under the lock, and the array is made after the lock is released;
            // with no local profiles, the result is an empty array.
            List<VideoOS.Event.Server.WebService.Configuration.TimeProfileDefinition> result = new List<VideoOS.Event.Server.WebService.Configuration.TimeProfileDefinition>();
            lock(_lock)
            {
                foreach (VideoOS.EventServer.Util.TimeProfile tp in _timeProfiles.Values)
                {
                    result.Add(new VideoOS.Event.Server.WebService.Configuration.TimeProfileDefinition(tp.Id, tp.Name, tp.Description, tp.Definition));
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Evaluates against the current UTC time and covers both local and management-server
        /// profiles, because both are held in the same evaluator.
        /// </summary>
        internal bool ActiveNow(Guid id)
        {
            // No lock is taken here, so this call does not wait on configuration changes or on the
            // refresh timer.
            return _timeProfileEvaluators.EvaluateTimeProfile(id, DateTime.UtcNow);
        }
        #endregion

        #region IDisposable implementation
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Stops and disposes the timer and disposes the client; unlike Close, it does not set
        /// _stop or wait for the upgrade thread.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_refreshTimer != null)
                {
                    _refreshTimer.Change(-1, -1);
                    _refreshTimer.Dispose();
                }
                if (_vmoClient != null)
                {
                    _vmoClient.Dispose();
                }
            }
        }
        #endregion
    }
}
