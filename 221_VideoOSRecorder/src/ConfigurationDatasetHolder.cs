namespace VideoOS.Recorder
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Threading;
    using System.Xml;

    using Microsoft.Extensions.Logging;

    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Communication;
    using VideoOS.Common.Integration.Configuration;
    using VideoOS.Common.Integration.Definition;
    using VideoOS.Common.Integration.Drivers;
    using VideoOS.Common.Integration.Extensions;
    using VideoOS.Common.Integration.HardwareSetup;
    using VideoOS.Common.Integration.Logging;
    using VideoOS.Common.Integration.Media;
    using VideoOS.Common.Integration.Plugins;
    using VideoOS.Common.Interfaces.Licensing;
    using VideoOS.IO.Drivers;
    using VideoOS.Management.Common;
    using VideoOS.Recorder.ObjectModel;
    using VideoOS.Recorder.Properties;
    using VideoOS.Rules.Adapters;
    using LogLevel = Microsoft.Extensions.Logging.LogLevel;
    using PrivacyMask = VideoOS.Management.Common.PrivacyMask;
    using Device = VideoOS.Common.Integration.Configuration.Device;

    /// <summary>
    /// Class responsible for all configuration dataset operations.
    /// </summary>
    internal sealed class ConfigurationDatasetHolder : IConfigurationLookupProvider, IDeviceMetaDataLookup
    {
        // configuration dataset cache
        private IDataSetCacheAccessor _dataSetCacheAccessor;
        /// <summary>
        /// The dataset is replaced wholesale under the writer lock by LoadConfigurationDatasetCache
        /// and SetConfigurationDataset; every other member reads it under the reader lock, and
        /// stays null until one of those two runs.
        /// </summary>
        private ConfigurationDataSet _configurationDataSet;

        // Recorder object
        private Recorder _recorder;

        // Timer for saving configuration dataset to disk
        private Timer _delaySaveTimer;
        /// <summary>
        /// With 5000 ms, a burst of merges arriving within five seconds of the first one produces a
        /// single disk write instead of one per merge.
        /// </summary>
        private readonly long _saveDelayPeriod = 5000; // number of milliseconds

        /// <summary>
        /// Read outside _timerLock in ActivateDelaySaveTimer as a fast path, so it must stay
        /// volatile; it is only set or cleared while holding _timerLock.
        /// </summary>
        private volatile bool _isDelaySaveTimerActive;

        // read-write synchronization object for accessing/updating reference counting
        private EasyReaderWriterLock _rwLock = new EasyReaderWriterLock();
        /// <summary>
        /// Guards the timer's creation state and _isDelaySaveTimerActive; Stop disposes the timer
        /// under this lock so the callback and ActivateDelaySaveTimer never call Change on a
        /// disposed timer.
        /// </summary>
        private object _timerLock = new object();

        /// <summary>
        /// Block the save to disc mechanism
        /// </summary>
        private volatile bool _blockSaveToDisc = false;

        /// <summary>
        /// Save to disc operation is pending
        /// </summary>
        private volatile bool _saveToDiscPending = false;

        /// <summary>
        /// Hardware ids changed locally on this recorder; PreprocessDiffgram drops server updates
        /// for them until the server sends back the same definition digest. Read and written under
        /// _rwLock (writer when adding, reader when removing in PreprocessDiffgram).
        /// </summary>
        private HashSet<Guid> quarantineHardwareIds = new HashSet<Guid>();

        /// <summary>
        /// Set by PreprocessDiffgram when a diffgram carries both data distribution rows and device
        /// rows; this class never clears it, so resetting it is left to whoever reads it.
        /// </summary>
        private volatile bool _possibleMoveHwInProgress;

        private IRecorderEnvironment _recorderEnvironment;

        /// <summary>
        /// Flag to say there is a possible hardware move to another recording server in recording server.
        /// </summary>
        public bool PossibleMoveHwInProgress
        {
            get => _possibleMoveHwInProgress;
            set => _possibleMoveHwInProgress = value;
        }

        /// <summary>
        /// These pass through to the environment on every access, so a replaced environment member
        /// is picked up without rebuilding this holder.
        /// </summary>
        private IDeviceProvider DeviceProvider => _recorderEnvironment.DeviceProvider;
        private IMediaDb MediaDb => _recorderEnvironment.MediaDb;
        private IMediaDbManager MediaDbManager => _recorderEnvironment.MediaDbManager;
        private ILogger EngineLogger => _recorderEnvironment.EngineLogger;
        private ILicenseFeatureProvider LicenseFeatureProvider => _recorderEnvironment.LicenseFeatureProvider;
        private IRecorderConfig RecorderConfiguration => _recorderEnvironment.RecorderConfig;
        /// <summary>
        /// Rebuilt whenever the dataset is replaced or a merged diffgram carries event types, so
        /// QueryEventConfigurationInfo answers from a dictionary instead of scanning the EventTypes
        /// table.
        /// </summary>
        private Dictionary<Guid, EventConfigurationInfo> _eventTypeCache = new Dictionary<Guid, EventConfigurationInfo>();


        /// <summary>
        /// Simple class for connecting a configuration dataset to the permanent storage of this data.
        /// </summary>
        /// <param name="recorderEnvironment">The recorder environment</param>
        /// <param name="recorder">The recorder</param>
        /// <param name="cacheFileName">file name of the dataset cache file</param>
        public ConfigurationDatasetHolder(IRecorderEnvironment recorderEnvironment, Recorder recorder, string cacheFileName) : this(recorderEnvironment, CreateDataSetCache(cacheFileName))
        {
            // The recorder is only assigned here, not by the internal constructor, so instances
            // built with the internal constructor have no _recorder and no save timer;
            // ActivateDelaySaveTimer then never schedules a save.
            _recorder = recorder;
            // Created disarmed (due time and period -1); ActivateDelaySaveTimer arms it for one
            // shot at a time.
            _delaySaveTimer = new Timer(SaveDatasetTimerCallback, null, -1, -1);

        }

        /// <summary>
        /// Limits concurrent driver update analyses to one per processor, since each analysis
        /// copies the whole dataset.
        /// </summary>
        private SemaphoreSlim _analyzeDriverUpdateChangesConcurrencySemaphore = new SemaphoreSlim(Environment.ProcessorCount);

        /// <summary>
        /// Internal accessor for constructor.
        /// </summary>
        /// <param name="recorderEnvironment">The recorder environment</param>
        /// <param name="dataSetCacheAccessor">file accessor for the dataset cache file</param>
        internal ConfigurationDatasetHolder(IRecorderEnvironment recorderEnvironment, IDataSetCacheAccessor dataSetCacheAccessor)
        {
            // These repeat the field initializers, so both constructors start with saving enabled
            // and nothing pending.
            _isDelaySaveTimerActive = false;
            _blockSaveToDisc = false;
            _saveToDiscPending = false;

            _dataSetCacheAccessor = dataSetCacheAccessor;
            _recorderEnvironment = recorderEnvironment;
        }

        /// <summary>
        /// The cache accessor is given the product version, a hash of the dataset schema and the
        /// entry assembly path, so a cache written by a different build or schema can be told apart
        /// when loaded.
        /// </summary>
        private static DataSetCacheAccessor CreateDataSetCache(string cacheFileName)
        {
            string currentProductVersion = AssemblyProductInfo.ProductVersion;

            string schemaVersion = DataSetCacheAccessor.ComputeSchemaHash(ConfigurationDataSet.ReadOnlyInstance);

            // GetEntryAssembly returns null when the process has no managed entry point, which
            // would make this line throw.
            string cacheProgramVersion = System.Reflection.Assembly.GetEntryAssembly().Location;

            return new DataSetCacheAccessor(cacheFileName, currentProductVersion, schemaVersion, cacheProgramVersion);
        }

        /// <summary>
        /// Process shutdown procedure
        /// 1. lock the monitor to deny all other writers
        ///    save dataset to disk if data is marked for saving
        ///    destroy timer
        /// </summary>
        public void Stop()
        {
            // A reader lock is enough for saving because writing the dataset to disk only reads
            // it; it still excludes merges, which take the writer lock.
            using (_rwLock.ReaderLock)
            {
                // Forcing pending means Stop always writes the current dataset, even if no change
                // was flagged, unless saving was blocked by DeleteConfigurationDatasetCache.
                _saveToDiscPending = true;

                // save data set to disk it the timer was active
                InternalSaveConfigurationDatasetCache();
            }

            // The timer is destroyed after the final save so a callback that fires now finds
            // _delaySaveTimer null and does not rearm or touch it.
            lock (_timerLock)
            {
                // destroy the timer
                if (_delaySaveTimer != null)
                {
                    _delaySaveTimer.Dispose();
                    _delaySaveTimer = null;
                }
            }
        }


        /// <summary>
        /// Timer callback that saves the data set to disk.
        /// </summary>
        /// <param name="target"></param>
        private void SaveDatasetTimerCallback(object target)
        {
            try
            {
                using(_rwLock.ReaderLock)
                {
                    // The callback saves before clearing _isDelaySaveTimerActive, so a change made
                    // during the save leaves _saveToDiscPending true but does not start a new
                    // timer; that change is written by the next merge's save or by Stop.
                    InternalSaveConfigurationDatasetCache();
                }

                lock (_timerLock)
                {
                    if (_delaySaveTimer != null)
                    {
                        // Disarm explicitly so the timer stays idle until ActivateDelaySaveTimer
                        // sets a new one-shot due time.
                        _delaySaveTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    }
                    _isDelaySaveTimerActive = false;
                }

            }
            catch (OutOfMemoryException)   // fatal exceptions
            {
                // Out of memory is rethrown from the timer thread rather than logged; every other
                // failure is only logged so the timer thread never ends the process.
                throw;
            }
            catch (Exception e)  // for robustness
            {
                EngineLogger.LogError("SaveDatasetTimerCallback error, ex: {0}", e);
            }
        }

        /// <summary>
        /// Activate the timer and initiate save operation if the timer is not already active.
        /// The timer will initiate save after delay period.
        /// </summary>
        private void ActivateDelaySaveTimer()
        {
            // Double-checked: the unlocked read avoids taking _timerLock on every merge while a
            // save is already scheduled, and the check repeated inside the lock keeps two callers
            // from both arming the timer.
            if (_isDelaySaveTimerActive)  // to avoid lock if timer is active
                return;

            lock (_timerLock)
            {

                if (_isDelaySaveTimerActive)  // if timer is not active
                    return;

                // After Stop has disposed the timer this is null, so later changes are held in
                // memory and never scheduled.
                if (_delaySaveTimer != null)
                {
                    // start write timeout timer
                    _delaySaveTimer.Change(_saveDelayPeriod, Timeout.Infinite);
                    _isDelaySaveTimerActive = true;
                }
            }
        }

        /// <summary>
        /// Return the configuration dataset as xml.
        /// </summary>
        public string DataSetAsXml()
        {
            StringBuilder stringBuilder = new StringBuilder();
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            // The StringBuilder holds UTF-16, so declaring Unicode makes the XML declaration say
            // UTF-16 to match the string.
            xmlWriterSettings.Encoding = Encoding.Unicode; // to avoid UTF-16 being interpreted as UTF-8

            using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, xmlWriterSettings))
            {
                xmlWriter.WriteStartDocument(true);
                // The schema is left out; the output holds only the row data.
                _configurationDataSet.WriteXml(xmlWriter, XmlWriteMode.IgnoreSchema);
                xmlWriter.WriteEndDocument();
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Load configuration data from permanent storage.
        /// </summary>
        public bool LoadConfigurationDatasetCache()
        {
            bool isValidDataset = false;
            using (_rwLock.WriterLock)
            {
                // With no cache file the dataset stays as it was (null on first start) and false
                // is returned.
                if (File.Exists(_dataSetCacheAccessor.FileName))
                {
                    ConfigurationDataSet cachedConfigurationDataSet = new ConfigurationDataSet();

                    isValidDataset = _dataSetCacheAccessor.LoadDataSetFromCache(cachedConfigurationDataSet);

                    // An invalid or empty cache is still installed below, so the holder always has
                    // a dataset after a cache file exists; the return value tells the caller not
                    // to trust it.
                    if (!isValidDataset)
                    {
                        EngineLogger.LogWarning("Loaded empty configuration dataset from cache.");
                        RecorderLogManager.Instance.AddLogEntry(LogEntryId.LoadCachedConfigurationNoData);
                        _recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Warning, LogEntryId.LoadCachedConfigurationNoData, _recorderEnvironment.RecorderInfo.RecorderId, _recorderEnvironment.RecorderInfo.DisplayName, SourceType.Recorder, () => { return VideoOS.Common.Integration.Properties.LogDefinitions.LoadCachedConfigurationNoData; });
                    }

                    // Cleans the loaded copy before it becomes visible, so no reader ever sees
                    // definition rows with no hardware using them.
                    CleanupOrphanData(cachedConfigurationDataSet);

                    // ValidateHwRow reads _configurationDataSet, so the loaded dataset must be
                    // installed before the validation below runs.
                    _configurationDataSet = cachedConfigurationDataSet;

                    // One hardware row whose definition, hosted hardware or hosting server is
                    // missing marks the whole dataset as not valid; the dataset is kept in either
                    // case.
                    if (!cachedConfigurationDataSet.Hardware.All(r => ValidateHwRow(r)))
                    {
                        isValidDataset = false;
                    }

                    RefreshEventTypeCache();
                }
            }
            return isValidDataset;
        }

        /// <summary>
        /// Delete cache and block save to disk
        /// </summary>
        public void DeleteConfigurationDatasetCache()
        {
            // The block flag is set first so that a timer save running now cannot write the file
            // straight back after it is deleted; it is never cleared, so this holder saves nothing
            // more.
            _blockSaveToDisc = true;
            _dataSetCacheAccessor.DeleteCache();
        }

        /// <summary>
        /// Fill the event type cache, one entry for each event type in the dataset
        /// </summary>
        private void RefreshEventTypeCache()
        {
            // Called only under the writer lock. Add throws on a duplicate event type id, which
            // would leave the cache partly filled.
            _eventTypeCache.Clear();
            foreach (ConfigurationDataSet.EventTypesRow eventTypeRow in _configurationDataSet.EventTypes)
            {
                EventConfigurationInfo info = EventConfigurationInfo.FromDataRow(eventTypeRow);
                _eventTypeCache.Add(info.Id, info);
            }
        }

        /// <summary>
        /// Write dataset content to permanent storage.
        /// </summary>
        private void InternalSaveConfigurationDatasetCache()
        {
            // Callers must hold _rwLock; this method takes no lock itself.
            if (_blockSaveToDisc || !_saveToDiscPending)
                return;

            try
            {
                EngineLogger.LogDebug("ConfigurationDatasetHolder.InternalSaveConfigurationDatasetCache() executed.");
                _dataSetCacheAccessor.WriteDataSetToCache(_configurationDataSet);
                // Pending is cleared only after a successful write, so a failed save is tried
                // again by the next timer run or by Stop.
                _saveToDiscPending = false;
            }
            catch (OutOfMemoryException)   // Fatal Exceptions
            {
                throw;
            }
            catch (Exception e)
            {
                EngineLogger.LogWarning("Unable to save configuration dataset to disk, path={0}, exception={1}", _dataSetCacheAccessor.FileName, e);
            }
        }

        /// <summary>
        /// Overwrite the current configuration dataset with a new dataset.
        /// The new dataset will also be inserted into the configuration dataset cache.
        /// </summary>
        /// <param name="configurationDataSet">the data set to use</param>
        public void SetConfigurationDataset(ConfigurationDataSet configurationDataSet)
        {
            using (_rwLock.WriterLock)
            {
                _configurationDataSet = configurationDataSet;

                // AcceptChanges clears the row states of the incoming dataset, so the next
                // GetChanges from the recorder reports only changes made after this point.
                _configurationDataSet.AcceptChanges();

                RefreshEventTypeCache();

                _saveToDiscPending = true;

                // Saved at once rather than through the delay timer, so a full replacement reaches
                // disk before this returns.
                InternalSaveConfigurationDatasetCache();
            }
        }

        /// <summary>
        /// A copy of the containing dataset.
        /// </summary>
        /// <returns></returns>
        public ConfigurationDataSet Copy()
        {
            using (_rwLock.ReaderLock)
            {
                // The copy is made under the reader lock so it is never taken halfway through a
                // merge.
                return _configurationDataSet.Copy() as ConfigurationDataSet;
            }
        }

        /// <summary>
        /// Pre-process a diffgram before updating the local dataset.
        /// This method removes data that should be ignored.
        /// </summary>
        /// <param name="diffgram"></param>
        public ConfigurationDataSet PreprocessDiffgram(ConfigurationDataSet diffgram)
        {
            // Works on a copy so the caller's diffgram is left untouched by the rows removed
            // below.
            ConfigurationDataSet diffgramCopy = diffgram.Copy() as ConfigurationDataSet;

            // hardware in quarantine must be ignored
            var addedProcessedHardware = diffgramCopy.Hardware.GetChanges(DataRowState.Added | DataRowState.Modified) as ConfigurationDataSet.HardwareDataTable;
            if (addedProcessedHardware != null && addedProcessedHardware.Count > 0)
            {
                // A reader lock guards the quarantine set here, yet Remove changes it; two
                // preprocessing calls at once could both modify the set.
                using (_rwLock.ReaderLock)
                {
                    foreach (var hwRow in addedProcessedHardware)
                    {
                        var hwId = new Guid(hwRow.IDHardware);
                        // A quarantined hardware row is let through only when its definition
                        // digest equals the local one, which means the server has caught up with
                        // the local change; the quarantine entry is then lifted.
                        if (quarantineHardwareIds.Contains(hwId))
                        {
                            // FindByIDHardware returns null for hardware not present locally, and
                            // reading C18NDigest from it would then throw. Ids are only
                            // quarantined after a local update, so the row is expected to exist.
                            var originalRow = _configurationDataSet.Hardware.FindByIDHardware(hwId);
                            if (string.Equals(hwRow.C18NDigest, originalRow.C18NDigest, StringComparison.Ordinal))
                            {
                                // Definition is updated, can remove item from quarantine
                                EngineLogger.LogInformation(
                                    "Definition is updated on server for quarantined hardware. Taking hardware out of quarantine. Hardware id: {0};",
                                    hwId);
                                quarantineHardwareIds.Remove(hwId);
                            }
                            else
                            {
                                // Definition not updated, ignore change from server
                                EngineLogger.LogInformation(
                                    "Ignoring hardware update because hardware is in quarantine. Hardware id: {0};",
                                    hwId);

                                var copyHwRow = diffgramCopy.Hardware.FindByIDHardware(hwId);
                                diffgramCopy.Hardware.RemoveHardwareRow(copyHwRow);
                            }
                        }
                    }
                }
            }

            // Devices are filtered by their hardware's quarantine state, which includes any
            // hardware just released above, so devices of released hardware go through in the same
            // diffgram.
            var addedProcessedDevices = diffgramCopy.Devices.GetChanges(DataRowState.Added | DataRowState.Modified) as ConfigurationDataSet.DevicesDataTable;
            if (addedProcessedDevices != null && addedProcessedDevices.Count > 0)
            {
                using (_rwLock.ReaderLock)
                {
                    foreach (var dRow in addedProcessedDevices)
                    {
                        var hwId = new Guid(dRow.IDHardware);
                        if (quarantineHardwareIds.Contains(hwId))
                        {
                            // Device on hardware in quarantine, ignore change from server
                            EngineLogger.LogInformation(
                                "Ignoring device update because hardware is in quarantine. Hardware id: {0}; Device id: {1}",
                                hwId,
                                dRow.IDDevice);

                            var copyDRow = diffgramCopy.Devices.FindByIDDevice(dRow.IDDevice);
                            diffgramCopy.Devices.RemoveDevicesRow(copyDRow);
                        }
                    }
                }
            }

            // The DeviceDataDistribution table will be applied and used before anything else is changed in the other tables.
            // Therefore there can be a lot of changes
            if (diffgramCopy.DeviceDataDistribution.Any()
                && diffgramCopy.Devices.Any())
            {
                PossibleMoveHwInProgress = true;
            }

            // make list of devices that are deleted
            var deletedDevices = new HashSet<string>();
            // Deleted rows expose their id only through the Original version; reading the current
            // value of a deleted row throws.
            foreach (var deviceRow in diffgramCopy.Devices)
            {
                if (deviceRow.RowState == DataRowState.Deleted)
                {
                    // Ids are upper-cased so the match below does not depend on the case used in
                    // each table.
                    deletedDevices.Add(deviceRow.GetIDDevice(DataRowVersion.Original).ToUpperInvariant());
                }
            }

            // set the recording storage id to null for all devices beeing deleted
            if (deletedDevices.Count > 0)
            {
                using (_rwLock.WriterLock)
                {
                    if (_configurationDataSet != null)
                    {
                        foreach (ConfigurationDataSet.RecordingStorageDeviceRow rssRow in _configurationDataSet.RecordingStorageDevice)
                        {
                            if (deletedDevices.Contains(rssRow.device_id.ToUpperInvariant()))
                            {
                                // Each local storage-device row for a deleted device is loaded
                                // into the copy unchanged, then marked deleted, so the merge
                                // removes the matching local row too.
                                DataRow copyRow = diffgramCopy.RecordingStorageDevice.LoadDataRow(rssRow.ItemArray, true);
                                copyRow.Delete();
                            }
                        }

                        // This deletes restricted media rows straight in the live dataset and
                        // calls AcceptChanges, so the writer lock is held.
                        RemoveOrphanRestrictedMedia(deletedDevices);
                    }
                }
            }


            // remove all added hardware defintions that are already configured in the system
            var changedHardwareDefinitions = diffgramCopy.HardwareDefinition.GetChanges(DataRowState.Added) as ConfigurationDataSet.HardwareDefinitionDataTable;
            // Definitions are keyed by content digest, so one already stored is identical;
            // dropping it from the copy avoids a merge conflict on the key.
            if (changedHardwareDefinitions != null && changedHardwareDefinitions.Count > 0)
            {
                using (_rwLock.ReaderLock)
                {
                    foreach (var hardwareDefinition in changedHardwareDefinitions)
                    {
                        if (FindHardwareDefinitionFromC18NDigest(hardwareDefinition.C18NDigest) != null)
                        {
                            var rowToRemove = diffgramCopy.HardwareDefinition.FindByC18NDigest(hardwareDefinition.C18NDigest);
                            diffgramCopy.HardwareDefinition.RemoveHardwareDefinitionRow(rowToRemove);
                        }
                    }
                }
            }

            // remove all hosting servers already configured in the system
            var changedHostingServers = diffgramCopy.HostingServer.GetChanges(DataRowState.Added) as ConfigurationDataSet.HostingServerDataTable;
            if (changedHostingServers != null && changedHostingServers.Count > 0)
            {
                using (_rwLock.ReaderLock)
                {
                    foreach (var hostingServer in changedHostingServers)
                    {
                        // These helpers take the reader lock again inside the lock held here, so
                        // the lock type must allow the same thread to enter twice.
                        if (QueryHostingServerExists(hostingServer.pkid))
                        {
                            var rowToRemove = diffgramCopy.HostingServer.FindBypkid(hostingServer.pkid);
                            diffgramCopy.HostingServer.RemoveHostingServerRow(rowToRemove);
                        }
                    }
                }
            }

            // remove all hosted hardware already configured in the system
            var changedHostedHardwares = diffgramCopy.HostedHardware.GetChanges(DataRowState.Added) as ConfigurationDataSet.HostedHardwareDataTable;
            if (changedHostedHardwares != null && changedHostedHardwares.Count > 0)
            {
                using (_rwLock.ReaderLock)
                {
                    foreach (var hostedHardware in changedHostedHardwares)
                    {
                        if (QueryHostedHardwareExists(hostedHardware.pkid))
                        {
                            var rowToRemove = diffgramCopy.HostedHardware.FindBypkid(hostedHardware.pkid);
                            diffgramCopy.HostedHardware.RemoveHostedHardwareRow(rowToRemove);
                        }
                    }
                }
            }

            return diffgramCopy;
        }

        /// <summary>
        /// Post update operations for all tables added or changed in update to ensure the integrity of the dataset.
        /// </summary>
        private void PostDiffgramUpdate()
        {
            // Hosted hardware rows that no hardware row refers to any more are removed after every
            // merge. Where never returns null, so the null check always passes and AcceptChanges
            // always runs.
            var changedHostedHardware =
                _configurationDataSet.HostedHardware.Where(hh => !_configurationDataSet.Hardware.Any(h => !h.IsHostedHardware_idNull() && h.HostedHardware_id == hh.pkid))?.ToArray();

            if (changedHostedHardware != null)
            {
                foreach (var hostedHardwareRow in changedHostedHardware)
                {
                    hostedHardwareRow.Delete();
                }

                _configurationDataSet.AcceptChanges();
            }
        }

        /// <summary>
        /// Removes orphan rows for restricted media, i.e. rows already deleted or expired.
        /// This is handled by the management server. However, this webservice operation is
        /// used for different operations when new data is applied.
        /// </summary>
        private void RemoveOrphanRestrictedMedia(IEnumerable<string> deletedDevices)
        {
            // Case-insensitive matching is needed because the deleted ids were upper-cased by
            // PreprocessDiffgram.
            var orphanRows = _configurationDataSet.DeviceRestrictedMedia.Where(rm => deletedDevices.Any(d => d.Equals(rm.IDDevice, StringComparison.OrdinalIgnoreCase)));
            foreach (var rmRow in orphanRows)
            {
                rmRow.Delete();
            }
            // AcceptChanges makes the deletions final at once rather than leaving them for a later
            // merge.
            _configurationDataSet.AcceptChanges();
        }

        /// <summary>
        /// Cleanup function.
        /// </summary>
        /// <param name="configurationDataSet"></param>
        private static void CleanupOrphanData(ConfigurationDataSet configurationDataSet)
        {
            // Definitions are shared by digest; one is removed only when no hardware row in the
            // same dataset uses it.
            var orphanRows = configurationDataSet.HardwareDefinition.Where(hd => !configurationDataSet.Hardware.Any(h => string.Equals(h.C18NDigest, hd.C18NDigest, StringComparison.Ordinal)));

            foreach (var hwRow in orphanRows)
            {
                hwRow.Delete();
            }

            configurationDataSet.AcceptChanges();
        }

        /// <summary>
        /// Merge a configuration dataset general diffgram with the existing dataset.
        /// </summary>
        /// <param name="diffgram">the diffgram to use for the update</param>
        /// <param name="forcePersist">do not wait for save to disk</param>
        /// <param name="localUpdateHardware">This update is a local update of hardware, driver or lists of camera omit in hardware setup</param>
        public void UpdateConfigurationDatasetFromDiffgram(ConfigurationDataSet diffgram, bool forcePersist, bool localUpdateHardware)
        {
            using (_rwLock.WriterLock)
            {
                // Quarantine is set before the merge, so a server diffgram preprocessed after this
                // call already ignores the hardware.
                if (localUpdateHardware)
                {
                    // If changes for hardware are made on recorder, hardware is put in quarantine to avoid that changes are overwritten by server.
                    // If server changes are overwritten on recorder, server would not get changes from recorder later and this would cause even more confusion
                    // By removing item in quarantine when hardware definition is updated on server, the communication is synced back, but client might have failed scanning hardware while quarantined...
                    foreach (ConfigurationDataSet.HardwareRow hardwareRow in diffgram.Hardware)
                    {
                        var hardwareId = new Guid(hardwareRow.IDHardware);
                        // Every hardware row in the diffgram is quarantined, not just changed
                        // ones; the id stays quarantined until a server update brings the same
                        // definition digest.
                        quarantineHardwareIds.Add(hardwareId);
                        EngineLogger.LogInformation("Putting hardware in quarantine due to a local-only update. Hardware id: {0}", hardwareId);
                    }
                }

                // Before any dataset is loaded the merge is skipped, although the hardware ids
                // above are already quarantined.
                if (_configurationDataSet != null)
                {
                    _configurationDataSet.Merge(diffgram);
                    // AcceptChanges right after Merge makes the merged rows look unchanged, so
                    // GetChanges later reports only changes made by the recorder engine.
                    _configurationDataSet.AcceptChanges();

                    if (diffgram.EventTypes.Count > 0)
                    {
                        RefreshEventTypeCache();
                    }

                    PostDiffgramUpdate();

                    _saveToDiscPending = true;

                    // forcePersist saves before the writer lock is released; otherwise the save
                    // happens up to five seconds later on the timer thread.
                    if (forcePersist)
                    {
                        InternalSaveConfigurationDatasetCache();
                    }
                    else
                    {
                        ActivateDelaySaveTimer();
                    }
                }
            }
        }

        /// <summary>
        /// Apply a new configuration to the PTZ manager provider.
        /// </summary>
        public void ApplyPtzManagerConfiguration()
        {
            using (_rwLock.ReaderLock)
            {
                _recorder.PtzProvider.SetConfiguration(_configurationDataSet);
            }
        }

        /// <summary>
        /// Apply configuration to the Recording Server Engine
        /// </summary>
        public bool ApplyEngineConfiguration()
        {
            // This check runs before the reader lock is taken, so it only guards against a dataset
            // that was never loaded.
            if (_configurationDataSet == null)
            {
                throw new InvalidOperationException("Applying engine configuration before configuration is initialized.");
            }

            HardwareConfiguration[] hwConfigurations;

            using (_rwLock.ReaderLock)
            {
                ConfigurationDataSet.RecordersRow recordersRow =
                    _configurationDataSet.Recorders.FindByIDRecorder(Recorder.Instance.RecorderId.ToString());

                // A dataset that does not contain this recorder is not applied; false tells the
                // caller nothing was set on the engine.
                if (recordersRow == null)
                {
                    return false;
                }

                // The query is lazy: the loop below and the ToArray further down each run it, so
                // every hardware configuration is built twice. Both runs are inside the reader
                // lock, so both see the same data.
                var query = _configurationDataSet.Hardware
                    .AsParallel()
                    .Select(r =>
                        new { Id = new Guid(r.IDHardware), Settings = GetHardwareConfigurationInternal(new Guid(r.IDHardware)) });

                foreach (var result in query)
                {
                    if (result.Settings == null)
                    {
                        EngineLogger.LogWarning("No configuration found in local data set for hardware. Hardware id: {0}", result.Id);
                    }
                }

                // Hardware with no configuration is left out rather than stopping the whole apply;
                // an exception from GetHardwareConfigurationInternal still stops it.
                hwConfigurations = query.Where(c => c.Settings != null).Select(c => c.Settings).ToArray();

                string privacyMaskColor = GetSystemSetting("PrivacyMaskColor");
                int value = 0;
                // The colour setting is a signed ARGB integer as text; an unset or non-numeric
                // value keeps the current privacy mask colour.
                if (!string.IsNullOrEmpty(privacyMaskColor) && int.TryParse(privacyMaskColor, out value))
                {
                    PrivacyMask.SolidColor = Color.FromArgb(value);
                }
            }

            // The engine is given the configuration after the reader lock is released, so a slow
            // engine update does not hold up merges.
            _recorder.Engine.SetConfiguration(hwConfigurations);

            return true;
        }

        /// <summary>
        /// Apply new configuration to the rule engine
        /// </summary>
        public void ApplyRuleEngineConfiguration()
        {
            using (_rwLock.ReaderLock)
            {
                _recorder.RuleEngine.SetConfiguration(new ConfigurationAdapter(_configurationDataSet));
            }
        }

        /// <summary>
        /// Apply configuration to the Audio Message Manager
        /// </summary>
        public void ApplyAudioMessageManagerConfiguration()
        {
            using (_rwLock.ReaderLock)
            {
                _recorder.AudioMessageManager.SetConfiguration(_configurationDataSet);
            }
        }

        /// <summary>
        /// Apply configuration to the Log Manager
        /// </summary>
        public void ApplyLogManagerConfiguration()
        {
            using (_rwLock.ReaderLock)
            {
                RecorderLogManager.UpdateSystemSettings(_configurationDataSet.SystemSettings, RecorderConfiguration.LogManager);
            }
        }

        /// <summary>
        /// Apply configuration to the live multicast processor
        /// </summary>
        public void ApplyLiveMulticastProcessorConfiguration()
        {
            using (_rwLock.ReaderLock)
            {
                Recorder.Instance.LiveMulticastProcessor.SetConfiguration(_configurationDataSet);
            }
        }

        /// <summary>
        /// Apply configuration to the MediaDB
        /// </summary>
        public void ApplyMediaDbConfiguration()
        {
            using (_rwLock.ReaderLock)
            {
                // apply media sections to media database
                if (_configurationDataSet.RecordingStorage.Count == 0)
                {
                    // no media sections defined. use default media path as media section.
                    _recorder.MediaDbManager.AddRecordingStorage(_recorder.MediaDbManager.InitialStorageId, _recorder.MediaDbManager.InitialStorageName, _recorder.MediaDbManager.InitialStoragePath, _recorder.MediaDbManager.InitialBankId);
                    return;
                }

                foreach (var eachRow in _configurationDataSet.RecordingStorage)
                {
                    try
                    {
                        var storageId = new Guid(eachRow.pkid);

                        // QueryDatabaseStorageConfigurationFull takes the reader lock again inside
                        // this one; its devices are registered before ApplyConfiguration so the
                        // storage knows them when configured.
                        var config = QueryDatabaseStorageConfigurationFull(storageId);

                        var storage = _recorder.MediaDbManager.AddRecordingStorage(storageId, eachRow.name, eachRow.path, eachRow.bank_id);

                        foreach (var device in config.Devices)
                        {
                            _recorder.MediaDbManager.AddDevice(device.DeviceId, storage.Id);
                        }

                        storage.ApplyConfiguration(config);
                    }
                    catch (Exception)
                    {
                        // Logs which storage path failed, then rethrows so a storage that cannot
                        // be set up stops the apply.
                        EngineLogger.LogError("Failed to initialize storage area '{0}'", eachRow.path);
                        throw;
                    }
                }

                // Archives are added in order of retention time, shortest first, so each archive
                // follows the one it receives media from. Example: retentions 60, 1440 and 10080
                // minutes are added in that order.
                var storageArchives = _configurationDataSet.ArchiveStorage.OrderBy(ar => ar.retain_minutes);
                foreach (ConfigurationDataSet.ArchiveStorageRow row in storageArchives)
                {
                    try
                    {
                        _recorder.MediaDbManager.AddArchiveStorage(new Guid(row.pkid), row.name, row.path, row.folder, new Guid(row.recordingstorage_id), row.bank_id, row.mounted);
                    }
                    catch (Exception)
                    {
                        EngineLogger.LogError("Failed to initialize archive storage area '{0}'", row.path);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Apply configuration to the failover mediadb manager
        /// </summary>
        public void ApplyFailoverMediaDbConfiguration()
        {
            var storageConfig = QueryFailoverStorageConfiguration();

            // The recorder id is used as both storage id and bank id for the failover storage,
            // matching the storage info built in QueryFailoverStorageConfiguration.
            var storage = _recorder.MediaDbManager.AddRecordingStorage(storageConfig.RecordingStorage.Id, storageConfig.RecordingStorage.Name, storageConfig.RecordingStorage.Path, storageConfig.RecordingStorage.Id);

            foreach (var device in storageConfig.Devices)
            {
                _recorder.MediaDbManager.AddDevice(device.DeviceId, storage.Id);
            }

            storage.ApplyFailoverStorageConfiguration(storageConfig);
        }

        public void ApplyReApplyHardwareSettingsConfiguration()
        {
            using (_rwLock.ReaderLock)
            {
                _recorder.ReapplyHardwareSettingsManager.SetConfiguration(_configurationDataSet);
            }
        }

        /// <summary>
        /// Create all required live tables and then all live tables are distributed to the local database.
        /// </summary>
        public void CreateTablesAndApplyTableDistribution()
        {
            using (_rwLock.ReaderLock)
            {
                RawDbChannel channel = MediaDb.CreateChannel();
                try
                {
                    // create and distribute device live tables
                    CreateLiveTablesFromDevicesAndApplyTableDistribution(channel);

                    // create all live tables (full list), only for non failover recorders
                    if (!RecorderConfiguration.FailoverServer.InstalledAsFailoverServer)
                    {
                        // A failover recorder creates live tables only for devices, never for the
                        // full track info list.
                        CreateLiveTablesFromDeviceTrackInfo(channel);
                    }
                }
                catch (Exception e)
                {
                    EngineLogger.LogError("ApplyTableDistribution, ex: '{0}'", e.ToString());
                    throw;
                }
                finally
                {
                    if (channel != null)
                    {
                        // The channel is closed on every path; errors are logged and passed on to
                        // the caller.
                        channel.Close();
                    }
                }
            }

        }

        /// <summary>
        /// Create all device live tables and apply live tables destribution to all databases.
        /// </summary>
        /// <param name="channel">channel to use when creating tables</param>
        private void CreateLiveTablesFromDevicesAndApplyTableDistribution(RawDbChannel channel)
        {
            foreach (var deviceRow in _configurationDataSet.Devices)
            {
                if (!RegisteredDeviceType.IsRecordingDeviceType(deviceRow.DeviceType))
                {
                    // only create live tables for recordig devices
                    continue;
                }

                var deviceId = new Guid(deviceRow.IDDevice);

                // Devices whose storage is offline are skipped, so their tables are created on a
                // later call once the storage is online.
                if (!MediaDbManager.IsStorageOnlineForDevice(deviceId))
                {
                    // only handle database configuration for devices connected to online storages
                    continue;
                }

                var deviceInfo = DeviceProvider.GetDeviceInfo(deviceId);

                var devTracks = FindDeviceTracksInternal(deviceId);
                // Lazy: the distribution is queried while enumerating inside the table lock, one
                // query per track.
                var tracksAndDataDistribution = devTracks.Select(dt => new
                {
                    dt.Id,
                    dt.TableName,
                    dt.TableGroupName,
                    DataDistribution = QueryTableDistributionByTrack(dt.Id)
                });


                // Table def creation needs the Sync lock in order not to interfer with LiveTableList refreshes
                lock (deviceInfo.TableSync)
                {
                    // The storage lookup is done at most once per device, and only if a missing
                    // table must be created.
                    RecordingStorageConfigurationInfo storage = null;
                    foreach (var track in tracksAndDataDistribution)
                    {
                        bool shouldApplyTableDistribution = false;
                        // A track with no existing table and no distribution entries gets no table
                        // and no distribution.
                        if (MediaDb.LiveTableExists(track.TableName, channel))
                        {
                            // table already exists
                            shouldApplyTableDistribution = true;
                        }
                        else if (track.DataDistribution.Any())
                        {
                            if (storage == null)
                            {
                                storage = QueryRecordingStorageConfigurationInfoByIdDevice(deviceId);
                            }
                            MediaDb.CreateAndConfigureTableLight(track.TableName, deviceRow.Name, track.TableGroupName, deviceRow.DeviceType, storage, channel);
                            shouldApplyTableDistribution = true;
                        }

                        if (shouldApplyTableDistribution)
                        {
                            MediaDb.ApplyTableDistribution(track.TableName, track.DataDistribution);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Create all live tables that needs to be created but missing.
        /// </summary>
        /// <param name="channel">channel to use when creating tables</param>
        private void CreateLiveTablesFromDeviceTrackInfo(RawDbChannel channel)
        {
            // Runs only when every storage is online; otherwise nothing is created.
            if (MediaDbManager.AreAllStoragesOnline())
            {
                foreach (var deviceTrackInfoRow in _configurationDataSet.DeviceTrackInfo)
                {
                    if (!MediaDb.LiveTableExists(deviceTrackInfoRow.IDTrack.ToString(), channel))
                    {
                        // Synthetic tracks carry no flags here, so the track is built with false
                        // values and DateTime.MinValue for the only-use-after time.
                        var track = new Track(deviceTrackInfoRow.IDTrack, deviceTrackInfoRow.IDTrackDefinition, false, false, false, DateTime.MinValue);
                        // Uses the default storage for every synthetic track;
                        // DefaultRecordingStorageConfigurationInfo throws unless exactly one
                        // storage row is the default.
                        MediaDb.CreateAndConfigureTableLight(track.TableName, deviceTrackInfoRow.Name, track.TableGroupName, deviceTrackInfoRow.DeviceType, DefaultRecordingStorageConfigurationInfo, channel);
                    }
                }
            }
        }

        /// <summary>
        /// Apply evidence locks to the media database.
        /// </summary>
        public void ApplyEvidenceLocks()
        {
            using (_rwLock.ReaderLock)
            {
                try
                {
                    // get all evidence locks from dataset
                    var trackAndEvidencesDictionary = new Dictionary<Guid, List<EvidenceLock>>(); // key is TrackID

                    // Groups lock rows by track id so the media database gets one entry per track.
                    // Example: three locks on track A and one on track B give two entries.
                    foreach (var deviceTrackEvidenceLock in _configurationDataSet.DeviceTrackEvidenceLock)
                    {
                        List<EvidenceLock> evidenceLocks;
                        var trackId = deviceTrackEvidenceLock.IDTrack;
                        if (!trackAndEvidencesDictionary.TryGetValue(trackId, out evidenceLocks))
                        {
                            evidenceLocks = new List<EvidenceLock>();
                            trackAndEvidencesDictionary.Add(trackId, evidenceLocks);
                        }

                        evidenceLocks.Add(new EvidenceLock(deviceTrackEvidenceLock.IDMarkedData.ToString(), deviceTrackEvidenceLock.IDDevice, trackId.ToString(), deviceTrackEvidenceLock.GetStartTime(), deviceTrackEvidenceLock.GetEndTime()));
                    }

                    // create evidence lock list
                    var evidenceLockInfo = new List<EvidenceLocks>();
                    foreach (var keyValuePair in trackAndEvidencesDictionary)
                    {
                        evidenceLockInfo.Add(new EvidenceLocks(keyValuePair.Key.ToString(), keyValuePair.Value));
                    }

                    // set evidence lock info to media database
                    MediaDb.SetEvidenceLocks(evidenceLockInfo);
                }
                catch (Exception e)
                {
                    EngineLogger.LogError("ApplyEvidenceLocks, ex: '{0}'", e.ToString());
                    throw;
                }
            }
        }

        /// <summary>
        /// Get a merge ready diffgram containing updated information from the recording service
        /// </summary>
        public RecorderSpecificConfigurationDto GetDiffgramWithUpdatesFromRecorder()
        {
            ConfigurationDataSet changes = null;
            string eventTypesUpdate = null;
            // The writer lock is needed because the engine writes its current state into the live
            // dataset.
            using (_rwLock.WriterLock)
            {
                // Update data set with new information from recorder engine
                _recorder.Engine.GetConfiguration(_configurationDataSet);
                eventTypesUpdate = _recorder.Engine.GetDeviceEventChanges(_configurationDataSet);

                // Get all changes 
                changes = _configurationDataSet.GetChanges();

                using (ConfigurationManager cm = new ConfigurationManager(_configurationDataSet, new NoDynamicLoadDatasetLoader()))
                {
                    ConfigurationDataSet.UpdateEventTypes(cm, eventTypesUpdate);
                    // AcceptChanges clears the row states, so the same changes are not reported
                    // twice by the next call.
                    cm.Dataset.AcceptChanges();
                }

                // A save is scheduled even when nothing changed.
                _saveToDiscPending = true;

                ActivateDelaySaveTimer();
            }

            // Null means there is nothing to send to the server.
            if (changes == null && string.IsNullOrEmpty(eventTypesUpdate))
            {
                return null;
            }

            SystemConfigurationDto configSet;
            if (changes == null)
            {
                // Event types alone still need a config set, so an empty dataset is sent with
                // them.
                configSet = new SystemConfigurationDto(new ConfigurationDataSet());
            }
            else
            {
                configSet = new SystemConfigurationDto(changes);
            }

            List<KeyValueDto> rsSpecificData = new List<KeyValueDto>();
            if (!string.IsNullOrEmpty(eventTypesUpdate))
            {
                rsSpecificData.Add(new KeyValueDto("EventTypes", eventTypesUpdate));
            }

            return new RecorderSpecificConfigurationDto(configSet, rsSpecificData.ToArray());
        }

        /// <summary>
        /// Return the recorder license.
        /// </summary>
        /// <returns></returns>
        public byte[] GetRecorderLicenseData()
        {
            using (_rwLock.ReaderLock)
            {
                ConfigurationDataSet.LicenseRow licenseRow = _configurationDataSet.License.FindByIDLicense(_recorder.RecorderId);

                if (licenseRow == null)
                {
                    // A missing license row gives an empty array, not null.
                    return new byte[] { };
                }

                return System.Text.Encoding.UTF8.GetBytes(licenseRow.Data);
            }
        }


        /// <summary>
        /// Request the current installed certificate public key.
        /// </summary>
        /// <returns></returns>
        public string QueryDatabaseSigningCertificate()
        {
            using (_rwLock.ReaderLock)
            {
                var certificate = GetSystemSetting("MediaDBCertificate");
                if (!string.IsNullOrEmpty(certificate))
                {
                    return certificate;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Return true if device is local.
        /// </summary>
        /// <param name="deviceId">Device id</param>
        /// <returns>true or falst</returns>
        public bool IsLocalDevice(Guid deviceId)
        {
            using (_rwLock.ReaderLock)
            {
                ConfigurationDataSet.DevicesRow device = _configurationDataSet.Devices.FindByIDDevice(deviceId.ToString());
                if (device == null)
                {
                    return false;
                }

                ConfigurationDataSet.HardwareRow hardware = _configurationDataSet.Hardware.FindByIDHardware(device.IDHardware);
                if (hardware == null)
                {
                    return false;
                }

                // The hardware's IDRecorder must be a parsable guid, or this throws.
                return _recorder.RecorderId == new Guid(hardware.IDRecorder);
            }
        }

        /// <summary>
        /// Find the hardware display name.
        /// </summary>
        /// <param name="hardwareId">the hardware id</param>
        /// <returns>hardware name</returns>
        public string FindHardwareDisplayName(Guid hardwareId)
        {
            using (_rwLock.ReaderLock)
            {
                var row = _configurationDataSet.Hardware.FindByIDHardware(hardwareId);
                return row == null ? string.Empty : row.Name;
            }
        }

        /// <summary>
        /// Find the device configurationInfo for a track.
        /// Handles both physical device tracks and synthetic tracks.
        /// </summary>
        /// <param name="trackId"></param>
        /// <returns></returns>
        public DeviceConfigurationInfo FindDeviceConfigurationInfo(Guid trackId)
        {
            using (_rwLock.ReaderLock)
            {
                ConfigurationDataSet.DeviceTrackRow devTrackRow = _configurationDataSet.DeviceTrack.FindByIDTrack(trackId);

                if (devTrackRow == null)
                {
                    return null;
                }

                ConfigurationDataSet.DevicesRow deviceRow = _configurationDataSet.Devices.FindByIDDevice(devTrackRow.IDDevice);

                if (deviceRow == null)
                {
                    return null;
                }

                var configInfo = DeviceConfigurationInfo.FromDataRow(deviceRow);

                return configInfo;
            }
        }


        public string FindDeviceDisplayName(Guid deviceId)
        {
            using (_rwLock.ReaderLock)
            {
                // This passes a device id to FindDeviceConfigurationInfo, which looks the id up as
                // a track id; it returns a name only when the id is found in the DeviceTrack
                // table.
                var deviceInfo = FindDeviceConfigurationInfo(deviceId);
                return deviceInfo == null ? string.Empty : deviceInfo.Name;
            }
        }


        /// <summary>
        /// Find the patrolling profile configuration for a patrolling schema.
        /// </summary>
        /// <param name="patrollingSchemaId">schema id</param>
        /// <returns>profile configuration</returns>
        public string FindPatrollingProfileNameFromPatrollingSchemaId(Guid patrollingSchemaId)
        {
            using (_rwLock.ReaderLock)
            {
                var row = _configurationDataSet.PatrollingProfiles.FindByIDPatrollingProfile(patrollingSchemaId.ToString());
                return row == null ? string.Empty : row.Name;
            }
        }

        /// <summary>
        /// Find manual recording timeout
        /// </summary>
        /// <param name="deviceId">device id</param>
        /// <returns>timeout in seconds</returns>
        public int FindManualRecordingTimeoutSec(Guid deviceId)
        {
            using (_rwLock.ReaderLock)
            {
                var deviceRow = _configurationDataSet.RecordingStorageDevice.FindByIDDevice(deviceId);
                if (deviceRow == null)
                {
                    return 0;
                }

                if (deviceRow.manual_timeout_enabled)
                {
                    // The stored timeout is in minutes and is returned in seconds. Example: 5
                    // gives 300.
                    return deviceRow.manual_timeout * 60;
                }

                return 0;
            }
        }

        /// <summary>
        /// Find playback from edge storage when interconnected recordings are missing
        /// </summary>
        /// <param name="deviceId">device id</param>
        public bool FindEdgeStoragePlayback(Guid deviceId)
        {
            using (_rwLock.ReaderLock)
            {
                var deviceRow = _configurationDataSet.RecordingStorageDevice.FindByIDDevice(deviceId);
                return deviceRow?.edgestorage_playback ?? false;
            }
        }

        /// <summary>
        /// Find manual PTZ session timeout
        /// </summary>
        /// <param name="deviceId">Device id</param>
        /// <returns>timeout in seconds</returns>
        public int FindManualPtzSessionTimeout(Guid deviceId)
        {
            using (_rwLock.ReaderLock)
            {
                var deviceRow = _configurationDataSet.Devices.FindByIDDevice(deviceId);
                if (deviceRow == null)
                {
                    return 0;
                }

                // -1 means use the system-wide default; a setting that is present but not an
                // integer makes int.Parse throw.
                if (deviceRow.PtzManualSessionTimeout.Equals(-1))
                {
                    // Use default value from system settings
                    string timeoutSetting = GetSystemSetting("PtzManualSessionTimeoutSec");
                    if (!string.IsNullOrEmpty(timeoutSetting))
                    {
                        return int.Parse(timeoutSetting, CultureInfo.InvariantCulture);
                    }
                    return 0;
                }

                return deviceRow.PtzManualSessionTimeout;
            }
        }

        /// <summary>
        /// Find pause patrolling timeout
        /// </summary>
        /// <param name="deviceId">Device id</param>
        /// <returns>timeout in seconds</returns>
        public int FindPausePatrollingTimeout(Guid deviceId)
        {
            using (_rwLock.ReaderLock)
            {
                var deviceRow = _configurationDataSet.Devices.FindByIDDevice(deviceId);
                if (deviceRow == null)
                {
                    return 0;
                }

                // -1 means use the system-wide pause patrolling default.
                if (deviceRow.PtzExtendedManualSessionTimeout.Equals(-1))
                {
                    // Use default value from system settings
                    string timeoutSetting = GetSystemSetting("PausePatrollingTimeoutSec");
                    if (!string.IsNullOrEmpty(timeoutSetting))
                    {
                        return int.Parse(timeoutSetting, CultureInfo.InvariantCulture);
                    }

                    return 0;
                }

                return deviceRow.PtzExtendedManualSessionTimeout;
            }
        }

        /// <summary>
        /// Find Reserved PTZ session timeout
        /// </summary>
        /// <param name="deviceId">Device id</param>
        /// <returns>timeout in seconds</returns>
        public int FindReservedPtzSessionTimeout(Guid deviceId)
        {
            using (_rwLock.ReaderLock)
            {
                var deviceRow = _configurationDataSet.Devices.FindByIDDevice(deviceId);
                if (deviceRow == null)
                {
                    return 0;
                }

                // -1 means use the system-wide reserved session default.
                if (deviceRow.PtzReservedSessionTimeout.Equals(-1))
                {
                    // Use default value from system settings
                    string timeoutSetting = GetSystemSetting("PtzReservedSessionTimeoutSec");
                    if (!string.IsNullOrEmpty(timeoutSetting))
                    {
                        return int.Parse(timeoutSetting, CultureInfo.InvariantCulture);
                    }

                    return 0;
                }

                return deviceRow.PtzReservedSessionTimeout;
            }
        }

        /// <summary>
        /// Query all track ids with data distribution for a specified recording server.
        /// </summary>
        /// <param name="recorderId">recorder id to use for query</param>
        public IEnumerable<Guid> QueryTrackIdsWithDataDistributionByRecorder(Guid recorderId)
        {
            using (_rwLock.ReaderLock)
            {
                // The list is built inside the lock so callers never enumerate the table after the
                // lock is released.
                return _configurationDataSet.DeviceDataDistribution.Where(r => new Guid(r.recorder_id) == recorderId).Select(r => r.track_id).ToList();
            }
        }

        /// <summary>
        /// Query recording storage configuration for a specified recording bank.
        /// </summary>
        /// <param name="recordingStorageId">id of the recording storage</param>
        /// <returns></returns>
        public RecordingStorageConfigurationInfo QueryRecordingStorageConfigurationInfo(Guid recordingStorageId)
        {
            using (_rwLock.ReaderLock)
            {
                var storageRow = _configurationDataSet.RecordingStorage.FindBypkid(recordingStorageId.ToString());
                if (storageRow == null)
                {
                    return null;
                }

                return RecordingStorageConfigurationInfo.FromDataRow(storageRow);
            }
        }

        /// <summary>
        /// Find recording storage related to the specific device.
        /// </summary>
        /// <param name="deviceId">ID of the device.</param>
        /// <returns>Storage configuration matches device.</returns>
        public RecordingStorageConfigurationInfo QueryRecordingStorageConfigurationInfoByIdDevice(Guid deviceId)
        {
            using (_rwLock.ReaderLock)
            {
                var recordingStorageDevice = _configurationDataSet.RecordingStorageDevice.FindByIDDevice(deviceId);
                if (recordingStorageDevice == null)
                {
                    return null;
                }

                var recordingStorageRow = _configurationDataSet.RecordingStorage.FindBypkid(recordingStorageDevice.recordingstorage_id);
                if (recordingStorageRow == null)
                {
                    return null;
                }

                return RecordingStorageConfigurationInfo.FromDataRow(recordingStorageRow);
            }
        }

        /// <summary>
        /// Query the default recording storage configuration.
        /// </summary>
        public RecordingStorageConfigurationInfo DefaultRecordingStorageConfigurationInfo
        {
            get
            {
                using (_rwLock.ReaderLock)
                {
                    // Single throws when there is no default storage or more than one, so the null
                    // check below never returns.
                    var row = _configurationDataSet.RecordingStorage.Single(r => r.is_default);

                    if (row == null)
                    {
                        return null;
                    }

                    return RecordingStorageConfigurationInfo.FromDataRow(row);
                }
            }
        }

        /// <summary>
        /// Query a archive storage storage.
        /// </summary>
        /// <param name="archiveStorageId">id of the archive storage</param>
        /// <returns></returns>
        public ArchiveStorageConfigurationInfo QueryArchiveStorageConfigurationInfo(Guid archiveStorageId)
        {
            using (_rwLock.ReaderLock)
            {
                var storageArchiveRow = _configurationDataSet.ArchiveStorage.FindBypkid(archiveStorageId.ToString());
                if (storageArchiveRow == null)
                {
                    return null;
                }

                return ArchiveStorageConfigurationInfo.FromDataRow(storageArchiveRow);
            }
        }

        /// <summary>
        /// Query full media database storage configuration for a recording storage.
        /// </summary>
        /// <param name="recordingStorageId">id of the recording storage</param>
        /// <returns></returns>
        public StorageConfigurationFull QueryDatabaseStorageConfigurationFull(Guid recordingStorageId)
        {
            // ReSharper disable once UseObjectOrCollectionInitializer  for increased readability.
            using (_rwLock.ReaderLock)
            {
                var recordingStorageRow = _configurationDataSet.RecordingStorage.FindBypkid(recordingStorageId.ToString());
                if (recordingStorageRow == null)
                {
                    return null;
                }

                var storageInfo = RecordingStorageConfigurationInfo.FromDataRow(recordingStorageRow);

                var storageConfig = new StorageConfigurationFull();
                storageConfig.RecordingStorage = storageInfo;

                // Archives found by the storage row's key, in table order.
                foreach (ConfigurationDataSet.ArchiveStorageRow row in _configurationDataSet.ArchiveStorage.FindByRecordingStorageId(recordingStorageRow.pkid))
                {
                    var archiveStorageInfo = ArchiveStorageConfigurationInfo.FromDataRow(row);
                    storageConfig.ArchiveStorages.Add(archiveStorageInfo);
                }

                foreach (ConfigurationDataSet.RecordingStorageDeviceRow row in _configurationDataSet.RecordingStorageDevice.FindByRecordingStorageId(recordingStorageId))
                {
                    // Device row may be null when the storage refers to a device not in the
                    // Devices table.
                    var deviceRow = _configurationDataSet.Devices.FindByIDDevice(row.device_id);

                    var recordingStorageDeviceConfigurationInfo = RecordingStorageDeviceConfigurationInfo.FromDataRow(row, deviceRow);
                    storageConfig.Devices.Add(recordingStorageDeviceConfigurationInfo);
                }

                return storageConfig;
            }
        }

        /// <summary>
        /// Query banks media database storage configuration for a recording storage.
        /// </summary>
        /// <param name="recordingStorageId">id of the recording storage</param>
        /// <returns></returns>
        public StorageConfigurationBanks QueryDatabaseStorageConfigurationBanks(Guid recordingStorageId)
        {
            using (_rwLock.ReaderLock)
            {
                var recordingStorageRow = _configurationDataSet.RecordingStorage.FindBypkid(recordingStorageId.ToString());
                if (recordingStorageRow == null)
                {
                    return null;
                }

                var storageInfo = RecordingStorageConfigurationInfo.FromDataRow(recordingStorageRow);

                var storageConfig = new StorageConfigurationBanks { RecordingStorage = storageInfo };

                foreach (ConfigurationDataSet.ArchiveStorageRow row in _configurationDataSet.ArchiveStorage.FindByRecordingStorageId(recordingStorageRow.pkid))
                {
                    var archiveStorageInfo = ArchiveStorageConfigurationInfo.FromDataRow(row);
                    storageConfig.ArchiveStorages.Add(archiveStorageInfo);
                }

                return storageConfig;
            }
        }

        /// <summary>
        /// Query banks media database storage configuration for an archive storage.
        /// </summary>
        /// <param name="archiveId">id of the archive storage</param>
        /// <returns></returns>
        public StorageConfigurationBanks QueryDatabaseStorageConfigurationBanksByArchive(Guid archiveId)
        {
            using (_rwLock.ReaderLock)
            {
                var archiveStorageRow = _configurationDataSet.ArchiveStorage.FindBypkid(archiveId.ToString());
                if (archiveStorageRow == null)
                {
                    return null;
                }

                var recordingStorageRow = _configurationDataSet.RecordingStorage.FindBypkid(archiveStorageRow.recordingstorage_id);
                if (recordingStorageRow == null)
                {
                    return null;
                }

                var storageInfo = RecordingStorageConfigurationInfo.FromDataRow(recordingStorageRow);

                var storageConfig = new StorageConfigurationBanks { RecordingStorage = storageInfo };

                foreach (ConfigurationDataSet.ArchiveStorageRow row in _configurationDataSet.ArchiveStorage.FindByRecordingStorageId(recordingStorageRow.pkid))
                {
                    var archiveStorageInfo = ArchiveStorageConfigurationInfo.FromDataRow(row);
                    storageConfig.ArchiveStorages.Add(archiveStorageInfo);
                }

                return storageConfig;
            }
        }

        /// <summary>
        /// Query a media database storage configuration for a device.
        /// </summary>
        /// <param name="deviceId">id of the device</param>
        /// <returns></returns>
        public DeviceStorageConfigurationInfo QueryDatabaseConfigurationByDeviceId(Guid deviceId)
        {
            using (_rwLock.ReaderLock)
            {
                var deviceRow = _configurationDataSet.Devices.FindByIDDevice(deviceId);
                if (deviceRow == null)
                {
                    return null;
                }

                var recordingStorageDeviceRow = _configurationDataSet.RecordingStorageDevice.FindByIDDevice(deviceId);
                if (recordingStorageDeviceRow == null)
                {
                    return null;
                }

                var recordingStorageRow = _configurationDataSet.RecordingStorage.FindBypkid(recordingStorageDeviceRow.recordingstorage_id);
                if (recordingStorageRow == null)
                {
                    return null;
                }

                var tracks = FindDeviceTracksInternal(deviceId);
                // A device without tracks gets no storage configuration.
                if (!tracks.Any())
                {
                    return null;
                }

                var config = DeviceStorageConfigurationInfo.FromDataRows(recordingStorageRow, recordingStorageDeviceRow, deviceRow, tracks);

                return config;
            }
        }

        /// <summary>
        /// Query a media database storage configuration for a device from a track id.
        /// </summary>
        /// <param name="trackId">id of the track</param>
        /// <returns></returns>
        public DeviceStorageConfigurationInfo QueryDatabaseConfigurationByTrackId(Guid trackId)
        {
            using (_rwLock.ReaderLock)
            {
                Guid deviceId = QueryDeviceIdByTrackId(trackId);
                if (deviceId == Guid.Empty)
                {
                    return null;
                }

                // The reader lock is taken again inside, through QueryDeviceIdByTrackId and
                // QueryDatabaseConfigurationByDeviceId.
                return QueryDatabaseConfigurationByDeviceId(deviceId);
            }
        }

        /// <summary>
        /// Query the failover storage configuration.
        /// </summary>
        /// <returns></returns>
        public StorageConfigurationFailover QueryFailoverStorageConfiguration()
        {
            using (_rwLock.ReaderLock)
            {
                // Failover storage comes from local recorder settings, not from the dataset; the
                // recorder id serves as id and bank id.
                var storageInfo = new RecordingStorageConfigurationInfo
                                       (
                                        RecorderConfiguration.Main.RecorderId,
                                        RecorderConfiguration.Database.DefaultDatabasePath,
                                        Recorder.Instance.DisplayName,
                                        RecorderConfiguration.Database.FailoverStorage.MaxRetentionMinutes,
                                        RecorderConfiguration.Database.FailoverStorage.MaxSizeMB,
                                        false,
                                        null,
                                        null,
                                        null,
                                        RecorderConfiguration.Main.RecorderId,
                                        RecorderConfiguration.Main.RecorderId
                                       );

                var storageConfig = new StorageConfigurationFailover();
                storageConfig.RecordingStorage = storageInfo;

                // Every storage-device row is included, whatever storage it belongs to.
                foreach (ConfigurationDataSet.RecordingStorageDeviceRow row in _configurationDataSet.RecordingStorageDevice)
                {
                    var deviceRow = _configurationDataSet.Devices.FindByIDDevice(row.device_id);
                    var recordingStorageInfo = RecordingStorageDeviceConfigurationInfo.FromDataRow(row, deviceRow);
                    storageConfig.Devices.Add(recordingStorageInfo);
                }

                return storageConfig;
            }
        }

        /// <summary>
        /// Query recording storage configuration that applies to a specified device. Calculated from core data.
        /// </summary>
        /// <returns></returns>

        public IDictionary<Guid, TimeSpan> QueryDatabaseConfigurationMaxRetentionTimeDevices()
        {
            using (_rwLock.ReaderLock)
            {
                var recordingStorageRow = new Dictionary<Guid, int>();
                foreach (ConfigurationDataSet.RecordingStorageRow row in _configurationDataSet.RecordingStorage)
                {
                    // Add throws on duplicate storage ids.
                    recordingStorageRow.Add(new Guid(row.pkid), row.retain_minutes);
                }

                foreach (ConfigurationDataSet.ArchiveStorageRow row in _configurationDataSet.ArchiveStorage)
                {
                    Guid recordingStorageId = new Guid(row.recordingstorage_id);
                    // A recording storage's retention is raised to its longest archive retention.
                    // Example: 1440 minutes recording with archives of 10080 and 43200 gives
                    // 43200. An archive whose storage is not listed makes the indexer throw.
                    if (recordingStorageRow[recordingStorageId] < row.retain_minutes)
                    {
                        recordingStorageRow[recordingStorageId] = row.retain_minutes;
                    }
                }

                var deviceStorageConfigurationInfos = new Dictionary<Guid, TimeSpan>();
                foreach (ConfigurationDataSet.RecordingStorageDeviceRow row in _configurationDataSet.RecordingStorageDevice)
                {
                    // Add throws if one device has two storage rows.
                    deviceStorageConfigurationInfos.Add(new Guid(row.device_id),
                        TimeSpan.FromMinutes(recordingStorageRow[new Guid(row.recordingstorage_id)]));
                }

                return deviceStorageConfigurationInfos;
            }
        }

        /// <summary>
        /// Find the device id for a track
        /// </summary>
        /// <param name="trackId">track id</param>
        /// <returns>device id</returns>
        public Guid QueryDeviceIdByTrackId(Guid trackId)
        {
            using (_rwLock.ReaderLock)
            {
                var deviceTrackRow = _configurationDataSet.DeviceTrack.FindByIDTrack(trackId);
                if (deviceTrackRow != null)
                {
                    var deviceId = new Guid(deviceTrackRow.IDDevice);
                    return deviceId;
                }
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Gets the device or storage archive root directory's parent directory
        /// </summary>
        /// <param name="path">It is a path that is intended to be created. InvalidArgumentException is thrown if an invalid path is entered</param>
        /// <returns></returns>
        public Guid FindRecordingStorageIdFromPath(string path)
        {
            // Validate that the path is valid.
            // The assumption is that the last folder in the specified media database is the recording storage ID.
            // If the ID cannot be parsed, it is an invalid path and, therefore, an exception must be thrown.
            if (path == null)
                throw new ArgumentNullException("path");

            string recordingStorageIdString;

            // Take out the last folder from the path (in order to remain consistent irrespective of whether the user put in a trailing separator or not).
            if (path[path.Length - 1] == Path.DirectorySeparatorChar)
            {
                // With a trailing separator, the directory name before it is taken. Example:
                // "D:\media\<id>\" gives "<id>". A path of one character or with no folder name
                // leaves an empty string, and new Guid then throws.
                recordingStorageIdString = Path.GetFileName(Path.GetDirectoryName(path));
            }
            else
            {
                recordingStorageIdString = Path.GetFileName(path);
            }

            Guid recordingStorageId = new Guid(recordingStorageIdString);
            // If the directory is directly within the recording server directry, it is an archive.
            // Archives are found through reverse lookup via the dataset.
            if (!recordingStorageId.Equals(Recorder.Instance.RecorderId))
                return recordingStorageId;

            string recordingStorageIdFromPath = string.Empty;

            using (_rwLock.ReaderLock)
            {
                // calculate archive path
                string archivePath = path.Substring(0, path.Length - recordingStorageIdString.Length - 1);
                string archiveFolder = recordingStorageId.ToString().ToUpperInvariant();

                ConfigurationDataSet.ArchiveStorageRow archiveRow = _configurationDataSet.ArchiveStorage.FirstOrDefault(
                    x =>
                    {
                        return x.path.Equals(archivePath, StringComparison.OrdinalIgnoreCase) &&
                            x.folder.Equals(archiveFolder, StringComparison.OrdinalIgnoreCase);
                    });
                if (archiveRow != null)
                {
                    recordingStorageIdFromPath = archiveRow.pkid;
                }
                else
                {
                    // Without a matching archive row, the recorder id itself is returned.
                    recordingStorageIdFromPath = archiveFolder;
                }
            }

            return new Guid(recordingStorageIdFromPath);
        }

        /// <summary>
        /// Return the targed archive storage id given a source bank
        /// </summary>
        /// <param name="sourceBankId">the given bank id</param>
        /// <returns>the target archive storage id</returns>
        public string QueryTargetArchiveStorageIdFromSourceBankId(string sourceBankId)
        {
            Guid sourceBankGuid;
            if (!Guid.TryParse(sourceBankId, out sourceBankGuid))
            {
                // source bank is not valid guid, ignore this bank
                return null;
            }

            StorageConfigurationBanks recordingconfig = QueryDatabaseStorageConfigurationBanks(sourceBankGuid);
            if (recordingconfig != null)
            {
                // find archive with lowest retention time
                var firstArchive = recordingconfig.ArchiveStorages.OrderBy(a => a.RetainMinutes).FirstOrDefault();
                if (firstArchive == null)
                {
                    // no archives
                    return null;
                }

                // ..the target bank
                return firstArchive.Id.ToString();
            }

            StorageConfigurationBanks archiveconfig = QueryDatabaseStorageConfigurationBanksByArchive(sourceBankGuid);
            if (archiveconfig == null)
            {
                // no storage for the source bank
                return null;
            }

            var list = new LinkedList<ArchiveStorageConfigurationInfo>(archiveconfig.ArchiveStorages.OrderBy(a => a.RetainMinutes));
            // Archives are chained by rising retention; each archive moves into the next longer
            // one, and the longest has none. First cannot fail because the banks were found
            // through this archive.
            var sourceNode = list.EnumerateNodes().First(n => n.Value.Id == sourceBankGuid);
            if (sourceNode.Next != null)
            {
                var targetArchive = sourceNode.Next.Value;

                // for source bank found target bank
                return targetArchive.Id.ToString();
            }


            // source bank is last in list, move stop
            return null;
        }


        /// <summary>
        /// Return if archive table exists
        /// </summary>
        /// <param name="archiveStorageId">archive id guid</param>
        /// <returns>true if ver</returns>
        public bool QueryArchiveExists(Guid archiveStorageId)
        {
            using (_rwLock.ReaderLock)
            {
                var rows = _configurationDataSet.ArchiveStorage.FindBypkid(archiveStorageId.ToString());
                return rows != null;
            }
        }

        /// <summary>
        /// Get all recording storage ids from configuration (which includes the system default and all local storage id).
        /// </summary>
        /// <returns>array containing all recording storage ids</returns>
        public Guid[] GetAllRecordingStorageIds()
        {
            using (_rwLock.ReaderLock)
            {
                return _configurationDataSet.RecordingStorage.Select(r => new Guid(r.pkid)).ToArray();
            }
        }

        /// <summary>
        /// Get all archive storage ids from configuration 
        /// </summary>
        /// <returns>array containing all archive storage ids</returns>
        public Guid[] GetAllArchiveStorageIds()
        {
            using (_rwLock.ReaderLock)
            {
                return _configurationDataSet.ArchiveStorage.Select(r => new Guid(r.pkid)).ToArray();
            }
        }

        /// <summary>
        /// Get all driver numbers for DRARIVEL devices from configuration 
        /// </summary>
        /// <returns>IDriver id and driver number for all driver MIPs. Return empty dictionary if there are no DRARIVEL drivers.</returns>
        public Dictionary<Guid, int> GetAllDRARIVELDriverNumbers()
        {
            using (_rwLock.ReaderLock)
            {
                Dictionary<Guid, int> mapping = new Dictionary<Guid, int>();
                foreach (var driver in _configurationDataSet.DriverNumbers.AsEnumerable())
                {
                    // Add throws if two rows share a driver id.
                    mapping.Add(driver.IDDriver, driver.DriverNumber);
                }
                return mapping;
            }
        }

        /// <summary>
        /// Query media database device count for a storage.
        /// </summary>
        /// <param name="recordingStorageId">id of the recording storage</param>
        /// <returns></returns>
        public int QueryMediaDatabaseDeviceCount(Guid recordingStorageId)
        {
            using (_rwLock.ReaderLock)
            {
                var rows = _configurationDataSet.RecordingStorageDevice.FindByRecordingStorageId(recordingStorageId);
                return rows.Length;
            }
        }

        /// <summary>
        /// Query shutdown on storage failure service configuration.
        /// </summary>
        /// <param name="serviceId">service id</param>
        /// <returns>value for shutdown on storage failure</returns>
        public bool QueryShutdownOnStorageFailure(Guid serviceId)
        {
            using (_rwLock.ReaderLock)
            {
                var rows = _configurationDataSet.RecordingServerServiceConfigurable.FindByPKID(serviceId.ToString());
                return rows?.ShutdownOnStorageFailure ?? false;
            }
        }

        private bool QueryHostingServerExists(int id)
        {
            using (_rwLock.ReaderLock)
            {
                // Called from PreprocessDiffgram while it already holds the reader lock, so the
                // lock is entered twice by the same thread.
                var row = _configurationDataSet.HostingServer.FindBypkid(id);
                return row != null;
            }
        }

        private bool QueryHostedHardwareExists(int id)
        {
            using (_rwLock.ReaderLock)
            {
                var row = _configurationDataSet.HostedHardware.FindBypkid(id);
                return row != null;
            }
        }

        /// <summary>
        /// Query hardware id from the mac address of the device.
        /// </summary>
        /// <param name="macAddress">mac address to look up</param>
        /// <returns>device id</returns>
        public Guid QueryHardwareIdFromMacAddress(string macAddress)
        {
            using (_rwLock.ReaderLock)
            {
                foreach (ConfigurationDataSet.HardwareRow row in _configurationDataSet.Hardware)
                {
                    // Each hardware's settings are parsed on every call; the lookup is linear in
                    // hardware count.
                    HardwareSettingUtilities hardwareSetting = new HardwareSettingUtilities(new DriverSettings(row.Settings));
                    // The MAC address comparison ignores case; the first match wins.
                    if (string.Equals(hardwareSetting.MacAddress, macAddress, StringComparison.OrdinalIgnoreCase))
                    {
                        return new Guid(row.IDHardware);
                    }
                }
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Determines if a hardware device with the specified MAC address is already configured on this system.
        /// </summary>
        /// <param name="macAddress">mac address to look up</param>
        /// <returns>return whether hardware with mac address exists</returns>
        public bool HasHardwareWithMacAddress(string macAddress)
        {
            Guid hwId = QueryHardwareIdFromMacAddress(macAddress);
            return (hwId != Guid.Empty);
        }

        /// <summary>
        /// Find the definition xml for a particular hardware definition c18n digest.
        /// </summary>
        /// <param name="C18NDigest">digest</param>
        /// <returns>definition xml</returns>
        public string FindHardwareDefinitionFromC18NDigest(string C18NDigest)
        {
            using (_rwLock.ReaderLock)
            {
                ConfigurationDataSet.HardwareDefinitionRow row = _configurationDataSet.HardwareDefinition.FindByC18NDigest(C18NDigest);
                return row?.Definition;
            }
        }

        /// <summary>
        /// Find the definition xml for a particular hardware id.
        /// </summary>
        /// <param name="hardwareId">hardware id</param>
        /// <returns>definition xml</returns>
        public string FindHardwareDefinitionFromHardwareId(Guid hardwareId)
        {
            using (_rwLock.ReaderLock)
            {
                var hardwareRow = _configurationDataSet.Hardware.FindByIDHardware(hardwareId);
                if (hardwareRow == null)
                {
                    return string.Empty;
                }

                // Returns null when the hardware has a digest but no stored definition, and empty
                // when the hardware is unknown.
                return FindHardwareDefinitionFromC18NDigest(hardwareRow.C18NDigest);
            }
        }

        /// <summary>
        /// Finds the ids of the hardware that are accessed via the specified hosting server.
        /// </summary>
        /// <param name="hostingServerId">the id of the hosting server</param>
        /// <returns>list of hardware ids</returns>
        public Guid[] FindHardwareIdsFromHostingServerId(int hostingServerId)
        {
            using (_rwLock.ReaderLock)
            {
                // Only hardware with a hosted hardware id can join; hardware connected directly is
                // never returned.
                var joinSet = from h in _configurationDataSet.Hardware.Where(h => !h.IsHostedHardware_idNull())
                              join hh in _configurationDataSet.HostedHardware on h.HostedHardware_id equals hh.pkid
                              select new { h, hh };
                var resultSet = from a in joinSet
                                where a.hh.hosting_server_id == hostingServerId
                                select new Guid(a.h.IDHardware);
                return resultSet.ToArray();
            }
        }

        /// <summary>
        /// Find the id of the hardware that the specified hosted hardware id is used by,
        /// </summary>
        /// <param name="hostedHardwareId">the id of the hosted hardware</param>
        /// <returns>hardware id</returns>
        public Guid FindHardwareIdFromHostedHardwareId(int hostedHardwareId)
        {
            using (_rwLock.ReaderLock)
            {
                var hardwareRow = _configurationDataSet.Hardware.FirstOrDefault(r => !r.IsHostedHardware_idNull() && r.HostedHardware_id == hostedHardwareId);
                return hardwareRow == null ? Guid.Empty : new Guid(hardwareRow.IDHardware);
            }
        }

        /// <summary>
        /// Find display name of source
        /// </summary>
        /// <param name="sourceId">the id of the source</param>
        /// <param name="sourceType">the type of the source</param>
        /// <returns>the camera device name</returns>
        public string FindSourceDisplayName(Guid sourceId, SourceType sourceType)
        {
            using (_rwLock.ReaderLock)
            {
                string displayName = Resources.EventGeneratorSourceUnknown;
                switch (sourceType)
                {
                    case SourceType.Device:
                        ConfigurationDataSet.DevicesRow dr = _configurationDataSet.Devices.FindByIDDevice(sourceId.ToString());
                        if (dr != null)
                        {
                            displayName = dr.Name;
                        }
                        break;
                    case SourceType.Hardware:
                        ConfigurationDataSet.HardwareRow hwr = _configurationDataSet.Hardware.FindByIDHardware(sourceId.ToString());
                        if (hwr != null)
                        {
                            displayName = hwr.Name;
                        }
                        break;
                    case SourceType.Recorder:
                        ConfigurationDataSet.RecordersRow rsr = _configurationDataSet.Recorders.FindByIDRecorder(sourceId.ToString());
                        if (rsr != null)
                        {
                            displayName = rsr.Name;
                        }
                        break;
                    case SourceType.External:
                        displayName = Resources.EventGeneratorSourceExternal;
                        break;
                    case SourceType.System:
                        displayName = Resources.EventGeneratorSourceSystem;
                        break;
                    case SourceType.Server:
                        displayName = Resources.EventGeneratorSourceServer;
                        break;
                }

                return displayName;
            }
        }


        /// <summary>
        /// Get information about the event with the specified event type id. 
        /// The method returns null if configuration info about this event type cannot be found.
        /// </summary>
        /// <param name="eventTypeId">id o the event type to be resolved</param>
        /// <returns>event configuration info values</returns>
        public EventConfigurationInfo QueryEventConfigurationInfo(Guid eventTypeId)
        {
            using (_rwLock.ReaderLock)
            {
                EventConfigurationInfo info;
                if(_eventTypeCache.TryGetValue(eventTypeId, out info))
                {
                    return info;
                }
                return null;
            }
        }

        /// <summary>
        /// Get the device type for a device id from the configuration dataset.
        /// </summary>
        /// <param name="deviceId">id to lookup</param>
        /// <returns>device type</returns>
        public string GetDeviceTypeFromID(Guid deviceId)
        {
            using (_rwLock.ReaderLock)
            {
                ConfigurationDataSet.DevicesRow deviceRow = _configurationDataSet.Devices.FindByIDDevice(deviceId.ToString());
                return deviceRow == null ? string.Empty : deviceRow.DeviceType.Trim();
            }
        }

        /// <summary>
        /// Query device id for all devices connected to a media database.
        /// </summary>
        /// <param name="recordingStorageId">id of the recording storage</param>
        /// <returns></returns>
        public Guid[] QueryDeviceIdsByRecordingStorage(Guid recordingStorageId)
        {
            using (_rwLock.ReaderLock)
            {
                ConfigurationDataSet.RecordingStorageDeviceRow[] rows = _configurationDataSet.RecordingStorageDevice.FindByRecordingStorageId(recordingStorageId);
                return rows.Select(r => new Guid(r.device_id)).ToArray();
            }
        }


        /// <summary>
        /// Find the rule name for a rule id.
        /// </summary>
        /// <param name="ruleId">ID of the rule.</param>
        /// <returns>Name of the rule if found.</returns>
        public string FindRuleDisplayName(Guid ruleId)
        {
            using (_rwLock.ReaderLock)
            {
                var row = _configurationDataSet.Rules.FindByIDRule(ruleId.ToString());
                if (row == null)
                {
                    return string.Empty;
                }

                return row.Name;
            }
        }

        /// <summary>
        /// Method that finds the EventType Id from the specified Event Generator Id.
        /// </summary>
        /// <param name="generatorId">the Id of the event generator to find the event type Id for.</param>
        /// <param name="eventTypeId">the Id of the eventtype refrencing the specified event generator. this is only valid if the method returns true.</param>
        /// <returns>true if an event generator is found with the specified Id, false if not.</returns>
        public bool TryFindEventTypeIdByGeneratorId(Guid generatorId, out Guid eventTypeId)
        {
            bool result = false;
            eventTypeId = Guid.Empty;

            using (_rwLock.ReaderLock)
            {
                // The first event type for the generator wins; generator ids are compared without
                // case.
                var row = _configurationDataSet.EventTypes.FirstOrDefault(etr => etr.GeneratorID.Equals(generatorId.ToString(), StringComparison.OrdinalIgnoreCase));
                if (row != null)
                {
                    eventTypeId = new Guid(row.IDEventType);
                    result = true;
                }

                return result;
            }
        }

        /// <summary>
        /// Method that finds the DeviceIdArray from the specified DeviceName.
        /// </summary>
        /// <returns></returns>
        public Guid[] FindDeviceIDsFromDisplayName(string displayname)
        {
            using (_rwLock.ReaderLock)
            {
                var devIdlist = new ArrayList();
                foreach (ConfigurationDataSet.DevicesRow device in _configurationDataSet.Devices)
                {
                    if (device.Name == displayname)
                    {
                        devIdlist.Add(new Guid(device.IDDevice));
                    }
                }
                // Names are compared with ==, so the match is exact and case-sensitive.
                return (Guid[])devIdlist.ToArray(typeof(Guid));
            }
        }

        /// <summary>
        /// Method that finds the DeviceId array from the specified storage Id.
        /// </summary>
        /// <param name="storageId"></param>
        /// <returns></returns>
        public IEnumerable<Guid> FindDeviceIDsFromStorageId(Guid storageId)
        {
            using (_rwLock.ReaderLock)
            {
                // The enumerable is lazy over an array obtained inside the lock, so enumerating it
                // after release reads only that array.
                return _configurationDataSet.RecordingStorageDevice.FindByRecordingStorageId(storageId).Select(rsd => new Guid(rsd.device_id));
            }
        }

        /// <summary>
        /// Query for a list of all hardware in the configuration.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<HardwareConfigurationInfo> QueryHardware()
        {
            using (_rwLock.ReaderLock)
            {
                return _configurationDataSet.Hardware.Select(r => new HardwareConfigurationInfo(new Guid(r.IDHardware), r.Name, r.URI)).ToList();
            }
        }

        /// <summary>
        /// Query device existens
        /// </summary>
        /// <returns></returns>
        public bool QueryDeviceExist(Guid deviceId)
        {
            using (_rwLock.ReaderLock)
            {
                var deviceRow = _configurationDataSet.Devices.FindByIDDevice(deviceId);
                return (deviceRow != null);
            }
        }

        /// <summary>
        /// Get the device id for a patrolling schema.
        /// </summary>
        /// <param name="patrollingSchemaId">profile id</param>
        /// <returns>device id</returns>
        public Guid GetDeviceIDFromPatrollingSchemaID(Guid patrollingSchemaId)
        {
            using (_rwLock.ReaderLock)
            {
                var dataRow = _configurationDataSet.PatrollingProfiles.FindByIDPatrollingProfile(patrollingSchemaId.ToString());
                return dataRow == null ? Guid.Empty : new Guid(dataRow.IDDevice);
            }
        }

        /// <summary>
        /// Get value from SystemSettings configuration dataset table.
        /// </summary>
        /// <param name="settingName">the name of the system setting</param>
        /// <returns>value associated with the system setting</returns>
        public string GetSystemSetting(VideoOS.Vms.Utilities.SystemSettings.SettingList settingName)
        {
            // Enum.GetName gives the member name, which is the setting key used by the string
            // overload.
            return GetSystemSetting(Enum.GetName(typeof(VideoOS.Vms.Utilities.SystemSettings.SettingList), settingName));
        }

        /// <summary>
        /// Get value from SystemSettings configuration dataset table.
        /// </summary>
        /// <param name="settingName">the name of the system setting</param>
        /// <returns>value associated with the system setting</returns>
        public string GetSystemSetting(string settingName)
        {
            using (_rwLock.ReaderLock)
            {
                // Returns null, not throws, before any dataset is loaded, so callers used during
                // startup can ask safely.
                if (_configurationDataSet == null)
                {
                    return null;
                }

                ConfigurationDataSet.SystemSettingsRow systemSettingsRow = _configurationDataSet.SystemSettings.FindByName(settingName);
                return systemSettingsRow?.Setting;
            }
        }

        /// <summary>
        /// Query error timeout server configuration.
        /// </summary>
        /// <returns>value for error timeout</returns>
        public int GetDeviceErrorTimeoutSeconds()
        {
            string timeoutMinutesSetting = GetSystemSetting("DeviceErrorTimeoutSec");
            // A missing setting gives null, and int.Parse then throws ArgumentNullException.
            int timeoutSeconds = int.Parse(timeoutMinutesSetting, CultureInfo.InvariantCulture);
            return timeoutSeconds;
        }

        /// <summary>
        /// Query all device ids.
        /// </summary>
        /// <param name="mediaDevicesOnly">find devices for media only</param>
        /// <returns>All device ids.</returns>
        public Guid[] GetDeviceIds(bool mediaDevicesOnly)
        {
            List<Guid> deviceIdList = new List<Guid>();

            using (_rwLock.ReaderLock)
            {
                foreach (ConfigurationDataSet.DevicesRow deviceRow in _configurationDataSet.Devices)
                {
                    if (!mediaDevicesOnly || RegisteredDeviceType.IsRecordingDeviceType(deviceRow.DeviceType))
                    {
                        deviceIdList.Add(new Guid(deviceRow.IDDevice));
                    }
                }
            }

            return deviceIdList.ToArray();
        }

        /// <summary>
        /// Find information about the track id
        /// </summary>
        /// <param name="trackId"></param>
        /// <returns></returns>
        public DeviceTrackOrigin QueryDeviceTrackOrigin(Guid trackId)
        {
            using (_rwLock.ReaderLock)
            {
                var track = _configurationDataSet.DeviceTrack.FindByIDTrack(trackId);
                if (track != null) // This is a device track (or synthetic track)
                {
                    // Single throws if the track's device row is missing; hardware is assumed
                    // present and is not checked for null.
                    var device = _configurationDataSet.Devices.Single(r => r.IDDevice.Equals(track.IDDevice, StringComparison.OrdinalIgnoreCase));
                    var hardware = _configurationDataSet.Hardware.FindByIDHardware(device.IDHardware);

                    return hardware.Enabled && device.Enabled
                        ? (track.IDTrackDefinition == WellKnownDeviceTrackDefinition.Edge ? DeviceTrackOrigin.EnabledEdgeStorageDeviceTrack : DeviceTrackOrigin.EnabledDeviceTrack)
                        : (track.IDTrackDefinition == WellKnownDeviceTrackDefinition.Edge ? DeviceTrackOrigin.DisabledEdgeStorageDeviceTrack : DeviceTrackOrigin.DisabledDeviceTrack);
                }

                var deviceTrackInfo = _configurationDataSet.DeviceTrackInfo.SingleOrDefault(r => r.IDTrack == trackId);
                if (deviceTrackInfo != null) // synthetic track
                {
                    // A synthetic track whose id equals its device id is a single track; any other
                    // synthetic track is a choice track.
                    return deviceTrackInfo.IDTrack == deviceTrackInfo.IDDevice ? DeviceTrackOrigin.SingleSyntheticTrack : DeviceTrackOrigin.ChoiceSyntheticTrack;
                }

                return DeviceTrackOrigin.Unknown;
            }
        }


        /// <summary>
        /// Get evidence locks for specified evidence lock id.
        /// Note that comparison field case does not match default Uuid.ToString() case
        /// </summary>
        /// <param name="evidenceLockId">evidence lock id to get</param>
        /// <returns>collection of track and delete indications</returns>
        public IEnumerable<EvidenceLock> GetEvidenceLocks(Guid evidenceLockId)
        {
            List<EvidenceLock> evidenceLocks = new List<EvidenceLock>();
            using (_rwLock.ReaderLock)
            {
                foreach (ConfigurationDataSet.DeviceTrackEvidenceLockRow row in _configurationDataSet.DeviceTrackEvidenceLock.Where(r => r.IDMarkedData == evidenceLockId))
                {
                    evidenceLocks.Add(new EvidenceLock(row.IDMarkedData.ToString(), row.IDDevice, row.IDTrack.ToString(), row.GetStartTime(), row.GetEndTime()));
                }
            }

            return evidenceLocks;
        }

        /// <summary>
        /// Get the DeviceTrackEvidenceLockInfo for a evidence lock id in the
        /// configuration dataset.
        /// </summary>
        /// <param name="idEvidenceLock">lock id</param>
        /// <param name="idDevice">device id</param>
        /// <param name="idTrack">track id</param>
        /// <returns></returns>
        public DeviceTrackEvidenceLockInfo GetDeviceTrackEvidenceLockInfo(Guid idEvidenceLock, Guid idDevice, Guid idTrack)
        {
            using (_rwLock.ReaderLock)
            {
                ConfigurationDataSet.DeviceTrackEvidenceLockRow row = _configurationDataSet.DeviceTrackEvidenceLock.FindByIDMarkedDataIDDeviceIDTrack(idEvidenceLock, idDevice.ToString(), idTrack);

                if (row == null)
                {
                    return null;
                }

                return new DeviceTrackEvidenceLockInfo(row.IDMarkedData, new Guid(row.IDDevice), row.IDTrack, row.GetStartTime(), row.GetEndTime());
            }
        }

        /// <summary>
        /// Checks whether the configuration dataset is initialized and ready
        /// for other methods
        /// </summary>
        /// <returns>True if the configuration dataset member is initialized</returns>
        public bool IsConfigurationDataSetInitialized()
        {
            using (_rwLock.ReaderLock)
            {
                return _configurationDataSet != null;
            }
        }

        /// <summary>
        /// Query track ids for all tracks.
        /// </summary>
        /// <returns>All track ids.</returns>
        public Guid[] GetTrackIds()
        {
            List<Guid> trackIdList = new List<Guid>();

            using (_rwLock.ReaderLock)
            {
                foreach (ConfigurationDataSet.DeviceTrackRow trackRow in _configurationDataSet.DeviceTrack)
                {
                    trackIdList.Add(trackRow.IDTrack);
                }
            }

            return trackIdList.ToArray();
        }

        public Guid[] GetTrackIdsByDeviceId(Guid deviceId)
        {
            List<Guid> trackIdList = new List<Guid>();

            using (_rwLock.ReaderLock)
            {
                var trackRows = _configurationDataSet.DeviceTrack.FindByIDDevice(deviceId);
                if (trackRows != null)
                {
                    foreach (ConfigurationDataSet.DeviceTrackRow trackRow in trackRows)
                    {
                        trackIdList.Add(trackRow.IDTrack);
                    }
                }
            }

            return trackIdList.ToArray();
        }

        /// <summary>
        /// Query all device ids on hardware.
        /// </summary>
        /// <param name="hardwareId">hardware id to lookup</param>
        /// <param name="mediaDevicesOnly">find only devices for media</param>
        /// <returns>all device ids for the hardware</returns>
        public Guid[] GetDeviceIdsFromHardware(Guid hardwareId, bool mediaDevicesOnly)
        {
            List<Guid> deviceIdList = new List<Guid>();

            using (_rwLock.ReaderLock)
            {
                ConfigurationDataSet.DevicesRow[] deviceRows = _configurationDataSet.Devices.FindByIDHardware(hardwareId);
                foreach (ConfigurationDataSet.DevicesRow deviceRow in deviceRows)
                {
                    if (!mediaDevicesOnly || RegisteredDeviceType.IsRecordingDeviceType(deviceRow.DeviceType))
                    {
                        deviceIdList.Add(new Guid(deviceRow.IDDevice));
                    }
                }
            }

            return deviceIdList.ToArray();
        }

        /// <summary>
        /// Return the blocked device ids on this recording server.
        /// </summary>
        /// <param name="mediaDevicesOnly">find only devices for media</param>
        /// <returns>device ids</returns>
        public Guid[] GetBlockedDeviceIds(bool mediaDevicesOnly)
        {
            List<Guid> deviceIdList = new List<Guid>();

            using (_rwLock.ReaderLock)
            {
                var blockedHardware = new List<Guid>();
                foreach (ConfigurationDataSet.HardwareBlockRow row in _configurationDataSet.HardwareBlock)
                {
                    blockedHardware.Add(new Guid(row.hardware_id));
                }

                foreach (ConfigurationDataSet.DevicesRow deviceRow in _configurationDataSet.Devices)
                {
                    // List lookup is linear for each device; fine for the small number of blocked
                    // hardware rows.
                    if (blockedHardware.Contains(new Guid(deviceRow.IDHardware)))
                    {
                        if (!mediaDevicesOnly || RegisteredDeviceType.IsRecordingDeviceType(deviceRow.DeviceType))
                        {
                            deviceIdList.Add(new Guid(deviceRow.IDDevice));
                        }
                    }
                }
            }

            return deviceIdList.ToArray();
        }

        /// <summary>
        /// Query the primary failover group id from database.
        /// </summary>
        /// <returns>primary failover group id</returns>
        public Guid QueryPrimaryFailoverGroupId()
        {
            using (_rwLock.ReaderLock)
            {
                var row = _configurationDataSet.Recorders.FindByIDRecorder(_recorder.RecorderId.ToString());
                return row == null ? Guid.Empty : new Guid(row.IDFailoverPrimaryGroup);
            }
        }

        /// <summary>
        /// Query the hot standby service id (for this service id) from database.
        /// </summary>
        /// <returns>primary failover group id</returns>
        public Guid QueryHotStandbyServiceId()
        {
            using (_rwLock.ReaderLock)
            {
                var rows = _configurationDataSet.RecordingServerServiceRecorder.FindByRecorderId(_recorder.RecorderId);
                foreach (ConfigurationDataSet.RecordingServerServiceRecorderRow row in rows)
                {
                    // A type of 2 picks the hot standby service row; the first such row wins.
                    if (row.type == 2)
                    {
                        return new Guid(row.recording_server_service_id);
                    }
                }
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Query the UDP port for the failover server.
        /// </summary>
        /// <returns>port number</returns>
        public int GetRecorderFailoverUdpPort()
        {
            using (_rwLock.ReaderLock)
            {
                var row = _configurationDataSet.RecordingServerService.FindById(_recorder.ServiceId);
                // Without a service row the locally configured failover port is used.
                return row == null ? RecorderConfiguration.FailoverServer.Port : row.failover_udp_port;
            }
        }

        #region IDeviceMetaDataLookup

        /// <summary>
        /// Find DeviceDisplayName.
        /// </summary>
        /// <returns></returns>
        public string DeviceDisplayName(Guid deviceID)
        {
            var infoValues = FindDeviceConfigurationInfo(deviceID);
            if (infoValues != null)
            {
                return infoValues.Name;
            }

            return string.Empty;
        }
        #endregion

        #region IConfigurationLookupProvider
        public bool IsPluginConfigured(Guid deviceId, Guid pluginId)
        {
            using (_rwLock.ReaderLock)
            {
                foreach (ConfigurationDataSet.RecorderPluginDeviceRow pluginRow in _configurationDataSet.RecorderPluginDevice)
                {
                    // Both ids are parsed on every row, so a row with a malformed id throws
                    // instead of being skipped.
                    if (new Guid(pluginRow.IDDevice) == deviceId &&
                        new Guid(pluginRow.IDRecorderPlugin) == pluginId)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion // IConfigurationLookupProvider

        /// <summary>
        /// Return the hardware configuration for specified hardware id
        /// </summary>
        /// <param name="hardwareId">hardware id</param>
        /// <returns>HardwareDevice object</returns>
        public HardwareConfiguration GetHardwareConfiguration(Guid hardwareId)
        {
            using (_rwLock.ReaderLock)
            {
                return GetHardwareConfigurationInternal(hardwareId);
            }
        }

        /// <summary>
        /// This method is used to validate rows while loading them from
        /// cache. There is a bug with old versions where they leave
        /// connections dangling for hardware that aren't connected anywhere.
        /// </summary>
        /// <param name="hardwareRow">Row to validate</param>
        /// <returns>True if valid. False if invalid</returns>
        private bool ValidateHwRow(ConfigurationDataSet.HardwareRow hardwareRow)
        {
            // Uses _configurationDataSet, so the loaded dataset must already be installed.
            ConfigurationDataSet.HardwareDefinitionRow hardwareDefinitionRow = _configurationDataSet.HardwareDefinition.FindByC18NDigest(hardwareRow.C18NDigest);
            if (hardwareDefinitionRow == null)
            {
                return false;
            }

            if (!hardwareRow.IsHostedHardware_idNull())
            {
                ConfigurationDataSet.HostedHardwareRow hostedHardwareRow = _configurationDataSet.HostedHardware.FindBypkid(hardwareRow.HostedHardware_id);
                if (hostedHardwareRow == null)
                {
                    return false;
                }

                ConfigurationDataSet.HostingServerRow hostingServerRow = _configurationDataSet.HostingServer.FindBypkid(hostedHardwareRow.hosting_server_id);
                if (hostingServerRow == null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Return the hardware configuration for specified hardware id
        /// </summary>
        /// <param name="hardwareId">hardware id</param>
        /// <returns>HardwareDevice object</returns>
        private HardwareConfiguration GetHardwareConfigurationInternal(Guid hardwareId)
        {
            HardwareConfiguration hardwareConfiguration = null;

            try
            {
                ConfigurationDataSet.HardwareRow hardwareRow = _configurationDataSet.Hardware.FindByIDHardware(hardwareId.ToString());
                if (hardwareRow == null)
                {
                    return null;
                }

                hardwareConfiguration = new HardwareConfiguration();
                hardwareConfiguration.LoadHardwareRow(hardwareRow);

                ConfigurationDataSet.HardwareDefinitionRow hardwareDefinitionRow = _configurationDataSet.HardwareDefinition.FindByC18NDigest(hardwareRow.C18NDigest);
                if (hardwareDefinitionRow == null)
                {
                    // A hardware row without its definition is treated as corrupt configuration
                    // and thrown, unlike a missing hardware row, which returns null.
                    throw new InvalidConfigurationException(string.Format(CultureInfo.InvariantCulture, "Could not find definition for hardware in the configuration dataset. Hardware id: {0}", hardwareId));
                }
                hardwareConfiguration.LoadHardwareDefinitionRow(hardwareDefinitionRow);

                // might not be just one but try anyway
                foreach (ConfigurationDataSet.HardwareBlockRow hardwareBlockRow in _configurationDataSet.HardwareBlock)
                {
                    if (new Guid(hardwareBlockRow.hardware_id) == hardwareId)
                    {
                        hardwareConfiguration.LoadHardwareBlockRow(hardwareBlockRow);
                    }
                }

                // One row per device on hardware
                foreach (ConfigurationDataSet.DevicesRow deviceRow in _configurationDataSet.Devices)
                {
                    if (new Guid(deviceRow.IDHardware) == hardwareId)
                    {
                        hardwareConfiguration.LoadDeviceRow(deviceRow);
                        // Tracks are read without taking the lock, so callers must hold it.
                        hardwareConfiguration.AddDeviceTracks(deviceRow.IDDevice, FindDeviceTracks(deviceRow.IDDevice));
                    }
                }


                // One row in recording table
                foreach (ConfigurationDataSet.RecordingStorageDeviceRow recordRow in _configurationDataSet.RecordingStorageDevice)
                {
                    // need to find right device row
                    if (hardwareConfiguration.DeviceRows.Any(r => string.Equals(r.IDDevice, recordRow.device_id, StringComparison.OrdinalIgnoreCase)))
                    {
                        hardwareConfiguration.LoadRecordingStorageDeviceRow(recordRow);
                    }
                }

                if (!hardwareRow.IsHostedHardware_idNull())   // hardware is 'remote' or good old de-hubbed hardware
                {
                    ConfigurationDataSet.HostedHardwareRow hostedHardwareRow = _configurationDataSet.HostedHardware.FindBypkid(hardwareRow.HostedHardware_id);
                    if (hostedHardwareRow == null)
                    {
                        throw new InvalidConfigurationException(string.Format(CultureInfo.InvariantCulture, "Could not find related hosted hardware for hardware in the configuration dataset. Hardware id: {0}; HostedHardware id: {1}", hardwareId, hardwareRow.HostedHardware_id));
                    }
                    hardwareConfiguration.LoadHostedHardwareRow(hostedHardwareRow);

                    // rest of the remote recording information
                    ConfigurationDataSet.HostingServerRow hostingServerRow = _configurationDataSet.HostingServer.FindBypkid(hostedHardwareRow.hosting_server_id);
                    if (hostingServerRow == null)
                    {
                        throw new InvalidConfigurationException(string.Format(CultureInfo.InvariantCulture, "Could not find related hosting server for hardware in the configuration dataset. Hardware id: {0}; HostedHardware id: {1}; HostingServer id: {2}", hardwareId, hardwareRow.HostedHardware_id, hostedHardwareRow.hosting_server_id));
                    }
                    hardwareConfiguration.LoadHostingServerRow(hostingServerRow);
                }
            }
            catch (Exception e)
            {
                EngineLogger.LogError("Failed to get hardware setup information.\nException:\n{0}", e);
                // Every failure is logged here and rethrown, so ApplyEngineConfiguration stops at
                // the first bad hardware.
                throw; // Initialization error stops application. Throw to ensure this is caught as early as possible in the call trace.
            }

            return hardwareConfiguration;
        }

        /// <summary>
        /// Query hardware update configuration from hardware update of ConfigurationManager or RecorderDatabaseManagement.
        /// </summary>
        /// <param name="hardwareId">hardware id to lookup</param>
        /// <returns>HardwareUpdateInfo object</returns>
        public HardwareUpdateInfo GetHardwareUpdateInfo(Guid hardwareId)
        {
            using (_rwLock.ReaderLock)
            {
                HardwareUpdateInfo hardwareUpdateInfo = new HardwareUpdateInfo(hardwareId);
                hardwareUpdateInfo.ConfigurationDataSetCopy = new ConfigurationDataSet();

                ConfigurationDataSet.HardwareRow hardwareRow = _configurationDataSet.Hardware.FindByIDHardware(hardwareId);
                if (hardwareRow == null)
                {
                    return null;
                }
                // LoadDataRow with true puts the row into the copy as unchanged, so later changes
                // to the copy show up in its GetChanges.
                hardwareUpdateInfo.HardwareRow = (ConfigurationDataSet.HardwareRow)hardwareUpdateInfo.ConfigurationDataSetCopy.Hardware.LoadDataRow(hardwareRow.ItemArray, true);

                var definitionId = hardwareRow.GetDefinitionId(DataRowVersion.Current);
                // Throws NullReferenceException when the digest has no definition row.
                hardwareUpdateInfo.HardwareDefinitionXml = _configurationDataSet.HardwareDefinition.FindByC18NDigest(definitionId).Definition;
                
                return hardwareUpdateInfo;
            }
        }

        /// <summary>
        /// Query device update configuration from device update of ConfigurationManager
        /// </summary>
        /// <param name="deviceId">device id to lookup</param>
        /// <returns>DeviceUpdateInfo object</returns>
        public DeviceUpdateInfo GetDeviceUpdateInfo(Guid deviceId)
        {
            using (_rwLock.ReaderLock)
            {
                DeviceUpdateInfo deviceUpdateInfo = new DeviceUpdateInfo(deviceId);
                deviceUpdateInfo.ConfigurationDataSetCopy = new ConfigurationDataSet();

                ConfigurationDataSet.DevicesRow deviceRow = _configurationDataSet.Devices.FindByIDDevice(deviceId.ToString());
                if (deviceRow == null)
                {
                    return null;
                }
                deviceUpdateInfo.DeviceRow = (ConfigurationDataSet.DevicesRow)deviceUpdateInfo.ConfigurationDataSetCopy.Devices.LoadDataRow(deviceRow.ItemArray, true);

                bool isCamera = RegisteredDeviceType.IsCamera(deviceRow.DeviceType);
                bool isMediaDevice = RegisteredDeviceType.IsRecordingDeviceType(deviceRow.DeviceType);

                if (isMediaDevice)
                {
                    // Get all links for device
                    var linkArray = _configurationDataSet.DeviceLinks.FindByDeviceId(deviceId);
                    foreach (ConfigurationDataSet.DeviceLinksRow linkRow in linkArray)
                    {
                        deviceUpdateInfo.AddLink((ConfigurationDataSet.DeviceLinksRow)deviceUpdateInfo.ConfigurationDataSetCopy.DeviceLinks.LoadDataRow(linkRow.ItemArray, true));
                    }

                    // Get exactly one database row for this
                    var recordingStorageDeviceRow = _configurationDataSet.RecordingStorageDevice.FindByIDDevice(deviceId);
                    if (recordingStorageDeviceRow == null)
                    {
                        // A media device must have a storage row, storage and tracks; any missing
                        // one is an inconsistent configuration.
                        throw new InconsistentConfigurationException("Recording storage device row not found.");
                    }

                    deviceUpdateInfo.RecordingStorageDeviceRow = (ConfigurationDataSet.RecordingStorageDeviceRow)
                            deviceUpdateInfo.ConfigurationDataSetCopy.RecordingStorageDevice.LoadDataRow(recordingStorageDeviceRow.ItemArray, true);

                    // Get storage specific configuration for media database
                    var recordingStorageRow = _configurationDataSet.RecordingStorage.FindBypkid(recordingStorageDeviceRow.recordingstorage_id);
                    if (recordingStorageRow == null)
                    {
                        throw new InconsistentConfigurationException("Recording storage row not found.");
                    }
                    var tracks = FindDeviceTracksInternal(deviceId);
                    if (!tracks.Any())
                    {
                        throw new InconsistentConfigurationException("Tracks not found");
                    }
                    deviceUpdateInfo.DeviceStorageConfigInfo = DeviceStorageConfigurationInfo.FromDataRows(recordingStorageRow, recordingStorageDeviceRow, deviceRow, tracks);

                    var forRestrictedMedia = _configurationDataSet.DeviceRestrictedMedia.FindByIDDevice(deviceId)
                        .Select(rm => new RestrictedMediaConfiguration(rm.GetStartTime(), rm.GetEndTime()));
                    deviceUpdateInfo.AddRestrictedMedia(forRestrictedMedia);
                }

                if (isCamera)
                {
                    // Privacy masks are only passed on when the extended masking feature is
                    // licensed.
                    if (LicenseFeatureProvider.IsFeatureLicensed("ExtendedPrivacyMasking"))
                    {
                        var forPrivacyMask = _configurationDataSet.DevicePrivacyMask.FindByIDDevice(deviceId)
                            .Select(m => new PrivacyMaskConfiguration(m.LastModified, m.Enabled, m.PrivacyMask));
                        deviceUpdateInfo.AddPrivacyMasks(forPrivacyMask);
                    }

                    // Check for motion plugin existens
                    ConfigurationDataSet.RecorderPluginDeviceRow rowMotion = _configurationDataSet.RecorderPluginDevice.FindByIDDeviceIDRecorderPlugin(deviceId.ToString(), "F020C881-72BF-4014-8504-2B4A5A658F1A");
                    if (rowMotion != null)
                    {
                        PluginUpdateInfo pluginUpdateInfo = deviceUpdateInfo.AddPlugin(WellKnownPluginIds.MotionPluginId);
                        // Plugin and device share one copy dataset, so their rows are applied
                        // together.
                        pluginUpdateInfo.ConfigurationDataSetCopy = deviceUpdateInfo.ConfigurationDataSetCopy;
                        pluginUpdateInfo.PluginRow = (ConfigurationDataSet.RecorderPluginDeviceRow)pluginUpdateInfo.ConfigurationDataSetCopy.RecorderPluginDevice.LoadDataRow(rowMotion.ItemArray, true);
                    }
                }

                return deviceUpdateInfo;
            }
        }

        /// <summary>
        /// Find the device track info object (DeviceTrackRow) which relates to a trackid used by the media database.
        /// </summary>
        /// <param name="deviceId">the device id.</param>
        /// <returns>device track row.</returns>
        public IEnumerable<Track> FindDeviceTracks(Guid deviceId)
        {
            using (_rwLock.ReaderLock)
            {
                return FindDeviceTracksInternal(deviceId);
            }
        }

        private IEnumerable<Track> FindDeviceTracksInternal(Guid deviceId)
        {
            // Callers must hold the reader lock.
            return FindDeviceTracks(deviceId.ToString());
        }

        private IEnumerable<Track> FindDeviceTracks(string deviceId)
        {
            var tracks = new List<Track>();
            foreach (var trackRow in _configurationDataSet.DeviceTrack.FindByIDDevice(deviceId))
            {
                tracks.Add(new Track(trackRow.IDTrack, trackRow.IDTrackDefinition, trackRow.DefaultPlayback, trackRow.MergeEdge, trackRow.InUse, trackRow.OnlyUseMediaAfter));
            }
            return tracks;
        }

        /// <summary>
        /// Find all device track info row that has OnlyUseMediaAfter == CreatedDate
        /// </summary>
        /// <returns>devices IDs</returns>
        public IEnumerable<Track> FindDeviceTrackIdsWhereOnlyUseMediaAfterNeedsUpdate()
        {
            using (_rwLock.ReaderLock)
            {
                var tracks = new List<Track>();
                var trackRows =
                    _configurationDataSet.DeviceTrack.Where(
                        dt => dt.InUse &&
                              dt.OnlyUseMediaAfter == dt.CreatedDate &&
                              dt.IDTrackDefinition != WellKnownDeviceTrackDefinition.Primary &&
                              dt.IDTrackDefinition != WellKnownDeviceTrackDefinition.Edge).ToList();
                foreach (var trackRow in trackRows)
                {
                    tracks.Add(new Track(trackRow.IDTrack, trackRow.IDTrackDefinition, trackRow.DefaultPlayback, trackRow.MergeEdge, trackRow.InUse,
                        trackRow.OnlyUseMediaAfter));
                }
                return tracks;
            }
        }

        /// <summary>
        /// Determinate if a track exsists in the configuration.
        /// </summary>
        /// <param name="trackId">track to check for.</param>
        /// <returns>true if there is a object with this trackid.</returns>
        public bool DeviceTrackExist(Guid trackId)
        {
            using (_rwLock.ReaderLock)
            {
                ConfigurationDataSet.DeviceTrackRow deviceTrackInfoRow = _configurationDataSet.DeviceTrack.FindByIDTrack(trackId);
                if (deviceTrackInfoRow != null)
                {
                    return true;
                }

                // Synthetic tracks are looked up only for this recorder.
                ConfigurationDataSet.DeviceTrackInfoRow deviceTrackInfoRow2 = _configurationDataSet.DeviceTrackInfo.FindByIDRecorderIDTrack(Recorder.Instance.RecorderId, trackId);
                if (deviceTrackInfoRow2 != null)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Find the track info object for virtual tracks which relates to a trackid used by the media database.
        /// </summary>
        /// <param name="trackId">the track id.</param>
        /// <returns>device track info configuration object or null if the track id is not found.</returns>
        public DeviceTrackInfoConfigurationInfo FindDeviceTrackInfo(Guid trackId)
        {
            using (_rwLock.ReaderLock)
            {
                // Find whether this is virtual track for the Recording Server
                ConfigurationDataSet.DeviceTrackInfoRow deviceTrackInfoRow = _configurationDataSet.DeviceTrackInfo.FindByIDRecorderIDTrack(Recorder.Instance.RecorderId, trackId);

                if (deviceTrackInfoRow != null)
                {
                    return DeviceTrackInfoConfigurationInfo.FromDataRow(deviceTrackInfoRow);
                }

                return null;
            }
        }


        /// <summary>
        /// Query table distribution information for a track
        /// </summary>
        /// <param name="trackId">track to query distribution for</param>
        /// <returns>list of data distrubtion entries</returns>
        public TableDistributionEntry[] QueryTableDistributionByTrack(Guid trackId)
        {
            List<TableDistributionEntry> distribution = new List<TableDistributionEntry>();

            using (_rwLock.ReaderLock)
            {
                ConfigurationDataSet.DeviceDataDistributionRow[] ddRows = _configurationDataSet.DeviceDataDistribution.FindByTrack(trackId);

                foreach (ConfigurationDataSet.DeviceDataDistributionRow ddRow in ddRows)
                {
                    ConfigurationDataSet.RecorderInfoRow recInfoRow = _configurationDataSet.RecorderInfo.FindByRecorderId(new Guid(ddRow.recorder_id));
                    // Throws if a distribution row names a recorder not in RecorderInfo.
                    distribution.Add(new TableDistributionEntry(recInfoRow.recorder_id, recInfoRow.host_name, recInfoRow.database_port));
                }
            }

            return distribution.ToArray();
        }

        /// <summary>
        /// Method that finds all Events binded to the recorder plugin
        /// </summary>
        /// <param name="pluginId">the plugin id</param>
        /// <returns>An array of Guids containing all event type guids.</returns>
        public Guid[] GetRecorderPluginEvents(Guid pluginId)
        {
            using (_rwLock.ReaderLock)
            {
                // The plugin id goes straight into a DataTable filter expression.
                string filter = string.Format(CultureInfo.InvariantCulture, "GeneratorType='{0}' AND GeneratorID='{1}'", EventGeneratorType.RecorderPlugin, pluginId);
                ConfigurationDataSet.EventTypesRow[] rows = (ConfigurationDataSet.EventTypesRow[])_configurationDataSet.EventTypes.Select(filter);
                int i = 0;
                var plugEventList = new Guid[rows.Length];
                foreach (ConfigurationDataSet.EventTypesRow row in rows)
                {
                    plugEventList[i++] = new Guid(row.IDEventType);
                }
                return plugEventList;
            }
        }

        /// <summary>
        /// Method that finds all device events
        /// </summary>
        /// <returns>An array of Guids containing all event type guids.</returns>
        public Guid[] GetDeviceEvents()
        {
            using (_rwLock.ReaderLock)
            {
                string filter = string.Format(CultureInfo.InvariantCulture, "GeneratorType='{0}' OR GeneratorType='{1}' OR GeneratorType='{2}'", EventGeneratorType.Device, EventGeneratorType.RecorderPlugin, EventGeneratorType.DriverHardware);
                ConfigurationDataSet.EventTypesRow[] rows = (ConfigurationDataSet.EventTypesRow[])_configurationDataSet.EventTypes.Select(filter);
                int i = 0;
                var devEventList = new Guid[rows.Length];
                foreach (ConfigurationDataSet.EventTypesRow row in rows)
                {
                    devEventList[i++] = new Guid(row.IDEventType);
                }
                return devEventList;
            }
        }

        /// <summary>
        /// A check that indicates that changes in the hardware definition require driver updates.
        /// </summary>
        ///<param name="hardwareId"> Hardware that shall be checked for changes in driver. Id can be Guid.Empty in case of setup
        /// </param>
        ///<param name="definition">Potential incoming driver version for the hardware</param>
        /// <returns>true: driver update is needed</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Validated by callers.")]
        public bool IsDriverUpdateRequired(Guid hardwareId, string definition)
        {
            using (_rwLock.ReaderLock)
            {
                ConfigurationDataSet.HardwareRow hwRow = _configurationDataSet.Hardware.FindByIDHardware(hardwareId);
                if (hwRow == null)
                {
                    throw new KeyNotFoundException(string.Format(CultureInfo.InvariantCulture, "Requested hardware not configured. HardwareId: {0}", hardwareId));
                }
                return IsDriverUpdateRequired(hwRow.VendorProductID, definition);
            }
        }

        /// <summary>
        /// A check that indicates that changes in the hardware definition require driver updates.
        /// </summary>
        ///<param name="productId">Product id of incoming driver version for the hardware</param>
        ///<param name="hardwareDefinitionXml">Incoming driver version for the hardware specifed in xml format</param>
        /// <returns>true: driver update is needed</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Validated by callers.")]
        public bool IsDriverUpdateRequired(string productId, string hardwareDefinitionXml)
        {
            DriverReference driverReference = _recorder.Engine.DriverFactory.Drivers.GetByProductId(productId);
            if (driverReference == null)
            {
                throw new DriverNotFoundException(string.Format(CultureInfo.InvariantCulture, "A driver with the hardware model '{0}' was not found.", productId));
            }

            MainDefinition incomingDefinition = MainDefinition.LoadXml(hardwareDefinitionXml);
            
            // Check driver version and id only. No check for changes in capabilities or settings.
            if (string.Equals(incomingDefinition.Base.driver.versionid, driverReference.MainDefinition.Base.driver.versionid, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(incomingDefinition.Base.driver.version, driverReference.MainDefinition.Base.driver.version, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A check that indicates that changes in the hardware definition require driver updates.
        /// </summary>
        /// <param name="hardwareId">Hardware that shall be checked for changes in driver.</param>
        /// <param name="definition">Potential incoming driver version for the hardware</param>
        /// <returns>converted object for driver changes, null in case of not found or no changes</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Validated by callers.")]
        public DriverUpdateChanges GetRequiredDriverUpdateChanges(Guid hardwareId, string definition)
        {
            using (_rwLock.ReaderLock)
            {
                ConfigurationDataSet.HardwareRow hardwareRow = _configurationDataSet.Hardware.FindByIDHardware(hardwareId);
                if (hardwareRow == null)
                {
                    throw new KeyNotFoundException(string.Format(CultureInfo.InvariantCulture, "Requested hardware not configured. Hardware id: {0}", hardwareId));
                }

                if (string.IsNullOrEmpty(definition))
                {
                    throw new KeyNotFoundException(string.Format(CultureInfo.InvariantCulture, "Requested hardware definition not configured. Hardware id: {0}", hardwareId));
                }

                // The catches only rethrow; every other exception also propagates unchanged.
                try
                {
                    ConfigurationDataSet changes;
                    if (GetDriverUpdateChangesInternal(hardwareRow, definition, out changes))
                    {
                        return new DriverUpdateChanges(hardwareId, changes);
                    }
                }
                catch (IncompatibleDefinitionException)
                {
                    throw;
                }
                catch (NoDefinitionChangesException)
                {
                    throw;
                }
                catch (DriverNotFoundException)
                {
                    throw;
                }
                catch (InvalidConfigurationException)
                {
                    throw;
                }
                catch (InconsistentConfigurationException)
                {
                    throw;
                }
            }

            // Reached when the driver versions match and there is nothing to update.
            return null;
        }

        /// <summary>
        /// A check that indicates that changes in the hardware definition require driver updates. Helper method.
        /// </summary>
        private bool GetDriverUpdateChangesInternal(ConfigurationDataSet.HardwareRow hardwareRow, string definition, out ConfigurationDataSet requiredChanges)
        {
            requiredChanges = null;
            DriverReference driverReference = _recorder.Engine.DriverFactory.Drivers.GetByProductId(hardwareRow.VendorProductID);
            if (driverReference == null)
            {
                throw new DriverNotFoundException(string.Format(CultureInfo.InvariantCulture, "A driver with the hardware model '{0}' was not found.", hardwareRow.VendorProductID));
            }

            MainDefinition incomingDefinition = MainDefinition.LoadXml(definition);

            // Check driver version and id only. No check for changes in capabilities or settings.
            if (string.Equals(incomingDefinition.Base.driver.versionid, driverReference.MainDefinition.Base.driver.versionid, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(incomingDefinition.Base.driver.version, driverReference.MainDefinition.Base.driver.version, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // We don't have access to any drivers that support automatic updates.
            // Cannot use the GetAutomaticDriverUpdateCapabilityType method to check
            // for driver capability since it evaluates the feature to NotSupported
            // if the driver doesn't match the index (and needs update).
            if (DriverNumbering.IsIcpDriver(hardwareRow.DriverNumber))
            {
                throw new IncompatibleDefinitionException(string.Format(CultureInfo.InvariantCulture, "The driver with the hardware model '{0}' does not support automatic updating.", hardwareRow.VendorProductID));
            }

            Guid hardwareId = new Guid(hardwareRow.IDHardware);

            IDriver newDriver;
            MainDefinition newDefinition;
            // Runs under the reader lock held by GetRequiredDriverUpdateChanges.
            GetDriverUpdateChangesInternalAcquireNewDriverAndDefinition(hardwareId, driverReference, out newDriver, out newDefinition);

            // Version of the driver definition can increase between the time we acquire the definition and we actually
            // generate the diff that we compare to the current definition. Visually you would not be able to see a
            // difference in the definitions because the content of the definitions hasn't changed, however, the main
            // definition stores this supplemental information for each definition.
            _analyzeDriverUpdateChangesConcurrencySemaphore.Wait();
            try
            {
                // Copy takes the reader lock again inside the lock already held.
                requiredChanges = GetDriverUpdateChangesInternalAnalyzeChanges(hardwareId, newDriver, newDefinition);
            }
            finally
            {
                _analyzeDriverUpdateChangesConcurrencySemaphore.Release();
            }

            return true;
        }

        /// <summary>
        /// Get the new driver ready to discover criteria and the new definition
        /// </summary>
        private void GetDriverUpdateChangesInternalAcquireNewDriverAndDefinition(Guid hardwareId, DriverReference driverReference, out IDriver newDriver, out MainDefinition newDefinition)
        {

            using (ConfigurationManager localCm = new ConfigurationManager(_configurationDataSet, new NoDynamicLoadDatasetLoader()))
            {

                IPHardware pHardware = localCm.FindHardwareByHardwareId(hardwareId);

                MainDefinition definition = pHardware.MainDefinition;
                Uri uri;
                string loginName;
                string password;
                string deviceData;

                if (pHardware.HostedHardware == null)
                {
                    uri = pHardware.Uri;
                    loginName = pHardware.LoginID;
                    password = pHardware.Password;
                    if (!pHardware.IsCameraDataNull())
                    {
                        // Camera data is resolved with the hardware's own login.
                        deviceData = pHardware.ResolveCameraData(loginName, password);
                    }
                    else
                    {
                        deviceData = string.Empty;
                    }
                }
                else
                {
                    // remote device so overwrite the values again based on the hosting server.
                    HostingServer hostingServer = pHardware.HostedHardware.HostingServer;
                    // Hosted hardware is reached through its hosting server, whose address and
                    // login replace the hardware's; the hosted login is used only for camera data.
                    uri = new Uri(hostingServer.InternalAddress);
                    loginName = hostingServer.UserName;
                    password = hostingServer.Password;

                    // for hosted hardware drivers:
                    string hostedLoginName = pHardware.HostedHardware.UserName;
                    string hostedPassword = pHardware.HostedHardware.Password;
                    deviceData = pHardware.ResolveCameraData(hostedLoginName, hostedPassword);
                }

                HardwareConfiguration previousHardwareConfiguration = GetHardwareConfigurationInternal(hardwareId);

                // Checked after the definition was already read from pHardware; a null pHardware
                // throws before reaching here.
                if (definition == null)
                {
                    throw new InconsistentConfigurationException("No hardware found with the specified id.");
                }

                DriverSettings settingsForInitialize;
                try
                {
                    settingsForInitialize = CreateSettingsForInitializeHardwareAndDeviceSettings(previousHardwareConfiguration);
                }
                catch (InconsistentConfigurationException)
                {
                    throw;
                }

                // Creates a driver only for setup, with a no-op event callback.
                newDriver = driverReference.CreateSetupNewDriverInstance(
                        uri,
                        loginName,
                        password,
                        deviceData,
                        settingsForInitialize.SaveAsXml(),
                        // No events in setup for automatic driver update so cascade not yet needed.
                        () => { },
                        RecorderEnvironment.Instance.DriverProxyInstanceManager
                        );

                // Changing the product model is refused; only the driver for the same model may be
                // updated.
                if (!string.Equals(pHardware.ProductId, newDriver.ProductId, StringComparison.OrdinalIgnoreCase))
                {
                    string message = string.Format(CultureInfo.InvariantCulture, "Cannot automatically upgrade hardware to another hardware model. Current hardware model: {0}; New hardware model: {1}", pHardware.ProductId, newDriver.ProductId);
                    throw new IncompatibleDefinitionException(message);
                }

                newDefinition = MainDefinition.LoadXml(newDriver.DefinitionAsXml);

                foreach (DeviceDefinition deviceDefinition in definition.HardwareDefinition.DeviceDefinitions)
                {
                    // Every device of the old definition must still exist in the new one, or
                    // existing devices would lose their driver device.
                    if (!newDefinition.HardwareDefinition.DeviceDefinitions.Contains(deviceDefinition.Hwid))
                    {
                        string message = string.Format(CultureInfo.InvariantCulture, "The new driver does not have a device with a hwid that matches the old drivers hwid. Hwid: {0}", deviceDefinition.Hwid);
                        throw new IncompatibleDefinitionException(message);
                    }
                }
            }
        }


        /// <summary>
        /// Create a config set with changes to be applied after calculating new definition
        /// </summary>
        /// <param name="hardwareId">The hardware in focus</param>
        /// <param name="newDriver">The new driver settings</param>
        /// <param name="newDefinition">A new definition from the new driver</param>
        /// <remarks>We use this method as a separate method since we have to lock the whole method during concurrent tests</remarks>
        private ConfigurationDataSet GetDriverUpdateChangesInternalAnalyzeChanges(Guid hardwareId, IDriver newDriver, MainDefinition newDefinition)
        {
            ConfigurationDataSet changesRequiredDataSet;

            // make a copy to work on in the ConfigurationManager, then get the changed rows as a diffgram
            ConfigurationDataSet copy = this.Copy();

            using (ConfigurationManager localCm = new ConfigurationManager(copy, new NoDynamicLoadDatasetLoader()))
            {
                IPHardware pHardware = localCm.FindHardwareByHardwareId(hardwareId);
                pHardware.DriverNumber = newDriver.DriverNumber;

                // Only update if hardware definition has changed
                if (!pHardware.SetHardwareDefinition(newDefinition.SaveAsXml()))
                {
                    throw new NoDefinitionChangesException("The new driver was not different from the existing driver.");
                }

                // Transfer settings across if the hwids match and the setting types match
                UpdateConfigSettings updateSettings = new UpdateConfigSettings(EngineLogger);

                // HARDWARE SETTINGS -- transfer from pHardware.Settings to pHardware.Settings

                DriverSettings hwSettingsToCheck = pHardware.Settings.Clone();
                // Old settings are kept as a clone, the new driver's defaults loaded, then
                // matching values copied back by capability.
                pHardware.Settings.Clear();
                pHardware.Settings.LoadXml(newDriver.SettingsAsXml, SettingsLoadMethod.OverwriteAll);

                updateSettings.UpdateSettings(hwSettingsToCheck, pHardware.Settings, newDefinition.HardwareDefinition.Capabilities, true);
                if (newDefinition.HardwareDefinition.PtzSettings != null)
                {
                    updateSettings.UpdateSettings(hwSettingsToCheck, pHardware.Settings, newDefinition.HardwareDefinition.PtzSettings.Capabilities, true);
                }

                // EVENT SETTINGS -- transfer from pHardware.EventSettings to pHardware.EventSettings
                DriverSettings eventSettingsToCheck = pHardware.EventSettings.Clone();
                pHardware.EventSettings.Clear();
                pHardware.EventSettings.LoadXml(newDriver.EventConfigurationSettingsAsXml, SettingsLoadMethod.OverwriteAll);
                updateSettings.UpdateEventSettings(eventSettingsToCheck, pHardware.EventSettings, newDefinition.Events);

                // DEVICE SETTINGS -- transfer from Device.Settings to Device.Settings, Device.Streams to Device.Streams

                foreach (DeviceDefinition deviceDefinition in newDefinition.HardwareDefinition.DeviceDefinitions)
                {
                    Device device;
                    // Existing devices keep settings whose hwid and type still match; new devices
                    // get defaults below.
                    if (pHardware.Devices.TryGet(deviceDefinition.Hwid, out device))
                    {
                        IDriverDevice newDevice = newDriver.GetDeviceByHwid(deviceDefinition.Hwid);
                        if (newDevice == null)
                        {
                            continue;
                        }

                        DriverSettings devSettingsToCheck = device.Settings.Clone();
                        device.Settings.Clear();
                        device.Settings.LoadXml(newDevice.SettingsAsXml, SettingsLoadMethod.OverwriteAll);

                        updateSettings.UpdateSettings(devSettingsToCheck, device.Settings, deviceDefinition.Capabilities, true);

                        if (deviceDefinition.PtzSettings != null)
                        {
                            var addPtzToDefaultPreset = deviceDefinition.MainDefinition.HardwareDefinition.IsPtzEnabledVideoServer();
                            updateSettings.UpdateSettings(devSettingsToCheck, device.Settings, deviceDefinition.PtzSettings.Capabilities, true, addPtzToDefaultPreset);
                        }

                        foreach (StreamDefinition streamDefinition in deviceDefinition.Streams)
                        {
                            updateSettings.UpdateSettings(devSettingsToCheck, device.Settings, streamDefinition.Capabilities, true);
                        }
                    }
                    else
                    {
                        IDriverDevice newDevice = newDriver.GetDeviceByHwid(deviceDefinition.Hwid);
                        if (newDevice != null)
                        {
                            // Existing device configuration which was missing device in old definition gets the device defaults from the device in the new driver.
                            Guid mediaDb = Guid.Empty; // There is not necessary a selected media database
                            string groups = string.Empty; // There are no old groups so no information for this device
                            string uri = string.Empty; // There are no special picture syntax to remember
                            string macAddress = string.Empty; // The driver does not return mac address so go with empty string
                            PtzPresetCollection emptyCollection = new PtzPresetCollection();
                            string ptzPresetXml = emptyCollection.SaveAsXml();
                            string settings = newDevice.SettingsAsXml;
                            string streams = Device.GetDefaultStreamXml4NewDevice(deviceDefinition, settings);

                            DeviceSettingUtilities deviceSettingUtilities = new DeviceSettingUtilities(settings);
                            string newDeviceName = NamingScheme.FindDeviceName(DeviceNameTemplate.ChannelNumber, newDevice.Hwid, pHardware.Name, pHardware.Uri, pHardware.IsInterconnectedProduct, deviceSettingUtilities.ICPDeviceName);
                            RegisteredDeviceType deviceType = localCm.RegisteredDeviceTypes[newDevice.DeviceType];
                            
                            if (deviceType != null && deviceType.IsRecordingDevice)
                            {
                                mediaDb = _configurationDataSet.RecordingStorage.Where(r => r.is_default && new Guid(r.recordingserver_id) == _recorder.RecorderId).Select(r => new Guid(r.pkid)).FirstOrDefault();
                                if (mediaDb == Guid.Empty)
                                {
                                    throw new InvalidConfigurationException("No default database configured for the recording server");
                                }
                            }

                            bool hasLicense = _recorderEnvironment.LicenseFeatureProvider.IsFeatureLicensed("HardwareAcceleratedVMD");
                            var accel = hasLicense ? HardwareAccelerationMode.HardwareAccelerationModeType.Automatic : HardwareAccelerationMode.HardwareAccelerationModeType.Off;

                            // The -1 timeouts mean the PTZ session defaults from system settings
                            // apply.
                            pHardware.Devices.AddNew(Guid.NewGuid(), newDeviceName, groups, uri, newDevice.DeviceType, settings, ptzPresetXml, macAddress, false, streams, newDevice.Index, mediaDb, false, false, -1, -1, -1, accel);
                        }
                    }

                    // Covers devices that already existed but had no streams; device is null for
                    // devices added above.
                    if (device != null && string.IsNullOrEmpty(device.Streams))
                    {
                        device.Streams = Device.GetDefaultStreamXml4NewDevice(deviceDefinition, device.SettingsAsXml);
                    }
                }

                localCm.Dataset.UpdateLastModified();
                // GetChanges on the copy gives only the rows this update touched, ready to merge
                // back.
                changesRequiredDataSet = localCm.Dataset.GetChanges();
            }
            return changesRequiredDataSet;
        }

        /// <summary>
        /// Create a merged settings collection suitable for sending to the driver for Initialize. All settings
        /// in the 'device' of the config will be used for initialization including disabled devices.
        /// </summary>
        /// <param name="hardwareConfiguration">Full hardware configuration</param>
        /// <returns>A driver settings collection with all settings to use for initialization</returns>
        public static DriverSettings CreateSettingsForInitializeHardwareAndDeviceSettings(HardwareConfiguration hardwareConfiguration)
        {
            if (hardwareConfiguration == null)
            {
                throw new ArgumentNullException("hardwareConfiguration");
            }

            string hardwareDefinitionXml = hardwareConfiguration.HardwareDefinitionRow.Definition;
            string hardwareSettings = hardwareConfiguration.HardwareRow.Settings;
            // ToDictionary throws if two devices share the same type and index.
            var deviceMap = hardwareConfiguration.DeviceRows.Select(r => new { Hwid = new DeviceHwid(RegisteredDeviceType.GetDeviceTypeEnum(r.DeviceType), r.DeviceIndex), Settings = r.Settings }).ToDictionary(o => o.Hwid, o => o.Settings);
            return CreateSettingsForInitializeHardwareAndDeviceSettings(hardwareDefinitionXml, hardwareSettings, deviceMap);
        }

        /// <summary>
        /// Create a merged settings collection suitable for sending to the driver for Initialize.
        /// </summary>
        /// <param name="hardwareDefinitionXml">Hardware definition xml</param>
        /// <param name="hardwareSettingsXml">Hardware settings xml</param>
        /// <param name="deviceSettingsMap">Map of device hwid and device settings (both in xml format)</param>
        /// <returns>A driver settings collection with all settings to use for initialization</returns>
        public static DriverSettings CreateSettingsForInitializeHardwareAndDeviceSettings(string hardwareDefinitionXml, string hardwareSettingsXml, Dictionary<DeviceHwid, string> deviceSettingsMap)
        {
            if (hardwareDefinitionXml == null)
            {
                throw new ArgumentNullException("hardwareDefinitionXml");
            }

            if (hardwareSettingsXml == null)
            {
                throw new ArgumentNullException("hardwareSettingsXml");
            }

            if (deviceSettingsMap == null)
            {
                throw new ArgumentNullException("deviceSettingsMap");
            }



            DriverSettings mergedSettings = new DriverSettings();
            MainDefinition mainDefinition = MainDefinition.LoadXml(hardwareDefinitionXml);
            DriverSettings hardwareSettings = new DriverSettings(hardwareSettingsXml);
            MergeSettingsForInitialize(mergedSettings, hardwareSettings, mainDefinition.HardwareDefinition.Capabilities);
            foreach (DeviceDefinition dev in mainDefinition.HardwareDefinition.DeviceDefinitions)
            {
                string deviceSettingsXml;
                if (!deviceSettingsMap.TryGetValue(dev.Hwid, out deviceSettingsXml))
                {
                    // Every device in the definition needs a device row, including disabled
                    // devices.
                    throw new InconsistentConfigurationException("No device row found for device in hardware definition.");
                }
                DriverSettings deviceSettings = new DriverSettings(deviceSettingsXml);
                MergeSettingsForInitialize(mergedSettings, deviceSettings, dev.Capabilities);
                foreach (StreamDefinition streamDefinition in dev.Streams)
                {
                    MergeSettingsForInitialize(mergedSettings, deviceSettings, streamDefinition.Capabilities);
                }
            }

            return mergedSettings;
        }

        private static void MergeSettingsForInitialize(DriverSettings mergedSettings, DriverSettings sourceSettings, CapabilitiesCollection capabilities)
        {
            foreach (CapabilityDefinition c in capabilities)
            {
                // HTTPS enabled and port are always included, even when the capability is not
                // marked for initialize.
                bool isHttpsEnabled = c.TypeDefinition.ReferenceId == TypeReferenceIds.HttpsEnabled;
                bool isHttpsPort = c.TypeDefinition.ReferenceId == TypeReferenceIds.HttpsPort;

                if (isHttpsEnabled || isHttpsPort || c.IncludeInInitialize)
                {
                    // Looked up by hwid and type id; a missing entry makes the next line throw.
                    SettingEntry settingEntry = sourceSettings.GetSettingEntryByTypeId(c.Hwid.Text, c.TypeDefinition.ReferenceId.ToString());
                    mergedSettings.CreateOrUpdate(settingEntry.Section, settingEntry.Name, settingEntry.Value, settingEntry.TypeId);
                }
            }
        }

        #region Exception classes

        /// <summary>
        /// Exception class for exceptions signalling that the driver cannot be found
        /// </summary>
        [Serializable]
        public class DriverNotFoundException : Exception
        {
            /// <summary>
            /// Constructor with no parameters
            /// </summary>
            public DriverNotFoundException()
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="message">Exception message</param>
            public DriverNotFoundException(string message) : base(message)
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="message">Exception message</param>
            /// <param name="inner">Inner exception to pass</param>
            public DriverNotFoundException(string message, Exception inner) : base(message, inner)
            {
            }

            /// <summary>
            /// Deserialization constructor
            /// </summary>
            /// <param name="info">Serialization info argument containing exception data</param>
            /// <param name="context">Streaming context for de-serialization</param>
            protected DriverNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
            {
            }
        }

        /// <summary>
        /// Exception class for the case of an inconsistent configuration (if a requested row is missing for instance)
        /// </summary>
        [Serializable]
        public class InconsistentConfigurationException : Exception
        {
            /// <summary>
            /// Constructor with no parameters
            /// </summary>
            public InconsistentConfigurationException()
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="message">Exception message</param>
            public InconsistentConfigurationException(string message) : base(message)
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="message">Exception message</param>
            /// <param name="inner">Inner exception to pass</param>
            public InconsistentConfigurationException(string message, Exception inner) : base(message, inner)
            {
            }

            /// <summary>
            /// Deserialization constructor
            /// </summary>
            /// <param name="info">Serialization info argument containing exception data</param>
            /// <param name="context">Streaming context for de-serialization</param>
            protected InconsistentConfigurationException(SerializationInfo info, StreamingContext context) : base(info, context)
            {
            }
        }

        #endregion

        internal sealed class DriverUpdateChanges
        {
            public DriverUpdateChanges(Guid hardwareId, ConfigurationDataSet requiredChanges)
            {
                HardwareId = hardwareId;
                RequiredChanges = requiredChanges;
            }

            public Guid HardwareId { get; private set; }

            public ConfigurationDataSet RequiredChanges { get; private set; }
        }
    }
}
