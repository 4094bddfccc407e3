/*
 * Runs inside the host process as a pass-through hardware driver that talks to a separate driver
 * process through a pooled DriverFrameworkProxy. Load builds _userDefinedEvents, which maps driver
 * event ids to definition event reference ids. Start then obtains a proxy from DriverPoolManager,
 * opens a session with ConnectToHardware, pushes device settings and event subscriptions, and
 * starts the event poller. The DriverFrameworkProxy getter reconnects under a lock whenever the
 * proxy is disposed or has lost its process, and Stop sets a shutdown flag so such reconnects are
 * refused before releasing the session. SetupNewDriver is a separate one-shot path: it opens a
 * temporary session, reads product and hardware information, rewrites the activation definition
 * with settings, types, devices, PTZ, streams, metadata and events, and passes the result to
 * InitializeNewDriver.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Definition.Schema;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Rule;
using VideoOS.IO.Drivers.DriverFrameworkShared;
using StreamDefinition = VideoOS.IO.Drivers.DriverFrameworkShared.StreamDefinition;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// The DRARIVEL Driver Framwork Hardware Driver is the "pass through" implementation in the plugin running in the Recording Server process.
    /// It starts the actual hardware driver plugin running in a separate process and communicates to that process.
    /// </summary>
    public class DRARIVELDriverFrameworkHardwareDriver : HardwareDriverBase
    {
        /// <summary>
        /// Proxy to the driver process, taken from DriverPoolManager. It is reset to null whenever
        /// its session is released or found dead, and it is recreated on demand by the
        /// DriverFrameworkProxy getter.
        /// </summary>
        private DriverFrameworkProxy _driverFrameworkProxy;
        /// <summary>
        /// Serializes lazy recreation in the DriverFrameworkProxy getter against release in
        /// ReleaseHardwareFromProcess, so a reconnect and a release cannot interleave on the proxy
        /// and session fields.
        /// </summary>
        private object _driverFrameworkProxyLock = new object();
        /// <summary>
        /// Key passed to DriverPoolManager.GetOrCreate. It starts as driverProxyName and is
        /// replaced by the definition's implementation tag whenever that tag is set, both in Load
        /// and in SetupNewDriver.
        /// </summary>
        private string _pluginDriverFilename;
        /// <summary>
        /// Session number returned by ConnectToHardware for this hardware. Any value of zero or
        /// below means no usable session, and -1 is the reset value written whenever the proxy is
        /// dropped or released.
        /// </summary>
        private int _hardwareSessionInDriverProcess = -1;
        /// <summary>
        /// Hardware information read from the driver process during SetupNewDriver; it feeds the
        /// event, type, settings and device builders there.
        /// </summary>
        private HardwareInfo _hardwareInfo;
        /// <summary>
        /// Created in Load with this driver as its owner. It is started at the end of each
        /// successful connection and stopped on release, or when a reconnect is refused during
        /// shutdown.
        /// </summary>
        private DRARIVELDriverFrameworkEventPoller _eventPoller;
        /// <summary>
        /// Set by Stop and cleared by Start. While it is true, StartConnectionToHardware throws
        /// instead of connecting, so the lazy getter cannot bring a stopped driver back to life.
        /// </summary>
        private bool _shuttingDown;

        /// <summary>
        /// Constructor
        /// </summary>
        public DRARIVELDriverFrameworkHardwareDriver()
        {
            
        }

        /// <summary>
        /// Current session id used by the device classes and by the proxy calls below. It is -1
        /// when no session is open and is not validated here.
        /// </summary>
        internal int SessionId => _hardwareSessionInDriverProcess;

        /// <summary>
        /// Does not connect; the connection happens in Start. Each definition event that is listed
        /// in the hardware supportedevents gets a key: the DriverEventId setting found under hwid
        /// "event:N", where N is its position in Definition.Events, or else its own reference id.
        /// For example, if the event at index 2 has settings "event:2" with DriverEventId G, then G
        /// maps to that event's reference id.
        /// </summary>
        public override void Load(Guid hardwareId, Uri uri, string userName, string password, string driverProxyName, string customDriverData, string productId, string definitionXml, string hardwareSettingsXml, string eventSettingsXml, IEnumerable<IDeviceSetupInfo> deviceSetupInfoCollection)
        {
            // Default pool key, set before base.Load runs; it is overwritten below when the
            // definition carries an implementation tag.
            _pluginDriverFilename = driverProxyName;
            base.Load(hardwareId, uri, userName, password, driverProxyName, customDriverData, productId, definitionXml, hardwareSettingsXml, eventSettingsXml, deviceSetupInfoCollection);

            // Without hardware-level supported events, _userDefinedEvents stays empty, and
            // RaiseHardwareEvents can then only translate ids found in eventMap.
            if (Definition.Base.hardware.supportedevents != null)
            {
                // Deferred LINQ query: each Contains call re-enumerates and re-parses the
                // reference ids. A reference id that is not a valid Guid string makes new Guid
                // throw FormatException.
                var supportedEventIds = Definition.Base.hardware.supportedevents.Select(se => new Guid(se.eventreferenceid));
                // Position counter over every event in Definition.Events, whether supported or
                // not, so N in "event:N" always equals the event's index in that collection.
                int eventIndex = 0;
                foreach (var evt in Definition.Events)
                {
                    if (supportedEventIds.Contains(evt.ReferenceId))
                    {
                        var key = evt.ReferenceId;
                        // Invariant culture keeps the hwid text, such as "event:12", independent
                        // of the machine's number formatting.
                        var hwid = "event:" + eventIndex.ToString(CultureInfo.InvariantCulture);
                        string guidString = null;
                        var settings = Definition.Base.FindSettingsByHwid(hwid);
                        if (settings != null)
                        {
                            // A missing settings block, a missing DriverEventId entry or an empty
                            // value all leave the key as the event's own reference id.
                            guidString = settings.setting.FirstOrDefault(s => s.name == "DriverEventId")?.value;
                        }
                        if (!string.IsNullOrEmpty(guidString))
                        {
                            key = new Guid(guidString);
                        }

                        // The first event claiming a key wins. A later event carrying the same
                        // driver id does not overwrite the earlier mapping.
                        if (!_userDefinedEvents.ContainsKey(key))
                        {
                            _userDefinedEvents[key] = evt.ReferenceId;
                        }
                    }
                    eventIndex++;
                }
            }

            // A non-null implementation tag takes precedence over driverProxyName as the pool key
            // for all later connections.
            if (Definition.HardwareDefinition.Base.implementation.tag != null)
            {
                _pluginDriverFilename = Definition.HardwareDefinition.Base.implementation.tag;
            }

            // The poller only receives this instance here; it is started only by
            // StartConnectionToHardware once a session exists.
            _eventPoller = new DRARIVELDriverFrameworkEventPoller(this);
        }

        /// <summary>
        /// Returns a live proxy, reconnecting under the lock when needed. A proxy that is disposed
        /// or has no active process is dropped and the session reset to -1 before
        /// StartConnectionToHardware runs. That method throws ICPDriverException during shutdown
        /// and ICPLogOnException when no session opens, so callers see an exception rather than a
        /// null proxy.
        /// </summary>
        internal DriverFrameworkProxy DriverFrameworkProxy
        {
            get
            {
                lock (_driverFrameworkProxyLock)
                {
                    if (_driverFrameworkProxy != null)
                    {
                        // A proxy can outlive its driver process. Checking both flags catches a
                        // disposed proxy as well as one whose process has gone away.
                        if (_driverFrameworkProxy.IsDisposed || !_driverFrameworkProxy.HasActiveProcess)
                        {
                            _driverFrameworkProxy = null;
                            _hardwareSessionInDriverProcess = -1;
                        }
                    }

                    // Also reached on the first access after Load if Start has not yet connected,
                    // or after a failed Start.
                    if (_driverFrameworkProxy == null)
                    {
                        StartConnectionToHardware();
                    }

                    if (_driverFrameworkProxy == null)
                    {
                        throw new ICPDriverException(string.Format(CultureInfo.InvariantCulture, "{0}: Unable to start driver process", nameof(DRARIVELDriverFrameworkHardwareDriver)));
                    }

                    // Returned while still inside the lock; callers then use it without the lock,
                    // so a concurrent release can still clear the field afterwards.
                    return _driverFrameworkProxy;
                }
            }
        }

        // Map known event driver id (since previous build) to the new builtin event type id
        private Dictionary<Guid, Guid> eventMap = new Dictionary<Guid, Guid>() {
            { BuiltInEventTypes.EventIDs.DatabaseDiskFull, BuiltInEventTypes.EventIDs.DatabaseDiskFullDriver },
            { BuiltInEventTypes.EventIDs.DatabaseFullAutoArchive, BuiltInEventTypes.EventIDs.DatabaseFullAutoArchiveDriver },
            { BuiltInEventTypes.EventIDs.DatabaseDiskAvailable, BuiltInEventTypes.EventIDs.DatabaseDiskAvailableDriver },
            { BuiltInEventTypes.EventIDs.DatabaseDiskUnavailable, BuiltInEventTypes.EventIDs.DatabaseDiskUnavailableDriver },
            { BuiltInEventTypes.EventIDs.ArchiveDiskAvailable, BuiltInEventTypes.EventIDs.ArchiveDiskAvailableDriver },
            { BuiltInEventTypes.EventIDs.ArchiveDiskUnavailable, BuiltInEventTypes.EventIDs.ArchiveDiskUnavailableDriver },
            { BuiltInEventTypes.EventIDs.DatabaseDiskFullAutoArchive, BuiltInEventTypes.EventIDs.DatabaseDiskFullAutoArchiveDriver },
            { BuiltInEventTypes.EventIDs.DatabaseDeleteBeforeSetRetentionSize, BuiltInEventTypes.EventIDs.DatabaseDeleteBeforeSetRetentionSizeDriver },
            { BuiltInEventTypes.EventIDs.DatabaseDeleteBeforeSetRetentionTime, BuiltInEventTypes.EventIDs.DatabaseDeleteBeforeSetRetentionTimeDriver },
        };

        // Maps the driver event id from the driver to the new builtin event type id
        private Dictionary<Guid, Guid> _userDefinedEvents = new Dictionary<Guid, Guid>();

        /// <summary>
        /// Builds a device-level map of driver event id to definition event reference id for the
        /// events listed in this device's supportedevents. Keys come from each event's
        /// DriverEventId setting, or else its reference id. Keys already present in
        /// _userDefinedEvents are skipped, so hardware-level mappings are not duplicated. It
        /// returns a new dictionary and leaves _userDefinedEvents unchanged.
        /// deviceDefinition.Base.supportedevents must be non-null, because Select throws on null.
        /// </summary>
        internal Dictionary<Guid, Guid> BuildDeviceEventMap(DeviceDefinition deviceDefinition)
        {
            var map = new Dictionary<Guid, Guid>();
            var supportedEventIds = deviceDefinition.Base.supportedevents.Select(se => new Guid(se.eventreferenceid));
            foreach (var evt in Definition.Events)
            {
                if (supportedEventIds.Contains(evt.ReferenceId))
                {
                    var key = evt.ReferenceId;
                    // Unlike Load, which counts positions, this uses the hwid stored on the event
                    // itself to locate its settings block.
                    var hwid = ((Hwid)evt.Hwid).Text;
                    string guidString = null;
                    var settings = Definition.Base.FindSettingsByHwid(hwid);
                    if (settings != null)
                    {
                        guidString = settings.setting.FirstOrDefault(s => s.name == "DriverEventId")?.value;
                    }
                    if (!string.IsNullOrEmpty(guidString))
                    {
                        key = new Guid(guidString);
                    }

                    if (!_userDefinedEvents.ContainsKey(key))
                    {
                        // Indexer assignment means that, within one device, a later event with the
                        // same key overwrites the earlier one, unlike the first-wins rule in Load.
                        map[key] = evt.ReferenceId;
                    }
                }
            }
            return map;
        }

        /// <summary>
        /// Called from Start and from the DriverFrameworkProxy getter, which holds the lock. The
        /// steps run in this order: refuse during shutdown, collect hardware settings, get a pooled
        /// proxy, open a session, reapply device settings, store event subscriptions, start the
        /// poller. The device and subscription steps both rely on a positive SessionId, so they run
        /// only after the session check passes.
        /// </summary>
        private void StartConnectionToHardware()
        {
            // The poller is stopped again here, so an access to the getter after Stop leaves the
            // poller stopped and gives the caller an exception.
            if (_shuttingDown)
            {
                _eventPoller.Stop();
                throw new ICPDriverException("Hardware driver has been told to stop");
            }

            // All settings under "hardware"
            var settingIds = Settings.GetSectionSettingNames("hardware");
            // Every setting name in the "hardware" section is sent with its stored value, so the
            // driver process receives the current hardware configuration when the session opens.
            var hardwareSettings = new List<HardwareSetting>();
            foreach (var settingId in settingIds)
            {
                hardwareSettings.Add(new HardwareSetting(settingId, Settings.Get("hardware", settingId)));
            }

            // The pool may return an already existing proxy for the same plugin file and URI.
            _driverFrameworkProxy = DriverPoolManager.GetOrCreate(_pluginDriverFilename, Uri);
            // Stored in the field straight away, so the getter and SessionId reflect this session
            // even if a later step in this method throws.
            _hardwareSessionInDriverProcess = _driverFrameworkProxy.ConnectToHardware(Uri, UserName, Password, hardwareSettings);

            // On a non-positive session the proxy goes back to the pool and the field is cleared
            // before throwing ICPLogOnException with code 101, so the next getter access starts
            // over from a fresh proxy.
            if (_hardwareSessionInDriverProcess <= 0)
            {
                DriverPoolManager.TryDeleteProxy(_driverFrameworkProxy);
                _driverFrameworkProxy = null;
                LogError($"{nameof(DRARIVELDriverFrameworkHardwareDriver)}.{nameof(SetupNewDriver)}(), unable to connect to device");
                throw new ICPLogOnException("Unable to connect to the device.", 101);
            }

            // Making sure any device settings are updated (e.g. trigger need Input enabled)
            UpdateSettingsOnAllDevices();

            // Updating event subscription settings, when hardware starts
            OnEventConfigurationSettingsUpdated();

            // Started only after settings and subscriptions have been sent for the new session.
            _eventPoller.Start();
        }

        /// <summary>
        /// Calls ApplyActiveSettings on each device that is a DeviceBase; other device types are
        /// skipped by OfType. It runs after every new session, so settings configured earlier reach
        /// the new session.
        /// </summary>
        private void UpdateSettingsOnAllDevices()
        {
            foreach (DeviceBase device in Devices.OfType<DeviceBase>())
            {
                device.ApplyActiveSettings();
            }
        }

        /// <summary>
        /// Stops the poller first, then disconnects only when a positive session exists, resets the
        /// session and returns the proxy to the pool. If the disconnect or the deletion throws, the
        /// error is logged and rethrown with the proxy field still set, so a later call attempts
        /// the release again.
        /// </summary>
        private void ReleaseHardwareFromProcess()
        {
            // Same lock as the getter, so a concurrent lazy reconnect cannot recreate the proxy
            // partway through a release.
            lock (_driverFrameworkProxyLock)
            {
                // Stopped even when no proxy exists, for example after a connection attempt that
                // failed.
                _eventPoller.Stop();
                if (_driverFrameworkProxy != null)
                {
                    
                    try
                    {
                        if (_hardwareSessionInDriverProcess > 0)
                        {
                            _driverFrameworkProxy.DisconnectFromHardware(_hardwareSessionInDriverProcess);
                        }
                        _hardwareSessionInDriverProcess = -1;
                        DriverPoolManager.TryDeleteProxy(_driverFrameworkProxy);
                        _driverFrameworkProxy = null;
                    }
                    catch (Exception ex)
                    {
                        LogError($"{nameof(DRARIVELDriverFrameworkHardwareDriver)}.{nameof(ReleaseHardwareFromProcess)}(), ex="+ex);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Sends each changed setting to the driver process as a HardwareSetting holding its name
        /// and new value, against the current SessionId, with the device-level arguments left null.
        /// A null array is ignored.
        /// </summary>
        protected override void OnSettingsChanged(SettingChangedEventData[] events)
        {
            if (events == null)
                return;

            var hSettings = new List<HardwareSetting>();

            foreach (var e in events)
            {
                hSettings.Add(new HardwareSetting {Key = e.Name, Value = e.ValueAfter});
            }

            // Reads the field rather than the property, so a settings change never starts a
            // connection; with no proxy nothing is sent.
            if (_driverFrameworkProxy != null)
            {
                _driverFrameworkProxy.UpdateSettings(SessionId, hSettings, null, null, null);
            }

        }

        /// <summary>
        /// Builds the set of driver event ids for this session: the DriverEventId value of every
        /// event settings section, plus the static EventMap keys of the input, metadata, audio
        /// input, speaker and output device classes. The HashSet collapses duplicates. It returns
        /// false when no proxy exists; StartConnectionToHardware calls it after setting the field,
        /// so there it returns true.
        /// </summary>
        protected override bool OnEventConfigurationSettingsUpdated()
        {
            if (_driverFrameworkProxy == null)
            {
                return false;
            }

            var keySet = new HashSet<Guid>();
            // With no EventSettings, or no sections in it, only the device-class maps are
            // subscribed.
            var sectionList = EventSettings?.GetSectionNames();
            if (sectionList != null)
            {
                foreach (var section in sectionList)
                {
                    // Sections without a DriverEventId entry are skipped.
                    var entry = EventSettings.GetSettingEntryByTypeId(section, TypeReferenceIds.DriverEventId.ToString());
                    if (entry != null)
                    {
                        // The stored value must be a valid Guid string; otherwise new Guid throws
                        // FormatException and no subscription is stored.
                        var eventId = new Guid(entry.Value);
                        keySet.Add(eventId);
                    }
                }
            }

            keySet.UnionWith(DRARIVELDriverFrameworkInput.EventMap.Keys);
            keySet.UnionWith(DRARIVELDriverFrameworkMetadata.EventMap.Keys);
            keySet.UnionWith(DRARIVELDriverFrameworkAudioInput.EventMap.Keys);
            keySet.UnionWith(DRARIVELDriverFrameworkSpeaker.EventMap.Keys);
            keySet.UnionWith(DRARIVELDriverFrameworkOutput.EventMap.Keys);

            // Stored per session, which is why StartConnectionToHardware calls this again after
            // every new connection.
            _driverFrameworkProxy.StoreEventSubscription(SessionId, keySet);

            return true;
        }

        /// <summary>
        /// Method corresponding to exposed database records or physical devices
        /// </summary>
        /// <param name="activationDefinitionXml"></param>
        /// <param name="uri"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="driverProxyName"></param>
        /// <param name="customDriverData"></param>
        /// <param name="initialDriverSettings"></param>
        public override void SetupNewDriver(string activationDefinitionXml, Uri uri, string userName, string password, string driverProxyName, string customDriverData, string initialDriverSettings)
        {
            // Checked before anything else, so base.SetupNewDriver and the pool never see a null
            // uri.
            if (uri == null)
                throw new ArgumentException("cannot be null", nameof(uri));

            // Temporary pool key; replaced below by the definition's implementation tag.
            this._pluginDriverFilename = driverProxyName;
            // Local proxy and session rather than the fields, so setup never touches a running
            // session. The finally block cleans these locals up.
            DriverFrameworkProxy driverFrameworkProxy = null;
            int hardwareSessionInDriverProcess = -1;
            try
            {
                // Base setup runs inside the try, so its failures are logged by the catch clauses
                // below.
                base.SetupNewDriver(activationDefinitionXml, uri, userName, password, driverProxyName, customDriverData, initialDriverSettings);

                // The loaded definition is kept for its implementation tag and details, while
                // mainDefinition is the copy that gets extended and saved.
                MainDefinition definition = MainDefinition.LoadXml(activationDefinitionXml);
                MainDefinition mainDefinition = DRARIVELDriverFrameworkUtility.BuildMainDefinition(definition);

                //Add more implementation details to hardwares (only once) to be read by the VMS
                mainDefinition.HardwareDefinition.Base.InitializeImplementationDetails(definition.HardwareDefinition.Base);

                // The tag must hold the driver dll path; it becomes the pool key and is later
                // written into every matching device implementation.
                _pluginDriverFilename = definition.HardwareDefinition.Base.implementation.tag;
                if (_pluginDriverFilename == null)
                {
                    throw new ArgumentException("DRARIVELDriverFramework: tag is null, but should contain full path to driver dll");
                }
                var tempSettings = new List<HardwareSetting>();

                // CustomData is the only setting sent at connect time during setup; an empty or
                // null value sends none.
                if (!String.IsNullOrEmpty(customDriverData))
                {
                    tempSettings.Add(new HardwareSetting("CustomData", customDriverData));
                }

                // Proxy obtained for the same file and URI key that later connections use.
                driverFrameworkProxy = DriverPoolManager.GetOrCreate(_pluginDriverFilename, uri);
                hardwareSessionInDriverProcess = driverFrameworkProxy.ConnectToHardware(uri, userName, password, tempSettings);
                // The ICPLogOnException thrown here is handled by the catch clauses below. The
                // finally block then returns the proxy to the pool without disconnecting, because
                // the session is not positive.
                if (hardwareSessionInDriverProcess <= 0)
                {
                    LogError($"{nameof(DRARIVELDriverFrameworkHardwareDriver)}.{nameof(SetupNewDriver)}(), unable to connect to device");
                    throw new ICPLogOnException("Unable to connect to the device.", 101);
                }

                string productName;
                string productVersion;
                // Product information supplies the log text and the identity settings built in
                // BuildHardwareSettings.
                ProductInformation productInfo = driverFrameworkProxy.GetProductInformation(hardwareSessionInDriverProcess);

                productName = productInfo.ProductName;
                productVersion = productInfo.ProductVersion;

                // The doubled braces become literal {0} and {1} in the interpolated string, which
                // LogInfo fills with productName and productVersion.
                LogInfo($"{nameof(DRARIVELDriverFrameworkHardwareDriver)}.{nameof(SetupNewDriver)}(), setting up: {{0}}, product version:{{1}}", productName, productVersion);

                // Kept in a field and passed to the event, type, settings and device builders that
                // follow.
                _hardwareInfo = driverFrameworkProxy.GetHardwareInformation(hardwareSessionInDriverProcess);
                var settingsList = new List<settingsType>();

                // true: hardware events are also written to the hardware supportedevents list, and
                // each one gets a DriverEventId mapping in settingsList.
                AddHardwareEvents(mainDefinition, _hardwareInfo.AllEvents, ref settingsList, true);
                // Adds driver setup fields as type definitions, skipping any reference id the
                // definition already has.
                AddTypeDefinitions(mainDefinition, _hardwareInfo.AllFields);

                // Appends the "hardware" settings block to settingsList; the returned ProductID
                // setting supplies the value passed to InitializeNewDriver.
                var sSettingType = BuildHardwareSettings(mainDefinition, productInfo, settingsList, _hardwareInfo);

                // Collects streams, metadata and capabilities per device hwid; they are merged
                // into the XML text after the definition is saved.
                DRARIVELDriverFrameworkStreamAndMetadataSetup streamAndMetadataSetup = new DRARIVELDriverFrameworkStreamAndMetadataSetup();

                // Adds device settings, PTZ blocks and device events, and updates implementation
                // details and repeatcount on the device definitions.
                FindDevicesSettings(mainDefinition, _hardwareInfo, ref settingsList, streamAndMetadataSetup);


                // The session is closed and the locals cleared on the success path, so the finally
                // block does nothing more here.
                driverFrameworkProxy.DisconnectFromHardware(hardwareSessionInDriverProcess);
                hardwareSessionInDriverProcess = -1;

                DriverPoolManager.TryDeleteProxy(driverFrameworkProxy);
                driverFrameworkProxy = null;

                // The collected settings replace the definition's properties wholesale.
                mainDefinition.Base.properties = settingsList.ToArray();
                string prepareDefinitionXml = mainDefinition.SaveAsXml();

                // Further preparation of the saved XML is done by the base before streams and
                // metadata are inserted.
                prepareDefinitionXml = PrepareDefinitionXml(prepareDefinitionXml);
                // Streams and metadata are gathered separately by streamAndMetadataSetup, so they
                // are inserted into the XML text after saving.
                prepareDefinitionXml = streamAndMetadataSetup.InsertStreamsAndMetadataIntoDefinition(prepareDefinitionXml);
                // The ProductID value is the product Guid in "D" format.
                InitializeNewDriver(prepareDefinitionXml, sSettingType.value, uri, userName, password, driverProxyName, customDriverData);
            }
            catch (DriverPoolException e)
            {
                LogError($"{nameof(DRARIVELDriverFrameworkHardwareDriver)}.{nameof(SetupNewDriver)}(), ex="+e);
                throw new ICPDriverException(e.Message, e);
            }
            catch (DriverProxyException e)
            {
                // Special handling of DRARIVEL related ICPLogOnExceptions from native implementations
                switch (e.ErrorCode)
                {
                    // Driver error code 1001 becomes ICPLogOnException and 1002 becomes
                    // ICPDriverException, neither of them logged here; any other code is logged
                    // and the original exception is rethrown unchanged.
                    case 1001:
                        throw new ICPLogOnException(e.Message);
                    case 1002:
                        throw new ICPDriverException(e.Message);
                    default:
                        LogError($"{nameof(DRARIVELDriverFrameworkHardwareDriver)}.{nameof(SetupNewDriver)}(), ex="+e);
                        throw;
                }
            }
            catch (Exception e)
            {
                LogError($"{nameof(DRARIVELDriverFrameworkHardwareDriver)}.{nameof(SetupNewDriver)}(), ex="+e);
                throw;
            }
            finally
            {
                // A non-null proxy here means an exception occurred after GetOrCreate. The session
                // is disconnected only if it is positive, and the proxy is returned to the pool
                // either way.
                if (driverFrameworkProxy != null)
                {
                    if (hardwareSessionInDriverProcess > 0)
                    {
                        driverFrameworkProxy.DisconnectedFromHardware(hardwareSessionInDriverProcess);
                    }
                    DriverPoolManager.TryDeleteProxy(driverFrameworkProxy);
                }
                driverFrameworkProxy = null; 
            }
        }

        // Specicific Hardware configuration settings
        private static settingType BuildHardwareSettings(MainDefinition definition, ProductInformation productInfo, List<settingsType> settingsList, HardwareInfo _hardwareInfo)
        {
            // Builds the "hardware" settings block: the identity values MacAddress, ProductID,
            // ProductName, HardwareName, FirmwareVersion and SerialNumber, then DetectedModelName
            // (which repeats ProductName), the edge parallel-device count and the driver-reported
            // hardware settings.
            var settingTypes = new List<settingType>();
            var macSettingType = new settingType
            {
                name = "MacAddress",
                value = productInfo.MacAddress
            };
            settingTypes.Add(macSettingType);
            // The "D" format gives 32 hex digits in hyphen-separated groups of 8-4-4-4-12 without
            // braces.
            var productIdSettingType = new settingType
            {
                name = "ProductID",
                value = productInfo.ProductId.ToString("D", CultureInfo.InvariantCulture)
            };
            settingTypes.Add(productIdSettingType);
            var productNameSettingType = new settingType
            {
                name = "ProductName",
                value = productInfo.ProductName
            };
            settingTypes.Add(productNameSettingType);

            var hardwareNameSettingType = new settingType
            {
                name = "HardwareName",
                value = productInfo.HardwareName
            };
            settingTypes.Add(hardwareNameSettingType);
            
            var firmwareVersionSettingType = new settingType
            {
                name = "FirmwareVersion",
                value = productInfo.FirmwareVersion
            };
            settingTypes.Add(firmwareVersionSettingType);
            var serialNumberSettingType = new settingType
            {
                name = "SerialNumber",
                value = productInfo.SerialNumber
            };
            settingTypes.Add(serialNumberSettingType);
            
            settingType detectedModelNameSettingType = new settingType
            {
                name = "DetectedModelName",
                value = productInfo.ProductName
            };
            settingTypes.Add(detectedModelNameSettingType);
            
            // Copied into a list so both helpers can append to it. The hardware capabilities must
            // be non-null, and the list is written back afterwards.
            var capabilitiesList = definition.Base.hardware.capabilities.capability.ToList();

            BuildEdgeSettings(_hardwareInfo, settingTypes, capabilitiesList);

            // Runs after the edge settings. A driver-reported key equal to an existing capability
            // type still gets a setting but no second capability.
            BuildHardwareSettings(_hardwareInfo, settingTypes, capabilitiesList);
            
            definition.Base.hardware.capabilities.capability = capabilitiesList.ToArray();

            var hardwareSettingsType = new settingsType
            {
                hwid = "hardware",
                setting = settingTypes.ToArray()
            };
            settingsList.Add(hardwareSettingsType);

            // Returned so the caller can pass the product id string on.
            return productIdSettingType;
        }

        /// <summary>
        /// Adds a DefaultParallelDevices setting holding MaxParallelDevices, formatted with the
        /// invariant culture, plus a matching capability. It does this every time without checking
        /// whether such a capability already exists.
        /// </summary>
        private static void BuildEdgeSettings(HardwareInfo _hardwareInfo, List<settingType> settingTypes, List<capabilityType> capabilityTypes)
        {
            settingType maxParallelDevicesSettings = new settingType();
            maxParallelDevicesSettings.name = "DefaultParallelDevices";
            maxParallelDevicesSettings.value = _hardwareInfo.MaxParallelDevices.ToString(CultureInfo.InvariantCulture);
            settingTypes.Add(maxParallelDevicesSettings);
            capabilityTypes.Add(new capabilityType
            {
                type = "DefaultParallelDevicesType",
                name = "DefaultParallelDevices"
            });
        }

        private static void BuildHardwareSettings(HardwareInfo _hardwareInfo, List<settingType> settingTypes, List<capabilityType> capabilityTypes)
        {
            // No driver hardware settings means no extra settings and no extra capabilities.
            if (_hardwareInfo.HardwareSettings == null)
                return;

            // First adding capabilities values, so they replace old values
            settingTypes.AddRange(_hardwareInfo.HardwareSettings.Select(s => new settingType() { name = s.Key , value = s.Value}));

            // HashSet.Add returns false for types already present, so the Where below keeps only
            // new keys. For example, existing types {A} and driver keys {A, B} add settings A and
            // B but only capability B.
            var capabilityTypesHash = new HashSet<string>(capabilityTypes.Select(s => s.type));
            // Second adding capabilities information, for old capabilities so they dont get rewritten
            capabilityTypes.AddRange(_hardwareInfo.HardwareSettings.Keys.Where(s => capabilityTypesHash.Add(s)).Select(s => new capabilityType() { type = s, name = s }));

        }

        /// <summary>
        /// Maps each device definition's hwid type to the driver's device type code (camera 1,
        /// microphone 2, input 3, relay output 4, speaker 5, metadata 6). For each driver device
        /// with that code it adds a settings block, streams, metadata, capabilities, implementation
        /// details, PTZ settings and supported events, then raises repeatcount. Events are
        /// deduplicated across devices and added as hardware events at the end.
        /// </summary>
        private void FindDevicesSettings(MainDefinition definition, HardwareInfo hardwareInfo, ref List<settingsType> settingsList, DRARIVELDriverFrameworkStreamAndMetadataSetup streamAndMetadataSetup)
        {
            var allDevices = hardwareInfo.AllDevices;

            Dictionary<Guid, EventDataType> foundEvents = new Dictionary<Guid, EventDataType>();
            foreach (var deviceDefinition in definition.HardwareDefinition.DeviceDefinitions)
            {
                // Device types not listed in the switch keep code 0.
                int deviceTypeCode = 0;
                switch (deviceDefinition.Hwid.Type)
                {
                    case DeviceTypeEnum.Camera:
                        deviceTypeCode = 1;
                        break;
                    case DeviceTypeEnum.Microphone:
                        deviceTypeCode = 2;
                        break;
                    case DeviceTypeEnum.InputUnit:
                        deviceTypeCode = 3;
                        break;
                    case DeviceTypeEnum.Speaker:
                        deviceTypeCode = 5;
                        break;
                    case DeviceTypeEnum.RelayOutput:
                        deviceTypeCode = 4;
                        break;
                    case DeviceTypeEnum.Metadata:
                        deviceTypeCode = 6;
                        break;
                }

                // Convert.ToInt32 returns 0 for a null string. For example, a repeatcount of "0"
                // with three matching cameras becomes "3" at the end.
                var repeatCount = Convert.ToInt32(deviceDefinition.Base.repeatcount, CultureInfo.InvariantCulture);
                var foundDeviceCount = 0;

                foreach (var deviceInfo in allDevices)
                {
                    // Every device with a matching code is counted and emitted; all others are
                    // skipped for this definition.
                    if (deviceInfo.DeviceType != deviceTypeCode) continue;
                    foundDeviceCount++;
                    settingType deviceNameSetting = new settingType();
                    deviceNameSetting.name = "DeviceName";
                    deviceNameSetting.value = deviceInfo.DeviceName;
                    settingType deviceIdSetting = new settingType();
                    deviceIdSetting.name = "DeviceID";
                    deviceIdSetting.value = deviceInfo.DeviceId.ToString();

                    var deviceSettingsType = new settingsType();
                    // The hwid combines the definition's device type with the driver-reported
                    // device index, and it keys the settings, streams and capabilities.
                    var hwid = new DeviceHwid(deviceDefinition.Hwid.Type, deviceInfo.DeviceIndex);
                    deviceSettingsType.hwid = hwid.Text;
                    var deviceSettingTypes = new List<settingType> { deviceNameSetting, deviceIdSetting };

                    // Cameras get streams, empty related microphone, speaker and metadata ids,
                    // edge storage settings and the camera implementation class.
                    if (deviceInfo.DeviceType == 1) // Camera
                    {
                        streamAndMetadataSetup.AddStream(hwid, deviceInfo.Streams, settingsList);

                        settingType relatedMicSetting = new settingType
                        {
                            name = "RelatedMicrophoneID",
                            value = string.Empty
                        };
                        deviceSettingTypes.Add(relatedMicSetting);

                        var relatedSpeakerSetting = new settingType
                        {
                            name = "RelatedSpeakerID",
                            value = string.Empty
                        };
                        deviceSettingTypes.Add(relatedSpeakerSetting);
                        var relatedMetadataSetting = new settingType
                        {
                            name = "RelatedMetadataIDs",
                            value = string.Empty
                        };
                        deviceSettingTypes.Add(relatedMetadataSetting);
                        AddEdgeStorageSettings(deviceSettingTypes, deviceInfo);


                        // Implementation fields live on the shared device definition, so every
                        // matching device writes the same values to it.
                        deviceDefinition.Base.implementation.assemblyclassname = typeof(DRARIVELDriverFrameworkCamera).FullName;
                        deviceDefinition.Base.implementation.assemblyfilename = "VideoOS.IO.Drivers.DRARIVELDriverFramework.dll";
                        deviceDefinition.Base.implementation.tag = _pluginDriverFilename;
                    }
                    else if (deviceInfo.DeviceType == 2) // Microphone
                    {
                        // Microphones get streams and edge storage settings but no related-device
                        // settings.
                        streamAndMetadataSetup.AddStream(hwid, deviceInfo.Streams, settingsList);
                        AddEdgeStorageSettings(deviceSettingTypes, deviceInfo);

                        deviceDefinition.Base.implementation.assemblyclassname = "VideoOS.IO.Drivers.DRARIVELDriverFrameworkAudioInput";
                        deviceDefinition.Base.implementation.assemblyfilename = "VideoOS.IO.Drivers.DRARIVELDriverFramework.dll";
                        deviceDefinition.Base.implementation.tag = _pluginDriverFilename;
                    }
                    else if (deviceInfo.DeviceType == 3) // Input
                    {
                        // Inputs get no streams or edge storage settings, only the implementation
                        // details.
                        deviceDefinition.Base.implementation.assemblyclassname = "VideoOS.IO.Drivers.DRARIVELDriverFrameworkInput";
                        deviceDefinition.Base.implementation.assemblyfilename = "VideoOS.IO.Drivers.DRARIVELDriverFramework.dll";
                        deviceDefinition.Base.implementation.tag = _pluginDriverFilename;
                    }
                    else if (deviceInfo.DeviceType == 4) // Output
                    {
                        // When OutputSupport is null, the output settings stay as they were in the
                        // definition.
                        if (deviceInfo.OutputSupport != null)
                        {
                            deviceDefinition.Base.outputsettings.setstatesupported = deviceInfo.OutputSupport.SetStateSupported;
                            deviceDefinition.Base.outputsettings.triggersupported = deviceInfo.OutputSupport.TriggerSupported;
                        }
                        deviceDefinition.Base.implementation.assemblyclassname = "VideoOS.IO.Drivers.DRARIVELDriverFrameworkOutput";
                        deviceDefinition.Base.implementation.assemblyfilename = "VideoOS.IO.Drivers.DRARIVELDriverFramework.dll";
                        deviceDefinition.Base.implementation.tag = _pluginDriverFilename;
                    }
                    else if (deviceInfo.DeviceType == 5) // Speaker
                    {
                        // Speakers get only the implementation details.
                        deviceDefinition.Base.implementation.assemblyclassname = "VideoOS.IO.Drivers.DRARIVELDriverFrameworkSpeaker";
                        deviceDefinition.Base.implementation.assemblyfilename = "VideoOS.IO.Drivers.DRARIVELDriverFramework.dll";
                        deviceDefinition.Base.implementation.tag = _pluginDriverFilename;
                    }

                    else if (deviceInfo.DeviceType == 6) // Metadata
                    {
                        // Metadata devices get streams, edge storage settings and one metadata
                        // item per MetadataSupport entry of each stream.
                        streamAndMetadataSetup.AddStream(hwid, deviceInfo.Streams, settingsList);

                        AddEdgeStorageSettings(deviceSettingTypes, deviceInfo);

                        foreach (StreamDefinition streamDef in deviceInfo.Streams)
                        {
                            if (streamDef.MetadataSupport != null)
                            {
                                // Numbering restarts at 0 for each stream.
                                int metadataIndex = 0;
                                foreach (MetadataSupport metadataNode in streamDef.MetadataSupport)
                                {
                                    var metadataDefinition = new metadataitemType();
                                    metadataDefinition.capabilities = new capabilitiesType();
                                    // Each item's hwid combines the metadata type, the device
                                    // index and the item index.
                                    metadataDefinition.capabilities.hwid = new MetadataItemHwid(DeviceTypeEnum.Metadata, hwid.Index, metadataIndex).ToString();
                                    capabilityType validTimeCapabilityType = new capabilityType
                                    {
                                        type = "ValidTimeType",
                                        name = "ValidTime",
                                        resetfeed = false
                                    };

                                    var metadataCapabilityTypes = new List<capabilityType> {validTimeCapabilityType};
                                    // The display name is used both as the item name and as its
                                    // display value.
                                    metadataDefinition.name = metadataNode.DisplayName.ToString();
                                    metadataDefinition.referenceid = metadataNode.MetadataType.ToString();
                                    metadataDefinition.displayname = new displaynameType
                                    {
                                        referenceid = metadataNode.DisplayNameId.ToString(),
                                        Value = metadataNode.DisplayName.ToString()
                                    };

                                    streamAndMetadataSetup.AddMetadata(hwid, metadataDefinition);

                                    var metadataSettingTypes = new List<settingType>();

                                    var validTimeSetting = new settingType
                                    {
                                        name = "ValidTime",
                                        value = ((int)metadataNode.ValidTime.TotalSeconds).ToString(CultureInfo.InvariantCulture),
                                    };
                                    metadataSettingTypes.Add(validTimeSetting);

                                    if (metadataNode.Settings != null)
                                    {
                                        foreach (var key in metadataNode.Settings.Keys)
                                        {
                                            // Each item-specific setting becomes both a setting
                                            // and a capability with resetfeed false.
                                            metadataSettingTypes.Add(new settingType { name = key.ToString(), value = metadataNode.Settings[key] });
                                            metadataCapabilityTypes.Add(new capabilityType { type = key.ToString(), name = key.ToString(), resetfeed = false });
                                        }
                                    }

                                    metadataDefinition.capabilities.capability = metadataCapabilityTypes.ToArray();
                                    var metadataSettingsType = new settingsType
                                    {
                                        hwid = new MetadataItemHwid(DeviceTypeEnum.Metadata, hwid.Index, metadataIndex).Text,
                                        setting = metadataSettingTypes.ToArray()
                                    };
                                    // Each metadata item gets its own settings block under its
                                    // item hwid.
                                    settingsList.Add(metadataSettingsType);
                                    metadataIndex++;
                                }
                            }
                        }

                        deviceDefinition.Base.implementation.assemblyclassname = "VideoOS.IO.Drivers.DRARIVELDriverFrameworkMetadata";
                        deviceDefinition.Base.implementation.assemblyfilename = "VideoOS.IO.Drivers.DRARIVELDriverFramework.dll";
                        deviceDefinition.Base.implementation.tag = _pluginDriverFilename;
                    }
                    // Each driver-reported device setting becomes both a setting and a capability
                    // under the same key; deviceInfo.Settings must be non-null.
                    var capabilityTypes = new List<capabilityType>();
                    foreach (var key in deviceInfo.Settings.Keys)
                    {
                        settingType setting = new settingType();
                        setting.name = key.ToString();
                        setting.value = deviceInfo.Settings[key];
                        deviceSettingTypes.Add(setting);
                        var capability = new capabilityType();
                        capability.type = key.ToString();
                        capability.name = key.ToString();
                        capabilityTypes.Add(capability);
                    }
                    
                    // Capabilities are recorded per hwid and inserted into the XML later.
                    streamAndMetadataSetup.AddCapabilities(hwid, capabilityTypes);
                    
                    deviceSettingsType.setting = deviceSettingTypes.ToArray();
                    settingsList.Add(deviceSettingsType);

                    // Add events
                    if (deviceInfo.DeviceEvents != null)
                    {
                        // The list is rebuilt for each device that has events, so the shared
                        // definition keeps the list of the last matching device that reports
                        // events.
                        var eventIds = new List<supportedeventType>();
                        foreach (var evt in deviceInfo.DeviceEvents)
                        {
                            // Only the first event per reference id is kept, so an event reported
                            // by several devices becomes one hardware event.
                            if (!foundEvents.ContainsKey(evt.ReferenceId))
                            {
                                foundEvents.Add(evt.ReferenceId, evt);
                            }
                            eventIds.Add(new supportedeventType { eventreferenceid = evt.ReferenceId.ToString() });
                        }

                        deviceDefinition.Base.supportedevents = eventIds.ToArray();
                    }
                    // Every camera gets a PTZ block; without PTZ support it contains only
                    // PTZEnabled set to false.
                    if (deviceInfo.DeviceType == 1)
                    {
                        var ptzHwid = new DevicePtzHwid(deviceDefinition.Hwid.Type, deviceInfo.DeviceIndex);
                        settingsType generatePtzSettings = GeneratePtzSettings(deviceInfo.PtzSupport, ptzHwid);
                        settingsList.Add(generatePtzSettings);
                    }
                }
                // The count is added to the definition's existing repeat count, formatted with the
                // invariant culture.
                deviceDefinition.Base.repeatcount = (repeatCount + foundDeviceCount).ToString(CultureInfo.InvariantCulture);
            }

            // false: device events get hardware event entries and DriverEventId mappings but are
            // not added to the hardware supportedevents list.
            AddHardwareEvents(definition, foundEvents.Values, ref settingsList, false);
        }

        /// <summary>
        /// EdgeStorageSupported reflects the driver's RemotePlaybackSupport value, while
        /// EdgeStorageEnabled always starts as "False".
        /// </summary>
        private static void AddEdgeStorageSettings(List<settingType> settings, DriverDeviceInfo deviceInfo)
        {
            //Settings
            var edgeStorageSupported = new settingType
            {
                name = "EdgeStorageSupported",
                value = deviceInfo.RemotePlaybackSupport.ToString()
            };

            settings.Add(edgeStorageSupported);

            var edgeStorageEnabled = new settingType
            {
                name = "EdgeStorageEnabled",
                value = "False"
            };
            settings.Add(edgeStorageEnabled);
        }

        /// <summary>
        /// Finds or creates the settings block for the hwid, then finds or appends its
        /// DriverEventId setting and writes the driver id into it. The settings arrays are rebuilt
        /// because they cannot grow in place. Load and BuildDeviceEventMap later read this value
        /// back through FindSettingsByHwid.
        /// </summary>
        private static void SetEventIdMapping(List<settingsType> settingsList, Hwid hwid, Guid driverId)
        {
            // Find returns the first block whose hwid text matches.
            var settingsOnHwid = settingsList.Find(s => s.hwid == hwid.Text);
            if (settingsOnHwid == null)
            {
                settingsOnHwid = new settingsType { hwid = hwid.Text, setting = new settingType[0] };
                settingsList.Add(settingsOnHwid);
            }

            settingType setting = settingsOnHwid.setting.FirstOrDefault(s => s.name == "DriverEventId");
            if (setting == null)
            {
                setting = new settingType { name ="DriverEventId" };
                var settings = settingsOnHwid.setting.ToList();
                settings.Add(setting);
                settingsOnHwid.setting = settings.ToArray();
            }

            // Guid.ToString() uses the "D" format, which new Guid in Load parses back.
            setting.value = driverId.ToString();

        }

        /// <summary>
        /// Appends one event per driver event after any events already in the hardware definition,
        /// each with four capabilities and a DriverEventId mapping under its event hwid. A null
        /// driverEvents changes nothing. Event hwid indices continue from the existing count.
        /// </summary>
        private static void AddHardwareEvents(MainDefinition definition, ICollection<EventDataType> driverEvents, ref List<settingsType> settingsList, bool AddToSupportedList)
        {
            if (driverEvents != null)
            {
                var eventList = new List<eventType>();
                if (definition.Base.hardware.events?.@event != null)
                {
                    eventList = definition.Base.hardware.events.@event.ToList();
                }

                var supportedEventsList = new List<supportedeventType>();
                if (definition.Base.hardware.supportedevents != null)
                {
                    supportedEventsList = definition.Base.hardware.supportedevents.ToList();
                }

                // Starts one below the existing count because of the pre-increment below. With 3
                // existing events, the new ones get indices 3, 4 and so on.
                int idx = eventList.Count - 1;
                foreach (var evt in driverEvents)
                {
                    eventType configEvent = new eventType
                    {
                        referenceid = evt.ReferenceId.ToString(),
                        name = evt.DisplayName.Replace(" ", ""), 
                        displayname = new displaynameType
                        {
                            referenceid = evt.NameReferenceId.ToString(),
                            Value = evt.DisplayName
                        },
                    };
                    // Ids that are not built-in event types are marked dynamic.
                    if (!BuiltInEventTypes.IsKnownId(evt.ReferenceId))
                    {
                        configEvent.dynamic = "True";
                    }
                    var supportedEvent = new supportedeventType
                    {
                        eventreferenceid = configEvent.referenceid
                    };
                    // Always added to the local list, which is written back only when
                    // AddToSupportedList is true.
                    supportedEventsList.Add(supportedEvent);

                    var capabilityTypes = new List<capabilityType>();
                    capabilityType eventSourceCapability = new capabilityType();
                    eventSourceCapability.type = "EventSourceType";
                    eventSourceCapability.name = "EventSource";
                    capabilityTypes.Add(eventSourceCapability);
                    eventSourceCapability = new capabilityType();
                    eventSourceCapability.type = "EventEnabledType";
                    eventSourceCapability.name = "EventEnabled";
                    capabilityTypes.Add(eventSourceCapability);
                    eventSourceCapability = new capabilityType();
                    eventSourceCapability.type = "EventUserDataType";
                    eventSourceCapability.name = "EventUserData";
                    capabilityTypes.Add(eventSourceCapability);
                    eventSourceCapability = new capabilityType();
                    eventSourceCapability.type = "DriverEventIdType";
                    eventSourceCapability.name = "DriverEventId";
                    capabilityTypes.Add(eventSourceCapability);
                    configEvent.capabilities = new capabilitiesType();
                    configEvent.capabilities.capability = capabilityTypes.ToArray();
                    // The pre-increment gives the first new event the index equal to the previous
                    // event count.
                    var eventHwid = new EventHwid(++idx);
                    configEvent.capabilities.hwid = eventHwid.Text;
                    eventList.Add(configEvent);
                    // Records which driver event id this hwid stands for, so it can be mapped back
                    // when the definition is loaded.
                    SetEventIdMapping(settingsList, eventHwid, evt.ReferenceId);
                }
                if (definition.Base.hardware.events == null)
                {
                    definition.Base.hardware.events = new eventsType();
                }
                definition.Base.hardware.events.@event = eventList.ToArray();
                // With false, hardware events are still updated but supportedevents keeps its
                // previous value.
                if (AddToSupportedList)
                {
                    definition.Base.hardware.supportedevents = supportedEventsList.ToArray();
                }
            }
        }

        /// <summary>
        /// Merges driver setup fields into the definition's types, keyed by reference id. Existing
        /// types are kept, and each new reference id is converted according to its FieldType.
        /// Duplicate reference ids among the existing types make Dictionary.Add throw
        /// ArgumentException, and an unsupported field type also throws.
        /// </summary>
        private static void AddTypeDefinitions(MainDefinition definition, ICollection<SetupField> allFields)
        {
            var typeDefinitions = new Dictionary<string, typeType>();
            // definition.Base.types must be non-null.
            foreach (var td in definition.Base.types)
            {
                typeDefinitions.Add(td.referenceid, td);
            }

            foreach (var field in allFields)
            {
                // A later field with the same reference id is skipped, because the first one is
                // added to the dictionary below.
                if (!typeDefinitions.ContainsKey(field.ReferenceId))
                {
                    var newField = new typeType
                    {
                        displayname = new displaynameType { referenceid = field.DisplayNameReferenceId, Value = field.DisplayName },
                        referenceid = field.ReferenceId,
                        name = field.Key,
                        access = field.ReadOnly ? access.read : access.readwrite,
                        visible = field.Visible,
                        visibleSpecified = true
                    };

                    // FieldType must be one of "String", "Enum", "Bool", "Int" or "Double"; any
                    // other value aborts setup.
                    switch (field.FieldType)
                    {
                        case "String":
                            datacontentType sdef = new datacontentType { defaultvalue = field.DefaultValue };
                            newField.typedef = new typedefType[] {
                                new typedefType {
                                    datatype = datatype.@string,
                                    typename = typename.data,
                                    Items = new [] { sdef }
                                }
                            };
                            break;
                        case "Enum":
                            var edef = new enumerationType { defaultvalue = field.DefaultValue };
                            var enumValueList = new List<enumValueType>();
                            // EnumOptions must be non-null for Enum fields; each option keeps its
                            // key, reference id and display name.
                            foreach (var enumOption in field.EnumOptions)
                            {
                                enumValueList.Add(new enumValueType { displayname = new displaynameType { Value = enumOption.DisplayName, referenceid = enumOption.DisplayNameReferenceId.ToString() }, name = enumOption.Key, referenceid = enumOption.ReferenceId.ToString() });
                            }
                            edef.value = enumValueList.ToArray();
                            newField.typedef = new typedefType[] {
                                new typedefType {
                                    datatype = datatype.@string,
                                    typename = typename.enumeration,
                                    Items = new [] { edef }
                                }
                            };
                            break;
                        case "Bool":
                            datacontentType bdef = new datacontentType { defaultvalue = field.DefaultValue };
                            newField.typedef = new typedefType[] { 
                                new typedefType { 
                                    datatype = datatype.@bool,
                                    typename = typename.data,
                                    Items = new [] { bdef }
                                } 
                            };
                            break;
                        case "Int":
                            // Min, max and resolution are formatted with the invariant culture, so
                            // they appear as plain integers such as "-100".
                            datacontentType idef = new datacontentType
                            {
                                defaultvalue = field.DefaultValue,
                                minvalue = field.MinIntValue.ToString(CultureInfo.InvariantCulture),
                                maxvalue = field.MaxIntValue.ToString(CultureInfo.InvariantCulture),
                                resolution = field.IntResolution.ToString(CultureInfo.InvariantCulture)
                            };
                            newField.typedef = new typedefType[] { 
                                new typedefType { 
                                    datatype = datatype.@int, 
                                    typename = typename.data,  
                                    Items = new [] { idef }
                                } 
                            };
                            break;
                        case "Double":
                            // The "0.0####" format keeps at least one decimal and at most five: 2
                            // gives "2.0", 1.5 gives "1.5", and 0.123456 gives "0.12346".
                            datacontentType ddef = new datacontentType {
                                defaultvalue = field.DefaultValue, 
                                minvalue = field.MinDoubleValue.ToString("0.0####", CultureInfo.InvariantCulture), 
                                maxvalue = field.MaxDoubleValue.ToString("0.0####", CultureInfo.InvariantCulture),
                                resolution = field.DoubleResolution.ToString("0.0####", CultureInfo.InvariantCulture)
                            };
                            newField.typedef = new typedefType[] {
                                new typedefType { 
                                    datatype = datatype.@double, 
                                    typename = typename.data, 
                                    Items = new [] { ddef }
                                } 
                            };
                            break;
                        default:
                            // Thrown out of SetupNewDriver, which logs and rethrows it.
                            throw new ArgumentException("Unsupported field type:" + field.FieldType);
                    }
                    typeDefinitions.Add(field.ReferenceId, newField);
                }
            }
            // Existing and new types are written back together as one array.
            definition.Base.types = typeDefinitions.Values.ToArray();

        }

        // Fills up the ptzSettings from PTZ support received from ICP layer.
        private static settingsType GeneratePtzSettings(PtzSupport ptzSupport, DevicePtzHwid devicePtzHwid)
        {
            // Without PTZ support the block holds only PTZEnabled "false". Otherwise it adds the
            // center, rectangle, home and diagonal flags, per-axis control XML for each axis
            // present, and preset XML. All flags are written as lowercase "true" or "false".
            IList<settingType> settingTypes = new List<settingType>();
            var isPtzEnabledType = new settingType
            {
                name = "PTZEnabled",
                value = ptzSupport == null ? "false" : "true"
            };
            settingTypes.Add(isPtzEnabledType);
            if (ptzSupport != null)
            {
                var ptzCenterOnPositionInViewType = new settingType
                {
                    name = "PTZCenterOnPositionInView", 
                    value = ptzSupport.CenterSupport ? "true" : "false"
                };
                settingTypes.Add(ptzCenterOnPositionInViewType);
                
                var ptzCenterAndZoomToRectangleType = new settingType
                {
                    name = "PTZCenterAndZoomToRectangle",
                    value = ptzSupport.RectangleSupport ? "true" : "false"
                };
                settingTypes.Add(ptzCenterAndZoomToRectangleType);

                var ptzHomeSupportType = new settingType
                {
                    name = "PTZHomeSupport",
                    value = ptzSupport.HomeSupport ? "true" : "false"
                };
                settingTypes.Add(ptzHomeSupportType);

                var ptzDiagonalSupportType = new settingType
                {
                    name = "PTZDiagonalSupport",
                    value = ptzSupport.DiagonalSupport ? "true" : "false"
                };
                settingTypes.Add(ptzDiagonalSupportType);

                // An axis whose support object is null gets no setting at all.
                if (ptzSupport.PanSupport != null)
                {
                    var panSettingType = new settingType
                    {
                        name = "pan", 
                        value = GeneratePtzSettingData(ptzSupport.PanSupport)
                    };
                    settingTypes.Add(panSettingType);
                }

                if (ptzSupport.TiltSupport != null)
                {
                    var tiltSettingType = new settingType
                    {
                        name = "tilt", 
                        value = GeneratePtzSettingData(ptzSupport.TiltSupport)
                    };
                    settingTypes.Add(tiltSettingType);
                }

                if (ptzSupport.ZoomSupport != null)
                {
                    var zoomSettingType = new settingType
                    {
                        name = "zoom", 
                        value = GeneratePtzSettingData(ptzSupport.ZoomSupport)
                    };
                    settingTypes.Add(zoomSettingType);
                }

                if (ptzSupport.PresetSupport != null)
                {
                    // Preset XML with fixed internal numbering from 0 to 1000 and five flags
                    // filled in order. For example, load and set supported with the rest
                    // unsupported gives canloadfromdevice true, cansetpreset true, and the speed
                    // and position flags false.
                    var presetConfiguration = string.Format(CultureInfo.InvariantCulture,
                        "<ptzpresets>" +
                        "<presettype>both</presettype>" +
                        "<internal>" +
                        "<isnumbered>false</isnumbered>" +
                        "<minnumber>0</minnumber>" +
                        "<maxnumber>1000</maxnumber>" +
                        "<canloadfromdevice>{0}</canloadfromdevice>" +
                        "<cansetpreset>{1}</cansetpreset>" +
                        "<speedsupport>{2}</speedsupport>" +
                        "</internal>" +
                        "<absolute>" +
                        "<canqueryposition>{3}</canqueryposition>" +
                        "<speedsupport>{4}</speedsupport>" +
                        "</absolute>" +
                        "</ptzpresets>",
                        ptzSupport.PresetSupport.LoadFromDeviceSupport ? "true" : "false",
                        ptzSupport.PresetSupport.SetPresetSupport ? "true" : "false",
                        ptzSupport.PresetSupport.SpeedSupport ? "true" : "false",
                        ptzSupport.PresetSupport.QueryAbsolutePositionSupport ? "true" : "false",
                        ptzSupport.PresetSupport.AbsoluteSpeedSupport ? "true" : "false");
                    var presetConfigurationSettingType = new settingType
                    {
                        name ="PTZPresetConfiguration", 
                        value = presetConfiguration
                    };
                    settingTypes.Add(presetConfigurationSettingType);
                }
            }

            return new settingsType
            {
                hwid = devicePtzHwid.Text,
                setting = settingTypes.ToArray()
            };
        }

        /// <summary>
        /// Builds the control XML for one axis. For example, absolute support only gives
        /// "&lt;control&gt;&lt;absolutesupport&gt;true&lt;/absolutesupport&gt;&lt;relativesupport&gt;false&lt;/relativesupport&gt;"
        /// followed by stop, start, automatic and speed all false.
        /// </summary>
        private static string GeneratePtzSettingData(PtzMoveSupport ptzMoveSupport)
        {
            string absoluteSupport = "false";
            string relativeSupport = "false";

            if (ptzMoveSupport.RelativeSupport)
            {
                relativeSupport = "true";
            }

            if (ptzMoveSupport.AbsoluteSupport)
            {
                absoluteSupport = "true";
            }

            return string.Format(CultureInfo.InvariantCulture,
                "<control><absolutesupport>{0}</absolutesupport>" +
                "<relativesupport>{1}</relativesupport>" +
                "<stopsupport>{2}</stopsupport>" +
                "<startsupport>{3}</startsupport>" +
                "<automaticsupport>{4}</automaticsupport>" +
                "<speedsupport>{5}</speedsupport>" +
                "</control>",
                absoluteSupport,
                relativeSupport,
                ptzMoveSupport.StopSupport ? "true" : "false",
                ptzMoveSupport.StartSupport ? "true" : "false",
                ptzMoveSupport.AutomaticSupport ? "true" : "false",
                ptzMoveSupport.SpeedSupport ? "true" : "false");
        }


        #region Overrides of HardwareDriverBase

        /// <summary>
        /// Method to retrieve a value corresponding to a specific reported static hardware information. In this case the macAddress is retrieved
        /// and returned if successful
        /// </summary>
        public override string HardwareInformation
        {
            // Goes through the DriverFrameworkProxy getter, so reading it may start a connection.
            // Returns the MAC address, or an empty string when it is unavailable. Pool exceptions
            // are rethrown without releasing the session, while any other exception releases the
            // session first and is then rethrown.
            get
            {
                string macAddress = string.Empty;

                try
                {
                    LogDebug($"{nameof(DRARIVELDriverFrameworkHardwareDriver)}.{nameof(HardwareInformation)}(), Initializing ICPDriverLowerLevelApi");
                    LogDebug($"{nameof(DRARIVELDriverFrameworkHardwareDriver)}.{nameof(HardwareInformation)}(), Initializing UserName: {UserName}");
                    LogDebug($"{nameof(DRARIVELDriverFrameworkHardwareDriver)}.{nameof(HardwareInformation)}(), Initializing Uri: {Uri}");

                    // The proxy property is evaluated before the argument, so the session id
                    // passed in already reflects any reconnect made by the getter.
                    ProductInformation productInfo = DriverFrameworkProxy.GetProductInformation(_hardwareSessionInDriverProcess);
                    if (productInfo == null)
                    {
                        LogWarning($"{nameof(DRARIVELDriverFrameworkHardwareDriver)}.{nameof(HardwareInformation)}(), Unable to get ProductInformation.{nameof(productInfo.MacAddress)}");
                    }
                    else
                    {
                        macAddress = productInfo.MacAddress;
                    }

                    if (string.IsNullOrEmpty(macAddress))
                    {
                        LogWarning($"{nameof(DRARIVELDriverFrameworkHardwareDriver)}.{nameof(HardwareInformation)}(), Unable to get MacAddress");
                    }
                }
                catch (DriverPoolException e)
                {
                    LogDriverException(nameof(HardwareInformation), e);
                    throw;
                }
                catch (Exception e)
                {
                    // Releasing here drops a session that just failed, so the next access through
                    // the getter reconnects.
                    ReleaseHardwareFromProcess();
                    LogDriverException(nameof(HardwareInformation), e);
                    throw;
                }
                return macAddress;
            }
        }

        /// <summary>
        /// Method to get the hardware "definition" data as xml-format. 
        /// </summary>
        /// <returns>the hardware definition, or empty string if not available yet</returns>
        public override string GetHardwareDefinitionXml()
        {
            // Returns the definition XML held by the base.
            return DefinitionAsXml;
        }

        /// <summary>
        /// This method is invoked from System after the system has created a driver object and called Load(...). 
        /// The Start() method shall put the driver up and running. 
        /// If hardware resources are needed these must be aquired in the Start() method, 
        /// or just before, and not in the constructor or Load()-method itself. 
        /// There is no guarantee between the Load(..) call and the Start() call.
        /// 
        /// Note, the driver is still not connected to the hardware and the "IsRunning" property should show false.
        /// </summary>
        /// <remarks>
        /// <para>The caller is the surrounding process using the dynamically loaded driver component.</para>
        /// </remarks>
        /// <example>
        /// <code>
        /// 	driver.Load(hardwareId, uri, userName, password, xdocHardwareDefinition);
        /// 	driver.Start();
        /// </code>
        /// </example>
        /// <seealso cref="HardwareDriverBase.Load"/>
        public override void Start()
        {
            LogDebug($"{nameof(DRARIVELDriverFrameworkHardwareDriver)}.{nameof(Start)}()");
            // Cleared before connecting, so StartConnectionToHardware does not refuse the
            // connection.
            _shuttingDown = false;
            base.Start();
            try
            {
                // A failure is logged and rethrown with the poller not started; a later getter
                // access retries the connection.
                StartConnectionToHardware();
            }
            catch (Exception e)
            {
                LogDriverException(nameof(Start), e);
                throw;
            }
            LogDebug($"{nameof(DRARIVELDriverFrameworkHardwareDriver)}.{nameof(Start)}() - Done");
        }

        /// <summary>
        /// This method is invoked from System before it dumps the driver and frees up memory resources.
        /// 
        /// <para>The Stop() method shall detach events, clean up resources, output log files etc.
        /// When Stop returns the external driver process or thread will end.</para>
        /// </summary>
        /// <remarks>
        /// <para>The caller is the surrounding process using the dynamically loaded driver component.</para>
        /// </remarks>
        /// <example>
        /// <code>
        /// 		driver.Load(hardwareId, uri, userName, password, xdocHardwareDefinition);
        /// 		driver.Start();
        /// 		--- handle alarms or requests to the devices ---
        /// 		driver.Stop();
        /// </code>
        /// </example>
        public override void Stop()
        {
            LogDebug($"{nameof(DRARIVELDriverFrameworkHardwareDriver)}.{nameof(Stop)}()");
            // Set before releasing, so a concurrent getter access cannot reconnect after the
            // release.
            _shuttingDown = true;

            base.Stop();
            // Stops the poller, disconnects the session and returns the proxy to the pool.
            ReleaseHardwareFromProcess();
            LogDebug($"{nameof(DRARIVELDriverFrameworkHardwareDriver)}.{nameof(Stop)}() - Done");
        }

        /// <summary>
        /// Not being used in Driver Framwork
        /// </summary>
        /// <remarks>
        /// <para>Called by system itself wehen needed. Plugin manager only exposed alle methods in the ICommunicationToDriver interfaces </para>
        /// </remarks>
        /// <param name="settingsXml"></param>
        /// <returns></returns>
        public override bool ApplyAllHardwareAndDeviceSettings(string settingsXml)
        {
            // Always reports that nothing was applied.
            return false;
        }

        /// <summary>
        /// Not being used in Driver Framework
        /// </summary>
        /// <remarks>
        /// <para>Called by system itself wehen needed. Plugin manager only exposed alle methods in the ICommunicationToDriver interfaces </para>
        /// </remarks>
        public override void EnableSettingsUpdates()
        {
            
        }

        /// <summary>
        /// Not being used in Driver Framework
        /// </summary>
        /// <remarks>
        /// <para>Called by system itself wehen needed. Plugin manager only exposed alle methods in the ICommunicationToDriver interfaces </para>
        /// </remarks>
        public override void DisableSettingsUpdates()
        {
            
        }

        
        /// <summary>
        /// Receives driver events that RaiseHardwareEvents did not translate into hardware events.
        /// </summary>
        public event EventHandler<DriverEvent> DeviceEvent;

        internal void OnICPEvent(DriverEvent e)
        {
            // Events arriving after the driver has closed are dropped.
            if (driverState == InternalState.Closed)
            {
                return;
            }

            // Translated events are not passed to DeviceEvent, so each event goes one way or the
            // other, never both.
            if (!RaiseHardwareEvents(e))
            {
                //Firing the event
                var handler = DeviceEvent;
                handler?.Invoke(this, e);
            }
        }

        /// <summary>
        /// Copies the event metadata as strings, then looks up the event id in eventMap first and
        /// _userDefinedEvents second, so eventMap wins when both contain it. A match is raised as a
        /// hardware event under the mapped id and returns true; with no match it returns false.
        /// </summary>
        private bool RaiseHardwareEvents(DriverEvent e)
        {
            var returnValue = false;

            Guid drarivelEventId;

            // The metadata is built before the lookup, even for events that end up unmapped.
            var metaData = new EventMetaDataCollection();
            if (e.Metadata != null)
            {
                foreach (var key in e.Metadata.Keys)
                {
                    metaData.SetMetadataAsString(key, e.Metadata[key]);
                }
            }

            if (eventMap.TryGetValue(e.EventId, out drarivelEventId))
            {
                OnHardwareDriverEvent(this, new DriverEventArgs(Id, drarivelEventId, false, null, metaData));
                returnValue = true;
            }
            else if (_userDefinedEvents.TryGetValue(e.EventId, out drarivelEventId))
            {
                //Only forward userdefined event, if we have a mapping on them
                OnHardwareDriverEvent(this, new DriverEventArgs(Id, drarivelEventId, false, null, metaData));
                returnValue = true;
            }

            return returnValue;
        }
        
        /// <summary>
        /// The driver number must be an integer string; int.Parse throws otherwise.
        /// </summary>
        public override int DriverNumber => int.Parse(Definition.Base.driver.number, CultureInfo.InvariantCulture);

        /// <summary>
        /// Not being used in Driver Framework
        /// </summary>
        public override bool SetXmlCache(string key, string propertiesXml, string definitionXml)
        {
            // Always reports success without storing anything.
            return true;
        }
        
        /// <summary>
        /// Logs the thrown exception.
        /// </summary>
        private void LogDriverException(string methodName, Exception ex)
        {
            // Logs the class name, the method name and the exception text followed by its stack
            // trace.
            LogError(string.Format(CultureInfo.InvariantCulture, "{0}.{1}, ex= {2}", nameof(DRARIVELDriverFrameworkHardwareDriver), methodName, ex.ToString() + ex.StackTrace));
        }
        #endregion
    }
}
