/*
 * Turns server event notifications into automatic video exports. InitFromConfigSettings parses the
 * export rules and starts or stops listening. NewEventIndicationHandler runs as the messaging
 * callback: it matches each event against the rules and queues one AutoExportEntry per match in a
 * locked list, merging overlapping entries. Process is called repeatedly from outside and sweeps
 * at most every two seconds, removing entries whose end time has passed. It passes each one to
 * FireExport, which builds export parameters and credentials for the IAddExport given at
 * construction. The handler, Process and Clear all share the list through _autoExportsLocker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.VideoUpload;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.Windows.Log;
using VideoOS.Platform;
using static VideoOS.Platform.Configuration;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.Mobile.Server.Service.Export
{
    /// <summary>
    /// This is the manager for my automatic export
    /// </summary>
    internal class AutomaticExportManager
    {
        #region Dispose
       
        private bool _disposed;

        ~AutomaticExportManager()
        {
            Dispose(true);
        }

        /// <summary>
        /// The _disposed flag makes every call after the first do nothing. Only a disposing call
        /// stops listening and drops the queued entries.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    Stop();
                    Clear();
                }
                _disposed = true;    
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppresses the finalizer because the cleanup has already run.
            GC.SuppressFinalize(this);
        }

        #endregion

        private bool _initilized;
        
        /// <summary>
        /// Set once the messaging connection for the master site exists. Stop leaves it set, so a
        /// later Start reuses _messageCommunication and only registers the filter again.
        /// </summary>
        private bool _started;
        
        /// <summary>
        /// True while the event filter is registered. It keeps Start from registering the filter
        /// twice and Stop from unregistering it twice.
        /// </summary>
        private bool _registered;
        
        private MessageCommunication _messageCommunication;
        /// <summary>
        /// Handle returned by RegisterCommunicationFilter; Stop needs it to unregister the same
        /// filter.
        /// </summary>
        private object _filterNewEventIndication;
        private object _filterProvideCurrentStateResponse;

        /// <summary>
        /// The parsed rules. The handler reads them without a null check, so InitFromConfigSettings
        /// must assign them before any event can arrive.
        /// </summary>
        private ExportRules _settings;
        private readonly IAddExport _iAddExport;

        /// <summary>
        /// Pending exports, each covering a time window. Every access goes through
        /// _autoExportsLocker because the messaging callback adds entries while Process removes
        /// them.
        /// </summary>
        private readonly List<AutoExportEntry> _autoExports = new List<AutoExportEntry>();
        private readonly object _autoExportsLocker = new object();

        //we move all the status "changed" events to a list of automatic export entries which each have a start and finish withtimes.
        //once the finish has elapsed we will start to export.
        private DateTime _lastProcessedTimeUTC = DateTime.MinValue;
        /// <summary>
        /// Minimum gap between two sweeps in Process.
        /// </summary>
        private readonly TimeSpan _processingTimeout = new TimeSpan(0, 0, 2);

        /// <summary>
        /// Maps the configured export kind to the platform export type. A kind missing here makes
        /// FireExport throw KeyNotFoundException, which it logs.
        /// </summary>
        public readonly Dictionary<ExportVideoTypes,ExportType> ExportTypesMap = new Dictionary<ExportVideoTypes, ExportType>
                                                                                     {
                                                                                         {ExportVideoTypes.Jpeg, ExportType.Jpeg},
                                                                                         {ExportVideoTypes.AviFile, ExportType.Avi},
                                                                                         {ExportVideoTypes.MkvFile, ExportType.Mkv}
                                                                                     };

        /// <summary>
        /// Turns event text that contains spaces into the joined form used in rule EventType
        /// values, so "Input Activated" becomes "InputActivated". Other messages are compared
        /// unchanged.
        /// </summary>
        private readonly Dictionary<string, string> _eventMapXpco = new Dictionary<string, string> { { "Input Activated", "InputActivated" }, { "Input Deactivated", "InputDeactivated" } };
        public AutomaticExportManager(IAddExport iAddExport)
        {
            _iAddExport = iAddExport;
        }

        public void Start()
        {
            if (_started == false)
            {
                // Starts messaging for the master site's server, then fetches the communication
                // object for that same server id.
                MessageCommunicationManager.Start(EnvironmentManager.Instance.MasterSite.ServerId);
                _messageCommunication = MessageCommunicationManager.Get(EnvironmentManager.Instance.MasterSite.ServerId);
                _started = true;
            }

            if (_registered == false)
            {
                // Only NewEventIndication messages reach the handler.
                _filterNewEventIndication = _messageCommunication.RegisterCommunicationFilter(NewEventIndicationHandler,
                                                                                              new CommunicationIdFilter(
                                                                                                  MessageId.Server.
                                                                                                      NewEventIndication));
                _registered = true;
            }
        }

        public void Stop()
        {
            if (_registered)
            {
                if (_messageCommunication != null)
                {
                    // Skipped when no communication object exists; the flag is reset either way.
                    _messageCommunication.UnRegisterCommunicationFilter(_filterNewEventIndication);
                }
                _registered = false;
            }
        }

        public void Close()
        {
            Stop();
        }

        public void Clear()
        {
            lock (_autoExportsLocker)
            {
                _autoExports.Clear();
            }   
        }

        
        private object NewEventIndicationHandler(VideoOS.Platform.Messaging.Message message, FQID destination, FQID sender)
        {
            List<ExportRule> autoExportRules = null;
            int entriesCount = 0;

            // Rules are matched only while export is enabled. An event without a header leaves
            // autoExportRules null, so nothing is queued.
            if (_settings.Enabled && message.MessageId == MessageId.Server.NewEventIndication)
            {
                var baseEvent = message.Data as BaseEvent;
                EventHeader eventHeader = baseEvent != null ? baseEvent.EventHeader : null;
                if (eventHeader != null)
                {
                    var messageString = eventHeader.Message;
                    if (_eventMapXpco.ContainsKey(messageString))
                    {
                        messageString = _eventMapXpco[eventHeader.Message];
                    }
                    // A rule matches when its EventId equals the source object's id, its EventType
                    // equals the mapped message text, and the upload manager reports that source
                    // channel as initialized. One event can match several rules.
                    autoExportRules =
                            _settings.Rules.Where(
                                rule =>
                                rule.EventId == eventHeader.Source.FQID.ObjectId && messageString.Equals(rule.EventType) &&
                                VideoUploadManager.Instance.IsChannelInitialized(eventHeader.Source.FQID.ObjectId)).ToList();
                }
            }

            if (_settings.Enabled && autoExportRules != null)
            {
                foreach (var exportRule in autoExportRules)
                {
                    var newEntry = new AutoExportEntry(exportRule);
                    lock (_autoExportsLocker)
                    {
                        // Traced example: an existing matching entry ends at 10:00:30 and the new
                        // one starts at 10:00:20, so they overlap. IgnoreMultipleEvents drops the
                        // new entry; CreateSingleExport moves the existing end time to the new
                        // one's end; any other setting queues both. A new entry starting after
                        // 10:00:30 is always queued.
                        var existingEntry = _autoExports.Find(entry => entry.IsTheSame(newEntry));
                        bool addNewEntry = true;
                        if (existingEntry != null && newEntry.StartTime <= existingEntry.EndTime)
                        {
                            switch (newEntry.ExportRule.MultipleEventsConfig)
                            {
                                case ExportMultipleEventsConfigTypes.IgnoreMultipleEvents:
                                    addNewEntry = false;
                                    break;
                                case ExportMultipleEventsConfigTypes.CreateSingleExport:
                                    addNewEntry = false;
                                    existingEntry.EndTime = newEntry.EndTime;
                                    break;
                                default:
                                    addNewEntry = true;
                                    break;
                            }
                        }
                        if (addNewEntry)
                        {
                            _autoExports.Add(newEntry);
                        }
                        // Counted inside the lock, so the number reflects the list right after
                        // this rule was handled.
                        entriesCount = _autoExports.Count;
                    }
                }
            }

            // The queue size is logged only once it passes ten entries.
            if (entriesCount > 10)
            {
                Log.Info("AutomaticExportManager.NewEventIndicationHandler", 
                    "Automatic Export Entry list count: " + entriesCount);
            }
            // The handler sends no reply message.
            return null;
        }

        public void Process()
        {
            //not every message call because it should be a small timeout
            //and I dont want to cause a lot of waiting threads, instead rely 
            //on the sweep.
            DateTime dateTimeNowUTC = DateTime.UtcNow;
            // _lastProcessedTimeUTC starts at DateTime.MinValue, so the first call always sweeps.
            // After a sweep ending at 12:00:00.0, calls up to 12:00:02.0 return at once, and a
            // call at 12:00:02.1 goes ahead.
            if (dateTimeNowUTC - _lastProcessedTimeUTC <= _processingTimeout)
            {
                return;
            }

            List<AutoExportEntry> autoExportEntries;

            lock (_autoExportsLocker)
            {
                // FindAll and RemoveAll share one predicate and one captured time, so exactly the
                // entries taken are removed. Entries whose EndTime is still ahead stay queued.
                var predicate = new Predicate<AutoExportEntry>(autoExportEntry => dateTimeNowUTC > autoExportEntry.EndTime);
                autoExportEntries = _autoExports.FindAll(predicate);
                _autoExports.RemoveAll(predicate);
            }

            //fire outside the lock
            foreach (var autoExportEntry in autoExportEntries)
            {
                // FireExport catches its own exceptions, so one failed export does not stop the
                // remaining ones.
                FireExport(autoExportEntry);
            }

            //DateTime is too slow for me to capture a servicing loop, instead it will change on the next call after calling above function
            _lastProcessedTimeUTC = DateTime.UtcNow;
        }

        private void FireExport(AutoExportEntry autoExportEntry)
        {
            try
            {
                // Get Camera
                VideoOS.Platform.Configuration.Instance.GetItem(autoExportEntry.ExportRule.CameraId, Kind.Camera);

                // Converts the rule's export type setting into ExportVideoTypes, then into the
                // platform type through ExportTypesMap.
                ExportVideoTypes exportType = EnumsHelper.EnumConverter<ExportVideoTypes>(autoExportEntry.ExportRule.ExportType);
                ExportParams exportParams = new ExportParams
                {
                    CameraId = autoExportEntry.ExportRule.CameraId,
                    Type = ExportTypesMap[exportType],
                    StartTime = autoExportEntry.StartTime,
                    EndTime = autoExportEntry.EndTime
                };
                // Exports run with the management server credentials from configuration. An empty
                // user name falls back to the account name for the Network Service SID, and an
                // AuthType of "Negotiate" marks the user as an Active Directory user.
                var serveCredentials = Service.Configuration.InternalConfig.Config.ManagementServer.Credentials;
                var exportCredentials = new ExportCredentials
                {
                    Username = string.IsNullOrEmpty(serveCredentials.UserName) ? 
                                UserDomainNameHelper.DetermineSystemAccountName(WellKnownSidType.NetworkServiceSid) : 
                                serveCredentials.UserName,
                    UserDomain = serveCredentials.Domain,
                    Password = serveCredentials.Password,
                    ADUser = serveCredentials.AuthType == "Negotiate",
                    UserSid = string.Empty,
                    FullUserName = string.Empty
                };
                // The item lookup delegate resolves ids through the platform configuration, and
                // the export is tagged as automatic.
                _iAddExport.AddExport(exportParams, (id, kind) => VideoOS.Platform.Configuration.Instance.GetItem(id, kind),
                    null, exportCredentials, ExportInitType.Automatic, null);
            }
            catch (Exception ex)
            {
                // The failure is only logged. The entry is not requeued, because Process has
                // already removed it.
                Log.Error("AutomaticExportManager.Process", ex.Message);
            }
        }


        public void InitFromConfigSettings(Dictionary<string,string> settings)
        {
            try
            {
                // Rules are parsed into a new object and assigned only after FillContent succeeds.
                // A parse error therefore keeps the previous rules and the current listening
                // state.
                var exportRules = new ExportRules();
                exportRules.FillContent(settings);

                _settings = exportRules;

                // Enabling starts listening and disabling unregisters the filter. Already queued
                // entries stay and are still fired by Process.
                if (_settings.Enabled)
                {
                    Start();
                }
                else
                {
                    Stop();
                }

                _initilized = true;
            }
            catch (Exception ex)
            {
                Log.Error("AutomaticExportManager.InitFromConfigSettings", ex.Message);
            }
        }
    }

}
