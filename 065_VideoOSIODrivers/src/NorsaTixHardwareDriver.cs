/*
 * Turns a remote video management site into a single local driver. SetupNewDriver logs on once and
 * walks the site's configuration tree. It rewrites a definition XML bundled beside the assembly,
 * adding one settings block per camera, microphone, speaker, input, output and metadata device it
 * finds, plus the site's generic and manual alert events, and passes the result to
 * InitializeNewDriver. At run time, Start creates a user context and registers message receivers.
 * When the configuration loads, ConfigurationLoaded rebuilds the recorder URL table and creates or
 * closes a status client according to the EventSubscription setting. Status client events pass
 * through OnICPEvent, which raises mapped and user-defined IDs as hardware events and forwards all
 * others to DeviceEvent subscribers, while Stop unregisters, closes the client, logs out and
 * clears the token.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Definition.Schema;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Rule;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.SDK;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.StatusClient;
using VideoOS.Platform.SDK.StatusClient.StatusEventArgs;
using VideoOS.Toolkit;
using Environment = System.Environment;
using NotSupportedException = System.NotSupportedException;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// One instance serves one remote site. The user context, login token, recorder table, status
    /// client and event maps all belong to the instance. The event maps are filled by Load, and the
    /// status client subscribes to them later, so Load has to run before a configuration-loaded
    /// message arrives.
    /// </summary>
    public class NorsaTixHardwareDriver : HardwareDriverBase
    {
        /// <summary>
        /// Value reported through DriverNumber.
        /// </summary>
        internal const int DriverIdNumber = 30002;

        /// <summary>
        /// Maps a recorder server ID to its URL text. FindRecorderItems rebuilds it,
        /// UpdateRecorderUrl patches known entries and FindRecorderUrl reads it. Every access holds
        /// recordersLock.
        /// </summary>
        private Dictionary<Guid, string> recorders = new Dictionary<Guid, string>();
        /// <summary>
        /// Lets several FindRecorderUrl readers run together, while FindRecorderItems and
        /// UpdateRecorderUrl get exclusive access.
        /// </summary>
        private ReaderWriterLockSlim recordersLock = new ReaderWriterLockSlim();
        /// <summary>
        /// Event IDs listed in the definition's supportedevents that are not driver-side IDs in
        /// eventMap. RaiseHardwareEvents raises these under their own ID.
        /// </summary>
        private HashSet<Guid> userDefinedEvents = new HashSet<Guid>();
        /// <summary>
        /// Guards the three receiver handles and the status client close in Stop. The handlers
        /// recheck their handle under this lock, so a message handled after Stop has nulled the
        /// handle does nothing.
        /// </summary>
        private readonly object messageReceiverLock = new object();
        /// <summary>
        /// Only Connected, or a Disconnected that follows a Connected, changes this value. A run of
        /// disconnects therefore logs one warning rather than one per report.
        /// </summary>
        private ConnectStates lastImportantConnectState = ConnectStates.Disconnected;
        private SystemStatusClient statusClient;
        /// <summary>
        /// Registration handle returned by RegisterReceiver, here and in the next two fields. Null
        /// means not registered; Start registers only while a handle is null, and Stop unregisters
        /// it and sets it back to null.
        /// </summary>
        private object messageReceiverConfigurationLoaded;
        private object messageReceiverRecorderUrlChanged;
        private object messageReceiverTokenChanged;
        /// <summary>
        /// Collects stream and metadata data types per device while SetupNewDriver scans recorders,
        /// then inserts them into the finished definition XML.
        /// </summary>
        private StreamAndMetadataSetup _streamSetup = new StreamAndMetadataSetup();
        /// <summary>
        /// Last nonempty login token reported for this site. It is empty before the first
        /// successful login and again after Stop.
        /// </summary>
        private string token = string.Empty;
        /// <summary>
        /// Every event ID the status client subscribes to: eventMap keys, user-defined IDs and the
        /// keys of each device driver's EventMap, with duplicates removed by the set.
        /// </summary>
        private HashSet<Guid> subscriptionEvents = new HashSet<Guid>();
        /// <summary>
        /// Maps a built-in server event ID to the driver event ID that RaiseHardwareEvents raises
        /// in its place.
        /// </summary>
        private Dictionary<Guid, Guid> eventMap = new Dictionary<Guid, Guid>();
        /// <summary>
        /// Serializes InitializeStatusClient, which both ConfigurationLoaded and OnSettingsChanged
        /// call, so two threads cannot create or close the status client at once.
        /// </summary>
        private object _handleStatusClientLock = new object();

        internal UserContext UserContext { get; private set; }
        internal IToolkitFactory ToolkitFactory { get; private set; }
        public event EventHandler<ICPEventEventArgs> DeviceEvent;
        public event EventHandler<ICPRecorderUpdatedEventArgs> RecorderUpdatedEvent;

        /// <summary>
        /// Fills eventMap before the try block, and Dictionary.Add throws on an existing key. A
        /// second Load on the same instance therefore fails at the first Add, without the log line
        /// below.
        /// </summary>
        public override void Load(Guid hardwareId, Uri uri, string userName, string password, string driverProxyName, string customDriverData, string productId,
                                  string definitionXml, string hardwareSettingsXml, string eventSettingsXml, IEnumerable<IDeviceSetupInfo> deviceSetupInfoCollection)
        {
            base.Load(hardwareId, uri, userName, password, driverProxyName, customDriverData, productId, definitionXml, hardwareSettingsXml, eventSettingsXml, deviceSetupInfoCollection);

            // Each pair links a server-side event to its driver-side counterpart. The keys are
            // subscribed to, and the values are what RaiseHardwareEvents reports.
            eventMap.Add(BuiltInEventTypes.EventIDs.DatabaseDiskFull, BuiltInEventTypes.EventIDs.DatabaseDiskFullDriver);
            eventMap.Add(BuiltInEventTypes.EventIDs.DatabaseFullAutoArchive, BuiltInEventTypes.EventIDs.DatabaseFullAutoArchiveDriver);
            eventMap.Add(BuiltInEventTypes.EventIDs.DatabaseDiskAvailable, BuiltInEventTypes.EventIDs.DatabaseDiskAvailableDriver);
            eventMap.Add(BuiltInEventTypes.EventIDs.DatabaseDiskUnavailable, BuiltInEventTypes.EventIDs.DatabaseDiskUnavailableDriver);
            eventMap.Add(BuiltInEventTypes.EventIDs.ArchiveDiskAvailable, BuiltInEventTypes.EventIDs.ArchiveDiskAvailableDriver);
            eventMap.Add(BuiltInEventTypes.EventIDs.ArchiveDiskUnavailable, BuiltInEventTypes.EventIDs.ArchiveDiskUnavailableDriver);
            eventMap.Add(BuiltInEventTypes.EventIDs.DatabaseDiskFullAutoArchive, BuiltInEventTypes.EventIDs.DatabaseDiskFullAutoArchiveDriver);
            eventMap.Add(BuiltInEventTypes.EventIDs.DatabaseDeleteBeforeSetRetentionSize, BuiltInEventTypes.EventIDs.DatabaseDeleteBeforeSetRetentionSizeDriver);
            eventMap.Add(BuiltInEventTypes.EventIDs.DatabaseDeleteBeforeSetRetentionTime, BuiltInEventTypes.EventIDs.DatabaseDeleteBeforeSetRetentionTimeDriver);

            try
            {
                SdkHelper.Initialize();
                ToolkitFactory = new ToolkitFactory();
                MainDefinition mainDefinition = Definition;
                if (mainDefinition.Base.hardware.supportedevents != null)
                {
                    // Each eventreferenceid is parsed with new Guid. A malformed value throws
                    // FormatException, which the catch below logs with the user name and rethrows.
                    IEnumerable<Guid> userDefinedSupportedEventIds = from se in mainDefinition.Base.hardware.supportedevents
                        select new Guid(se.eventreferenceid);
                    // Drops IDs that appear as eventMap values. For example, if supportedevents
                    // lists DatabaseDiskFullDriver and a custom alert ID, only the custom ID is
                    // kept, since the first is already produced through eventMap.
                    userDefinedEvents = new HashSet<Guid>(userDefinedSupportedEventIds.Where(se => !eventMap.Values.Contains(se)));
                }
                // Subscribes to the server-side keys of eventMap, not its driver-side values,
                // because the status client reports server event IDs.
                subscriptionEvents.UnionWith(eventMap.Keys);
                subscriptionEvents.UnionWith(userDefinedEvents);
                subscriptionEvents.UnionWith(NorsaTixCameraDeviceDriver.EventMap.Keys);
                subscriptionEvents.UnionWith(NorsaTixAudioInputDeviceDriver.EventMap.Keys);
                subscriptionEvents.UnionWith(NorsaTixAudioOutputDeviceDriver.EventMap.Keys);
                subscriptionEvents.UnionWith(NorsaTixMetadataDeviceDriver.EventMap.Keys);
                subscriptionEvents.UnionWith(NorsaTixInputDeviceDriver.EventMap.Keys);
                subscriptionEvents.UnionWith(NorsaTixOutputDeviceDriver.EventMap.Keys);
            }
            catch (Exception ex)
            {
                // Logs and rethrows the original exception, so the caller still sees the failure
                // and the stack trace stays intact.
                LogError("NorsaTixHardwareDriver.Load(), username: {0}, exception:\n{1}", userName, ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Builds the full definition for a new driver in a fixed order: log on, check the product,
        /// add events, add hardware settings, add device settings per recorder, log off, then
        /// transform and hand off the XML. stillAlive is called between the longer steps and once
        /// per device, so the caller can tell the work is still moving.
        /// </summary>
        public override void SetupNewDriver(string activationDefinitionXml, Uri uri, string userName, string password, string driverProxyName,
                                            string customDriverData, string initialDriverSettings, Action stillAlive)
        {
            try
            {
                base.SetupNewDriver(activationDefinitionXml, uri, userName, password, driverProxyName, customDriverData, initialDriverSettings, stillAlive);

                // The reported definition only supplies implementation details. The definition
                // loaded from the XML file beside the executing assembly is the one that gets
                // edited and saved.
                MainDefinition reportedActivationDefinition = MainDefinition.LoadXml(activationDefinitionXml);
                MainDefinition definitionFromFile = MainDefinition.LoadFromFile(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                                                                                             "VideoOS.IO.Drivers.NorsaTixDriver.xml"));
                definitionFromFile.HardwareDefinition.Base.InitializeImplementationDetails(reportedActivationDefinition.HardwareDefinition.Base);

                SdkHelper.Initialize();

                bool noValidate = false;
                // HTTPS is chosen from the URI scheme, and ICPUtility.IsWindowsUser decides the
                // login type from the user name.
                UserContext = MultiUserEnvironment.CreateSingleServerUserContext(uri.Scheme == Uri.UriSchemeHttps, userName, password, ICPUtility.IsWindowsUser(userName), uri, noValidate, "XP");

                // A failed login throws with code 101. The catch below logs out the context
                // created just before.
                if (!MultiUserEnvironment.LoginUserContext(UserContext, false, false))
                {
                    LogError("NorsaTixHardwareDriver.SetupNewDriver(), unable to logon to ICP system");
                    throw new ICPLogOnException("Unable to log on to the remote system.", 101);
                }

                // Exactly one system-defined server item is required. Zero or several items both
                // throw before any definition is changed.
                List<Item> serverItemList = UserContext.Configuration.GetItems(ItemHierarchy.SystemDefined).FindAll(i => i.FQID.Kind == Kind.Server);
                if (serverItemList.Count == 0)
                {
                    LogError("NorsaTixHardwareDriver.SetupNewDriver(), no server item found in ICP configuration");
                    throw new ICPDriverException("No server item found in ICP configuration");
                }
                if (serverItemList.Count > 1)
                {
                    LogError("NorsaTixHardwareDriver.SetupNewDriver(), multiple server items found in ICP configuration");
                    throw new ICPDriverException("Multiple server items found in ICP configuration");
                }
                Item serverItem = serverItemList[0];

                // Throws ICPUnsupportedProductException when the server's type or version is
                // missing or rejected, which stops setup here.
                DoVersionCheck(serverItem);

                // The server's children hold both the recorders and the trigger event folder. Only
                // the first TriggerEvent child is used for events.
                List<Item> recorderItemList = serverItem.GetChildren();
                Item eventFolder = recorderItemList.FirstOrDefault(i => i.FQID.Kind == Kind.TriggerEvent);

                if (eventFolder != null)
                {
                    // Events are added only when the folder exists. Without it, the definition
                    // keeps the events it already has.
                    AddHardwareEvents(definitionFromFile, eventFolder);
                }

                stillAlive();

                List<settingsType> settingsList = new List<settingsType>();
                // Appends the hardware settings block and returns the ProductID setting. Its value
                // is later passed to InitializeNewDriver as the hardware ID.
                settingType hardwareId = FindHardwareSettings(serverItem, settingsList);

                // Filter out non-recorder folders
                List<Item> recordersList = recorderItemList.FindAll(i => i.FQID.Kind == Kind.Server && i.FQID.ServerId.ServerType == "XPCORS");
                stillAlive();

                // Recorders are scanned in order, and repeatcount carries over between them. With
                // a starting repeatcount of 0 and cameras 3 and 2 per recorder, the hwid indices
                // are 0 to 2, then 3 to 4, and the final repeatcount is 5.
                if (recordersList.Count > 0)
                {
                    foreach (Item recorderItem in recordersList)
                    {
                        NorsaTixHardwareDriver.FindDevicesSettings(definitionFromFile, recorderItem, settingsList, this._streamSetup, stillAlive);
                    }
                }
                else
                {
                    LogError("NorsaTixHardwareDriver.SetupNewDriver(), no recorder items found in ICP configuration");
                    // Setup fails with code 102 when the server has no recorder children of the
                    // expected server type.
                    throw new ICPLogOnException("No recorder items found in ICP configuration", 102);
                }

                // Update definitionFromFile with repeatcounts and settings from recorders
                definitionFromFile.Base.properties = settingsList.ToArray();

                // Logs out before the XML work, because the remaining steps only transform strings
                // and need no connection.
                MultiUserEnvironment.Logout(UserContext);

                string definitionXml = definitionFromFile.SaveAsXml();
                stillAlive();
                // The XML passes through PrepareDefinitionXml before the stream data is inserted,
                // and the finished text goes to InitializeNewDriver.
                definitionXml = PrepareDefinitionXml(definitionXml);
                stillAlive();
                definitionXml = this._streamSetup.InsertStreamsAndMetadataIntoDefinition(definitionXml);
                stillAlive();
                InitializeNewDriver(definitionXml, hardwareId.value, uri, userName, password, driverProxyName, customDriverData);
                stillAlive();
            }
            catch (Exception ex)
            {
                LogException("NorsaTixHardwareDriver.SetupNewDriver()", ex);
                // The context may not exist if the failure came before it was created, so logout
                // is attempted only when one is set.
                if (UserContext != null)
                {
                    MultiUserEnvironment.Logout(UserContext);
                }
                throw;
            }
        }

        /// <summary>
        /// Missing ServerType or ProductVersion means unsupported at warning level 4, while a
        /// missing ProductName is allowed. Otherwise NorsaTixServerType.Init decides, and on
        /// rejection supplies the warning text and level used in the exception.
        /// </summary>
        private void DoVersionCheck(Item serverItem)
        {
            // Each property is read only when its key exists, so a missing key gives null rather
            // than an exception.
            string serverType = serverItem.Properties.ContainsKey("ServerType") == true ? serverItem.Properties["ServerType"] : null;
            string productName = serverItem.Properties.ContainsKey("ProductName") == true ? serverItem.Properties["ProductName"] : null;
            string productVersion = serverItem.Properties.ContainsKey("ProductVersion") == true ? serverItem.Properties["ProductVersion"] : null;

            if (string.IsNullOrEmpty(serverType) || string.IsNullOrEmpty(productVersion))
            {
                LogWarning("NorsaTixHardwareDriver.SetupNewDriver(), product not supported");
                throw new ICPUnsupportedProductException("This product is not supported.", serverType, productName, productVersion, 4);
            }
            LogInfo("NorsaTixHardwareDriver.SetupNewDriver(), setting up: {0}, type:{1} product version:{2}", productName, serverType, productVersion);
            NorsaTixServerType ips = new NorsaTixServerType();
            string warningText;
            int warningLevel;
            if (!ips.Init(serverType, productVersion, true, out warningText, out warningLevel))
            {
                LogWarning("NorsaTixHardwareDriver.SetupNewDriver(), {0}, {1}, {2}", warningText, serverType, productVersion);
                throw new ICPUnsupportedProductException(warningText, serverType, productName, productVersion, warningLevel);
            }
        }

        /// <summary>
        /// Builds the single "hardware" settings block. The MAC address setting is the server ID as
        /// an uppercase GUID string, ProductID is a fixed value, and EventSubscription and
        /// FailoverAndMoveHwSupport start as "true". Returns the ProductID setting so its value can
        /// serve as the hardware ID.
        /// </summary>
        private static settingType FindHardwareSettings(Item serverItem, List<settingsType> settingsList)
        {
            settingType macSetting = new settingType { name = "MacAddress", value = serverItem.FQID.ServerId.Id.ToString().ToUpperInvariant() };
            settingType productSetting = new settingType { name = "ProductID", value = "ICPDriverXPCO"};
            settingType producttype = new settingType { name = "ProductName", value = SdkHelper.GetProperty("ProductName", serverItem.Properties) };
            settingType name = new settingType { name = "HardwareName", value = serverItem.Name };
            settingType version = new settingType { name = "FirmwareVersion", value = SdkHelper.GetProperty("ProductVersion", serverItem.Properties) };
            settingType serialno = new settingType { name = "SerialNumber", value = SdkHelper.GetProperty("SLC", serverItem.Properties) };
            settingType eventSubscription = new settingType { name = "EventSubscription", value = "true" };
            settingType failoverSupportProperty = new settingType(){ name = "FailoverAndMoveHwSupport", value = "true" };
            settingsType driverSettings = new settingsType { hwid = "hardware", setting = new settingType[] { productSetting, macSetting, serialno, version, producttype, name, eventSubscription, failoverSupportProperty } };
            settingsList.Add(driverSettings);
            return productSetting;
        }

        /// <summary>
        /// For each device definition, it collects matching items under one recorder and emits one
        /// settings block per item. The hwid is built from the device type and a running index.
        /// Cameras also get stream types, related device IDs and a PTZ block, and metadata devices
        /// also get one ValidTime block per data type. repeatcount is advanced so the next recorder
        /// continues the numbering.
        /// </summary>
        private static void FindDevicesSettings(MainDefinition definition, Item recorderItem, List<settingsType> settingsList, 
                                                StreamAndMetadataSetup streamSetup, Action stillAlive)
        {
            foreach (DeviceDefinition deviceDefinition in definition.HardwareDefinition.DeviceDefinitions)
            {
                List<Item> deviceList = new List<Item>();
                // Stays Guid.Empty for device types the switch does not list.
                Guid deviceKind = Guid.Empty;

                switch (deviceDefinition.Hwid.Type)
                {
                    case DeviceTypeEnum.Camera:
                        deviceKind = Kind.Camera;
                        break;
                    case DeviceTypeEnum.Microphone:
                        deviceKind = Kind.Microphone;
                        break;
                    case DeviceTypeEnum.Input:
                        deviceKind = Kind.InputEvent;
                        break;
                    case DeviceTypeEnum.Output:
                        deviceKind = Kind.Output;
                        break;
                    case DeviceTypeEnum.Speaker:
                        deviceKind = Kind.Speaker;
                        break;
                    case DeviceTypeEnum.Metadata:
                        deviceKind = Kind.Metadata;
                        break;

                }
                // Collects items in tree order, and that order fixes which hwid index each device
                // receives.
                FindDeviceOfTypeRecursive(deviceKind, recorderItem.GetChildren(), ref deviceList);

                // Parsed with the invariant culture. Convert.ToInt32 returns 0 for a null string
                // and throws FormatException on non-numeric text.
                int index = Convert.ToInt32(deviceDefinition.Base.repeatcount, CultureInfo.InvariantCulture);
                for (int i = 0; i < deviceList.Count; i++)
                {
                    stillAlive();

                    Item device = deviceList[i];
                    settingType deviceName = new settingType { name = "DeviceName", value = device.Name };
                    settingType deviceId = new settingType { name = "DeviceID", value = device.FQID.ObjectId.ToString() };
                    // Taken from the device's own server ID rather than from recorderItem, so it
                    // names the recorder that reports the device.
                    settingType recorderId = new settingType { name = "RecorderID", value = device.FQID.ServerId.Id.ToString() };

                    string hwId, hwModel, channel;
                    // The three outputs stay empty strings if the lookup fails, and the settings
                    // are still written with those empty values.
                    FindAdditionalDeviceInfo(device, out hwId, out hwModel, out channel);
                    settingType deviceChannel = new settingType { name = "DeviceChannel", value = channel };
                    settingType hardwareId = new settingType { name = "HardwareID", value = hwId };
                    settingType hardwareModel = new settingType { name = "HardwareModel", value = hwModel };
                    settingsType driverSettings = new settingsType();
                    // The index is offset by the count carried over from earlier recorders. With
                    // repeatcount "2", the first device found here gets index 2.
                    DeviceHwid deviceHwid = new DeviceHwid(deviceDefinition.Hwid.Type, i + index);
                    driverSettings.hwid = deviceHwid.Text;

                    if (deviceKind == Kind.Camera)
                    {
                        // Check capabilities on device for streams settings
                        // Get the data source and then the types supported by the device
                        VideoOS.Platform.Data.DataSource stream = new VideoOS.Platform.Data.StreamDataSource(device);
                        // Asks the camera which data stream types it supports. streamSetup later
                        // writes these into the definition under this device's hwid.
                        List<VideoOS.Platform.Data.DataType> types = stream.GetTypes();
                        // types contains the datastreams supported by this camera device
                        streamSetup.AddStream(deviceHwid, types);

                        // The three related IDs default to empty. For microphones and speakers the
                        // last related item wins, while metadata IDs accumulate.
                        settingType relatedMicrophoneId = new settingType { name = "RelatedMicrophoneID", value = string.Empty };
                        settingType relatedSpeakerId = new settingType { name = "RelatedSpeakerID", value = string.Empty };
                        settingType relatedMetadataIds = new settingType { name = "RelatedMetadataIDs", value = string.Empty };
                        foreach (Item relatedItem in device.GetRelated())
                        {
                            if (relatedItem.FQID.Kind == Kind.Microphone)
                            {
                                relatedMicrophoneId.value = relatedItem.FQID.ObjectId.ToString();
                            }
                            else if (relatedItem.FQID.Kind == Kind.Speaker)
                            {
                                relatedSpeakerId.value = relatedItem.FQID.ObjectId.ToString();
                            }
                            else if (relatedItem.FQID.Kind == Kind.Metadata)
                            {
                                // Joins metadata object IDs with semicolons. Two related metadata
                                // items give "id1;id2", and a single one gives just "id1".
                                relatedMetadataIds.value = string.IsNullOrEmpty(relatedMetadataIds.value)
                                                               ? relatedItem.FQID.ObjectId.ToString()
                                                               : string.Format(CultureInfo.InvariantCulture, "{0};{1}", relatedMetadataIds.value, relatedItem.FQID.ObjectId.ToString());
                            }
                        }
                        driverSettings.setting = new settingType[] { deviceName, deviceChannel, deviceId, recorderId, hardwareId, hardwareModel, relatedMicrophoneId, relatedSpeakerId, relatedMetadataIds };
                    }
                    else if (deviceKind == Kind.Metadata)
                    {
                        // Get metadatatypes
                        var dataSource = device.GetDataSource();
                        List<VideoOS.Platform.Data.DataType> types = dataSource.GetTypes();
                        streamSetup.AddMetadata(deviceHwid, types);
                        driverSettings.setting = new settingType[] { deviceName, deviceChannel, deviceId, recorderId, hardwareId, hardwareModel };

                        // Add States
                        int metadataTypeCounter = 0;
                        foreach (VideoOS.Platform.Data.DataType dataType in types)
                        {
                            settingsType metadataSetting = new settingsType();
                            // Each metadata data type gets its own hwid from the device index and
                            // a counter starting at 0. Three types on device 4 yield counters 0, 1
                            // and 2 under index 4.
                            var metadataHwid = new MetadataItemHwid(DeviceTypeEnum.Metadata, deviceHwid.Index, metadataTypeCounter);
                            metadataSetting.hwid = metadataHwid.Text;
                            string validTime = dataType.Properties["ValidTime"];
                            metadataSetting.setting = new settingType[] { new settingType() { name = "ValidTime", value = validTime } };
                            settingsList.Add(metadataSetting);
                            ++metadataTypeCounter;
                        }
                    }
                    else
                    {
                        driverSettings.setting = new settingType[] { deviceName, deviceChannel, deviceId, recorderId, hardwareId, hardwareModel };
                    }
                    // The device block is added before its PTZ block, so the two stay adjacent in
                    // the list.
                    settingsList.Add(driverSettings);

                    // Add PTZ capability, if any
                    if (deviceKind == Kind.Camera)
                    {
                        // Every camera gets a PTZ block, even without PTZ support. If the PTZ
                        // property is missing, the block has no settings; if it is anything other
                        // than "Yes", the block holds only PTZEnabled false.
                        var ptzHwid = new DevicePtzHwid(deviceDefinition.Hwid.Type, i + index);
                        settingsType ptzCapability = NorsaTixHardwareDriver.GeneratePtzSettings(device.Properties, ptzHwid);
                        settingsList.Add(ptzCapability);
                    }
                }
                // Stores the new total so later recorders keep numbering from here. Starting at 3
                // and finding 2 devices stores "5".
                deviceDefinition.Base.repeatcount = (index + deviceList.Count).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Appends the site's generic and manual alerts as hardware events and lists each one as a
        /// supported event. The supported entry uses the server event's object ID. Load later reads
        /// those IDs into userDefinedEvents, so a firing of such an event is raised under its own
        /// ID.
        /// </summary>
        private static void AddHardwareEvents(MainDefinition definition, Item eventFolder)
        {
            List<eventType> eventList = new List<eventType>();
            if (definition.Base.hardware.events?.@event != null)
            {
                eventList = definition.Base.hardware.events.@event.ToList();
            }
            // Starts one below the existing count, so the first new event's hwid index equals that
            // count. With 3 existing events, new ones get indices 3, 4 and so on.
            int eventHwCounter = eventList.Count - 1;
            List<supportedeventType> supportedEvents = new List<supportedeventType>();
            if (definition.Base.hardware.supportedevents != null)
            {
                supportedEvents = definition.Base.hardware.supportedevents.ToList();
            }

            // Add filtered server events
            foreach (Item serverEvent in eventFolder.GetChildren().Where(a => IsGenericOrManualAlert(a)))
            {
                eventType myEvent = new eventType();
                myEvent.referenceid = serverEvent.FQID.ObjectId.ToString();
                // Spaces are removed from the internal name, so "Door Alarm" becomes "DoorAlarm",
                // while the display name keeps the original text.
                myEvent.name = serverEvent.Name.Replace(" ", "");
                Guid guid;
                // The display name reference is a new random GUID each time, so it differs between
                // setups of the same site.
                myEvent.displayname = new displaynameType { referenceid = (guid = Guid.NewGuid()).ToString(), Value = serverEvent.Name };
                supportedeventType supportedEvent = new supportedeventType { eventreferenceid = myEvent.referenceid };
                supportedEvents.Add(supportedEvent);

                // Each added event gets the same three capabilities: source, enabled flag and user
                // data.
                List<capabilityType> capabilities = new List<capabilityType>();
                capabilityType capability = new capabilityType();
                capability.type = "EventSourceType";
                capability.name = "EventSource";
                capabilities.Add(capability);
                capability = new capabilityType();
                capability.type = "EventEnabledType";
                capability.name = "EventEnabled";
                capabilities.Add(capability);
                capability = new capabilityType();
                capability.type = "EventUserDataType";
                capability.name = "EventUserData";
                capabilities.Add(capability);

                myEvent.capabilities = new capabilitiesType();
                myEvent.capabilities.capability = capabilities.ToArray();
                EventHwid deviceHwid = new EventHwid(++eventHwCounter);
                myEvent.capabilities.hwid = deviceHwid.Text;
                eventList.Add(myEvent);
            }
            // Creates the events container when the definition had none, so the array can be
            // assigned. Both arrays are then written back in full.
            if (definition.Base.hardware.events == null)
            {
                definition.Base.hardware.events = new eventsType();
            }
            definition.Base.hardware.events.@event = eventList.ToArray();
            definition.Base.hardware.supportedevents = supportedEvents.ToArray();
        }

        /// <summary>
        /// Matches the item's EventType property ordinally and case-sensitively against "Manual" or
        /// "Generic". A missing property, or a value such as "manual", gives false.
        /// </summary>
        private static bool IsGenericOrManualAlert(Item item)
        {
            string eventType = string.Empty;
            if (item.Properties.TryGetValue("EventType", out eventType))
            {
                if (eventType.Equals("Manual", StringComparison.Ordinal) ||
                    eventType.Equals("Generic", StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }

        
        /// <summary>
        /// Builds a camera's PTZ settings block from its properties, mapping "Yes" to "true" and
        /// any other text to "false". PTZEnabled is written only when the PTZ property exists. When
        /// it is missing, the local "false" value only blocks the later settings.
        /// </summary>
        private static settingsType GeneratePtzSettings(Dictionary<string, string> properites, DevicePtzHwid devicePtzHwid)
        {
            IList<settingType> settingList = new List<settingType>();

            string ptzPropertyValue;
            settingType ptzEnabledType;
            if (properites.TryGetValue("PTZ", out ptzPropertyValue))
            {
                ptzEnabledType = new settingType() {name = "PTZEnabled", value = ptzPropertyValue == "Yes" ? "true" : "false"};
                settingList.Add(ptzEnabledType);
            }
            else
            {
                ptzEnabledType = new settingType() {name = "PTZEnabled", value = "false"};
            }

            // PTZCenterOnPositionInView, PTZCenterAndZoomToRectangle, PTZHomeSupport, PTZDiagonalSupport are only added if PTZ Enabled 
            if (ptzEnabledType.value == "true")
            {
                if (properites.TryGetValue("PTZCenter", out ptzPropertyValue))
                {
                    var settingType = new settingType { name = "PTZCenterOnPositionInView", value = ptzPropertyValue == "Yes" ? "true" : "false" };
                    settingList.Add(settingType);
                }
                
                if (properites.TryGetValue("PTZRectangle", out ptzPropertyValue))
                {
                    var settingType = new settingType { name = "PTZCenterAndZoomToRectangle", value = ptzPropertyValue == "Yes" ? "true" : "false" };
                    settingList.Add(settingType);
                }

                if (properites.TryGetValue("PTZHome", out ptzPropertyValue))
                {
                    var settingType = new settingType { name = "PTZHomeSupport", value = ptzPropertyValue == "Yes" ? "true" : "false" };
                    settingList.Add(settingType);
                }

                if (properites.TryGetValue("PTZDiagonal", out ptzPropertyValue))
                {
                    var settingType = new settingType { name = "PTZDiagonalSupport", value = ptzPropertyValue == "Yes" ? "true" : "false" };
                    settingList.Add(settingType);
                }

                // Pan, tilt and zoom each carry a control XML fragment built from "Absolute",
                // "Relative" or another value. A property that is absent adds no setting at all.
                if (properites.TryGetValue("pan", out ptzPropertyValue))
                {
                    var settingType = new settingType { name = "pan", value = NorsaTixHardwareDriver.GeneratePtzSettingData(ptzPropertyValue) };
                    settingList.Add(settingType);
                }

                if (properites.TryGetValue("tilt", out ptzPropertyValue))
                {
                    var settingType = new settingType { name = "tilt", value = NorsaTixHardwareDriver.GeneratePtzSettingData(ptzPropertyValue) };
                    settingList.Add(settingType);
                }

                if (properites.TryGetValue("zoom", out ptzPropertyValue))
                {
                    var settingType = new settingType { name = "zoom", value = NorsaTixHardwareDriver.GeneratePtzSettingData(ptzPropertyValue) };
                    settingList.Add(settingType);
                }

                // Every PTZ-enabled camera gets this same fixed preset description, regardless of
                // its other properties.
                var settingTypePtzPreset = new settingType
                {
                    name = "PTZPresetConfiguration",
                    value = "<ptzpresets><presettype>both</presettype><internal><isnumbered>false</isnumbered><minnumber>0</minnumber><maxnumber>1000</maxnumber><canloadfromdevice>true</canloadfromdevice><cansetpreset>false</cansetpreset><speedsupport>true</speedsupport></internal><absolute><canqueryposition>true</canqueryposition><speedsupport>true</speedsupport></absolute></ptzpresets>"
                };
                settingList.Add(settingTypePtzPreset);
            }

            var ptzDeviceSettings = new settingsType
            {
                hwid = devicePtzHwid.Text,
                setting = settingList.ToArray()
            };

            return ptzDeviceSettings;
        }

        /// <summary>
        /// Maps a pan, tilt or zoom property value to a control XML fragment. "Relative" gives
        /// absolute false and relative true. Any value other than the two handled cases leaves both
        /// false, while stop, start and speed are always true and automatic is always false.
        /// </summary>
        private static string GeneratePtzSettingData(string propertyValue)
        {
            string absoluteSupport = "false";
            string relativeSupport = "false";

            switch (propertyValue)
            {
                case "Absolute":
                    absoluteSupport = "true";
                    // Controller may support absolute and/or relative methods.
                    // Use relativesupport "true" for absolute control of camera, also.
                    relativeSupport = "true";
                    break;

                case "Relative":
                    relativeSupport = "true";
                    break;
            }

            return string.Format(CultureInfo.InvariantCulture, "<control><absolutesupport>{0}</absolutesupport><relativesupport>{1}</relativesupport><stopsupport>true</stopsupport><startsupport>true</startsupport><automaticsupport>false</automaticsupport><speedsupport>true</speedsupport></control>", absoluteSupport, relativeSupport);
        }

        /// <summary>
        /// Depth-first search that appends matching items to result in tree order. It descends only
        /// into servers, folders and group items of the requested kind, so branches of other kinds
        /// are never opened. A null list adds nothing.
        /// </summary>
        private static void FindDeviceOfTypeRecursive(Guid kind, List<Item> items, ref List<Item> result)
        {
            if (items != null)
            {
                foreach (Item item in items)
                {
                    // FolderType.No separates an actual device from a group folder of the same
                    // kind. A group is searched into rather than returned.
                    if (item.FQID.Kind == kind && item.FQID.FolderType == FolderType.No)
                    {
                        result.Add(item);
                    }
                    else if (item.HasChildren != HasChildren.No)
                    {
                        if (item.FQID.Kind == Kind.Server || item.FQID.Kind == Kind.Folder || item.FQID.Kind == kind)
                        {
                            List<Item> children = item.GetChildren();
                            NorsaTixHardwareDriver.FindDeviceOfTypeRecursive(kind, children, ref result);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the channel and parent hardware path from the configuration item matching the
        /// device's kind, then loads that hardware to get its ID and model. All outputs start
        /// empty. A DRARIVELException ends the lookup and keeps whatever was already set, for
        /// example a channel with an empty hardware ID and model.
        /// </summary>
        private static void FindAdditionalDeviceInfo(Item item, out string hwId, out string hwModel, out string channel)
        {
            hwId = string.Empty;
            hwModel = string.Empty;
            channel = string.Empty;

            try
            {
                string parentItemPath = null;
                if (item.FQID.Kind == Kind.Camera)
                {
                    var camera = new VideoOS.Platform.ConfigurationItems.Camera(item.FQID);
                    parentItemPath = camera.ParentItemPath;
                    channel = camera.Channel.ToString(CultureInfo.InvariantCulture);
                }
                else if (item.FQID.Kind == Kind.Microphone)
                {
                    var microphone = new VideoOS.Platform.ConfigurationItems.Microphone(item.FQID);
                    parentItemPath = microphone.ParentItemPath;
                    channel = microphone.Channel.ToString(CultureInfo.InvariantCulture);
                }
                else if (item.FQID.Kind == Kind.Speaker)
                {
                    var speaker = new VideoOS.Platform.ConfigurationItems.Speaker(item.FQID);
                    parentItemPath = speaker.ParentItemPath;
                    channel = speaker.Channel.ToString(CultureInfo.InvariantCulture);
                }
                else if (item.FQID.Kind == Kind.Metadata)
                {
                    var metadata = new VideoOS.Platform.ConfigurationItems.Metadata(item.FQID);
                    parentItemPath = metadata.ParentItemPath;
                    channel = metadata.Channel.ToString(CultureInfo.InvariantCulture);
                }
                else if (item.FQID.Kind == Kind.InputEvent)
                {
                    var inputEvent = new VideoOS.Platform.ConfigurationItems.InputEvent(item.FQID);
                    parentItemPath = inputEvent.ParentItemPath;
                    channel = inputEvent.Channel.ToString(CultureInfo.InvariantCulture);
                }
                else if (item.FQID.Kind == Kind.Output)
                {
                    var output = new VideoOS.Platform.ConfigurationItems.Output(item.FQID);
                    parentItemPath = output.ParentItemPath;
                    channel = output.Channel.ToString(CultureInfo.InvariantCulture);
                }

                var hardware = new VideoOS.Platform.ConfigurationItems.Hardware(item.FQID.ServerId, parentItemPath);
                // Passes the hardware ID through Guid, so it comes out in the standard lowercase
                // hyphenated format.
                hwId = new Guid(hardware.Id).ToString();
                hwModel = hardware.Model;
            }
            catch (DRARIVELException)
            {
            }
        }

        /// <summary>
        /// Returns the site's server ID as an uppercase GUID string, or an empty string when no
        /// site item loads. The credentials use Negotiate for Windows users and Basic otherwise.
        /// Any exception is logged and rethrown.
        /// </summary>
        public override string HardwareInformation
        {
            get
            {
                string siteId = string.Empty;
                try
                {
                    SdkHelper.Initialize();
                    Item recorderServerItem = MultiUserEnvironment.LoadSiteItem(false, Uri, Util.BuildCredentialCache(Uri, UserName, Password, ICPUtility.IsWindowsUser(UserName) ? "Negotiate" : "Basic"), "XPCO");
                    if (recorderServerItem != null)
                    {
                        siteId = recorderServerItem.FQID.ServerId.Id.ToString().ToUpperInvariant();
                    }
                    else
                    {
                        LogDebug("NorsaTixHardwareDriver.HardwareInformation(), Unable to get site ID");
                    }
                }
                catch (Exception e)
                {
                    LogException("NorsaTixHardwareDriver.HardwareInformation()", e);
                    throw;
                }
                return siteId;
            }
        }

        /// <summary>
        /// Returns the definition XML the base class holds, which SetupNewDriver and
        /// InitializeNewDriver produced.
        /// </summary>
        public override string GetHardwareDefinitionXml()
        {
            return base.DefinitionAsXml;
        }

        /// <summary>
        /// Clears UserContext before base.Start, so OnSettingsChanged returns at once until the new
        /// context is set below.
        /// </summary>
        public override void Start()
        {
            LogDebug("NorsaTixHardwareDriver.Start()");
            UserContext = null;
            base.Start();

            try
            {
                // The failover and move setting read from the driver settings is passed in when
                // the context is created.
                UserContext = MultiUserEnvironment.CreateSingleServerUserContext(Uri.Scheme == Uri.UriSchemeHttps, UserName, Password, ICPUtility.IsWindowsUser(UserName), Uri, GetFailoverAndMoveSupportSetting(), "XPCO");
                // Each receiver is registered only while its handle is null, so calling Start
                // again does not register a second copy.
                if (messageReceiverTokenChanged == null)
                {
                    messageReceiverTokenChanged = EnvironmentManager.Instance.RegisterReceiver(TokenChanged, new MessageIdFilter(MessageId.System.LoginTokenChangedIndication));
                }

                if (messageReceiverConfigurationLoaded == null)
                {
                    messageReceiverConfigurationLoaded = EnvironmentManager.Instance.RegisterReceiver(ConfigurationLoaded, new MessageIdFilter(MessageId.System.LocalConfigurationChangedIndication));
                }

                if (messageReceiverRecorderUrlChanged == null)
                {
                    messageReceiverRecorderUrlChanged = EnvironmentManager.Instance.RegisterReceiver(RecorderUrlChanged, new MessageIdFilter("Server.RecorderFQIDChangedIndication"));
                }

                // A failed login is only logged here. The token stays empty until TokenChanged
                // receives a nonempty token.
                if (!MultiUserEnvironment.LoginUserContext(UserContext, true, true))
                {
                    LogWarning("NorsaTixHardwareDriver.Start(), Unable to login (automatic retry)");
                }
            }
            catch (Exception ex)
            {
                LogException("NorsaTixHardwareDriver.Start()", ex);
                throw;
            }

            LogDebug("NorsaTixHardwareDriver.Start() - Done");
        }

        /// <summary>
        /// Unregisters the receivers and closes the status client under messageReceiverLock. A
        /// handler already waiting on that lock then finds its handle null and does nothing. Logout
        /// and clearing the token follow, outside the lock.
        /// </summary>
        public override void Stop()
        {
            LogDebug("NorsaTixHardwareDriver.Stop()");
            base.Stop();
            try
            {
                lock (messageReceiverLock)
                {
                    if (messageReceiverTokenChanged != null)
                    {
                        EnvironmentManager.Instance.UnRegisterReceiver(messageReceiverTokenChanged);
                        messageReceiverTokenChanged = null;
                    }

                    if (messageReceiverConfigurationLoaded != null)
                    {
                        EnvironmentManager.Instance.UnRegisterReceiver(messageReceiverConfigurationLoaded);
                        messageReceiverConfigurationLoaded = null;
                    }

                    if (messageReceiverRecorderUrlChanged != null)
                    {
                        EnvironmentManager.Instance.UnRegisterReceiver(messageReceiverRecorderUrlChanged);
                        messageReceiverRecorderUrlChanged = null;
                    }

                    CloseStatusClient();
                }

                MultiUserEnvironment.Logout(UserContext);

                LogInfo("NorsaTixHardwareDriver.Stop() - Clearing existing token");
                token = string.Empty;
            }
            catch (Exception ex)
            {
                LogException("NorsaTixHardwareDriver.Stop()", ex);
                throw;
            }
            LogDebug("NorsaTixHardwareDriver.Stop() - Done");
        }

        /// <summary>
        /// Throws while the driver is stopped. Otherwise it returns the current token, which is an
        /// empty string until the first successful login.
        /// </summary>
        internal string QueryToken()
        {
            if (driverState == InternalState.Stopped)
            {
                throw new ICPDriverStoppedException("Unable to query token while driver is stopped");
            }
            return token;
        }

        /// <summary>
        /// Acts only on login settings for this context's server and only while the receiver is
        /// still registered. It logs the first login, and re-login success or failure. An empty new
        /// token never replaces a stored one: with token "a" and an empty new token, it logs a
        /// warning and keeps "a".
        /// </summary>
        private object TokenChanged(Message message, FQID fqidSender, FQID fqidReceiver)
        {
            LoginSettings loginSettings = message.Data as LoginSettings;
            if (loginSettings != null)
            {
                Guid loginSettingsGuid = loginSettings.Guid;
                if (loginSettingsGuid == UserContext.Configuration.ServerFQID.ServerId.Id)
                {
                    lock (messageReceiverLock)
                    {
                        if (messageReceiverTokenChanged != null)
                        {
                            string newToken = loginSettings.Token;

                            if (string.IsNullOrEmpty(token))
                            {
                                if (!string.IsNullOrEmpty(newToken))
                                {
                                    LogInfo("NorsaTixHardwareDriver.TokenChangedEvent(), Login succeded");
                                }
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(newToken))
                                {
                                    LogWarning("NorsaTixHardwareDriver.TokenChangedEvent(), Re-Login failed");
                                }
                                else
                                {
                                    LogInfo("NorsaTixHardwareDriver.TokenChangedEvent(), Re-Login succeded");
                                }
                            }
                            if (!string.IsNullOrEmpty(newToken))
                            {
                                token = newToken;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Ignores messages for other user contexts or without a related FQID. Under
        /// messageReceiverLock, and only while still registered, it rebuilds the recorder table
        /// before creating or closing the status client. This takes messageReceiverLock and then
        /// _handleStatusClientLock, in that order.
        /// </summary>
        private object ConfigurationLoaded(Message message, FQID fqidSender, FQID fqidReceiver)
        {
            if (message.RelatedFQID == null || message.RelatedFQID.ServerId.UserContext != UserContext)
            {
                return null;
            }
            lock (messageReceiverLock)
            {
                if (messageReceiverConfigurationLoaded != null)
                {
                    LogInfo("ConfigurationLoaded...");

                    FindRecorderItems();
                    InitializeStatusClient();
                }
            }
            return null;
        }

        /// <summary>
        /// EventSubscription defaults to true when the setting is empty or missing. A nonempty
        /// value that bool.TryParse rejects leaves eventSubscription false, since TryParse writes
        /// false on failure. "True" and "false" parse regardless of case.
        /// </summary>
        private void InitializeStatusClient()
        {
            lock (_handleStatusClientLock)
            {
                // EventSubscription configured to true for StatusClient by default
                string eventSubscriptionNode = "hardware";
                string eventSubscriptionPropertyId = TypeReferenceIds.InterconnectEventSubscription.ToString();
                bool eventSubscription = true;
                string eventSubscriptionConfig = Settings.GetValueByTypeId(eventSubscriptionNode, eventSubscriptionPropertyId);
                if (!string.IsNullOrEmpty(eventSubscriptionConfig) && bool.TryParse(eventSubscriptionConfig, out eventSubscription))
                {
                    LogInfo("NorsaTixDriver.EventSubscription configured to: " + eventSubscription);
                }

                if (eventSubscription)
                {
                    CreateStatusClient();
                }
                else
                {
                    CloseStatusClient();
                }
            }
        }

        /// <summary>
        /// Does nothing if a client already exists. The handlers are attached before the sessions
        /// start, and the subscription set is applied afterwards, to the sessions just created.
        /// </summary>
        private void CreateStatusClient()
        {
            if (statusClient == null)
            {
                LogInfo("Creating new Status Client...");

                statusClient = new SystemStatusClient(UserContext.Configuration.ServerFQID);
                statusClient.EventFired += StatusClientOnEventFired;
                statusClient.ConnectionStateChanged += StatusClientOnConnectionStateChanged;
                statusClient.CreateAndStartSessions();
                statusClient.SetSubscribedEventsOnCreatedSessions(subscriptionEvents);
            }
        }

        /// <summary>
        /// Detaches the handlers before stopping the sessions, so no further events reach this
        /// driver through the old client.
        /// </summary>
        private void CloseStatusClient()
        {
            if (statusClient != null)
            {
                statusClient.EventFired -= StatusClientOnEventFired;
                statusClient.ConnectionStateChanged -= StatusClientOnConnectionStateChanged;
                statusClient.StopAndRemoveSessions();
                statusClient = null;
            }
        }

        /// <summary>
        /// Updates the stored URL for the recorder named in the message. RecorderUpdatedEvent is
        /// raised even when that recorder was not in the table and nothing changed.
        /// </summary>
        private object RecorderUrlChanged(VideoOS.Platform.Messaging.Message message, FQID destination, FQID sender)
        {
            // we do not care about recorder urls on anything outside our user context
            if (message.RelatedFQID.ServerId.UserContext != UserContext)
            {
                return null;
            }

            LogInfo("Recorder url changed...");

            UpdateRecorderUrl(message.RelatedFQID.ServerId.Id, message.RelatedFQID.ServerId.Uri.ToString());
            OnRecorderUpdatedEvent(new ICPRecorderUpdatedEventArgs(message.RelatedFQID.ServerId.Id));

            return null;
        }

        /// <summary>
        /// Copies the delegate into a local before the null check. A subscriber leaving on another
        /// thread then cannot null it between the check and the call.
        /// </summary>
        protected virtual void OnRecorderUpdatedEvent(ICPRecorderUpdatedEventArgs e)
        {
            EventHandler<ICPRecorderUpdatedEventArgs> handler = RecorderUpdatedEvent;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Ignores settings until Start has created a user context. Each entry is checked against
        /// both names, so one batch can both re-evaluate the status client and push the failover
        /// setting to the user context.
        /// </summary>
        protected override void OnSettingsChanged(SettingChangedEventData[] events)
        {
            if (events == null)
            {
                return;
            }

            if (UserContext == null)
            {
                return;
            }

            foreach (SettingChangedEventData settingChangedEventData in events)
            {
                if (settingChangedEventData.Name == "EventSubscription")
                {
                    InitializeStatusClient();
                }

                if (settingChangedEventData.Name == "FailoverAndMoveHwSupport")
                {
                    MultiUserEnvironment.SetQueryChangeEnabled(UserContext,GetFailoverAndMoveSupportSetting());
                }
            }
        }

        /// <summary>
        /// Defaults to true when the setting is empty. A nonempty value that bool.TryParse rejects
        /// returns false, because TryParse sets its output to false on failure.
        /// </summary>
        private bool GetFailoverAndMoveSupportSetting()
        {
            string support = Settings.GetValueByTypeId("hardware", TypeReferenceIds.InterconnectSupportFailoverAndMove.ToString());
            bool supportSetting = true;
            if (!string.IsNullOrEmpty(support) && bool.TryParse(support, out supportSetting))
            {
                LogInfo("NorsaTixDriver.failoverAndMoveSupport configured to: " + supportSetting);
            }
            return supportSetting;
        }

        /// <summary>
        /// Takes the first system-defined item as the root and keeps its direct children of the
        /// expected server type. An empty item list makes the index throw
        /// ArgumentOutOfRangeException. The table is cleared and refilled under the write lock,
        /// which finally always releases.
        /// </summary>
        private void FindRecorderItems()
        {
            Item root = UserContext.Configuration.GetItems(ItemHierarchy.SystemDefined)[0];
            List<Item> recorderItems = root.GetChildren().FindAll(i => i.FQID.Kind == Kind.Server && i.FQID.ServerId.ServerType == "XPCORS");

            recordersLock.EnterWriteLock();
            try
            {
                recorders.Clear();
                var sb = new StringBuilder();
                sb.AppendLine("Recorders in config: " + recorderItems.Count.ToString(CultureInfo.InvariantCulture));
                foreach (Item recorderItem in recorderItems)
                {
                    Guid id = recorderItem.FQID.ServerId.Id;
                    string url = recorderItem.FQID.ServerId.Uri.ToString();
                    sb.AppendFormat(CultureInfo.InvariantCulture, "  RecId = {0}, Uri = {1}" + Environment.NewLine, id.ToString(), url);
                    // Dictionary.Add throws on a repeated recorder ID. The finally block still
                    // releases the lock, but the table is left partly filled.
                    recorders.Add(id, url);
                }
                LogInfo(sb.ToString());
            }
            finally
            {
                recordersLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Returns the stored URL, or the fixed text "UnknownRecorderUrl" when the ID is not in the
        /// table, so callers never get null.
        /// </summary>
        internal string FindRecorderUrl(Guid recorderId)
        {
            string unknownUrl = "UnknownRecorderUrl";

            recordersLock.EnterReadLock();
            try
            {
                string url;
                if (recorders.TryGetValue(recorderId, out url))
                {
                    return url;
                }
            }
            finally
            {
                recordersLock.ExitReadLock();
            }
            return unknownUrl;
        }

        /// <summary>
        /// Changes only IDs already in the table. An unknown recorder is added only by the next
        /// FindRecorderItems.
        /// </summary>
        internal void UpdateRecorderUrl(Guid recorderId, string recorderUrl)
        {
            recordersLock.EnterWriteLock();
            try
            {
                if (recorders.ContainsKey(recorderId))
                {
                    recorders[recorderId] = recorderUrl;
                }
            }
            finally
            {
                recordersLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Travels inside the command message and comes back inside the response.
        /// DriverResponseHandler fills the field, and the waiting CustomCommandWithResponse call
        /// polls it.
        /// </summary>
        internal class DriverCommandSyncObject
        {
            internal DriverResponseData DriverResponseData;
        }
        /// <summary>
        /// Registers the response receiver before sending, so a fast reply is not missed. It then
        /// polls the sync object every 10 ms for up to 5 seconds. Success returns the response
        /// text, failure throws, and a timeout returns null. The receiver is unregistered in every
        /// case.
        /// </summary>
        internal string CustomCommandWithResponse(string command, string parameter, FQID destination)
        {
            object driverResponseReg = Register();
            try
            {
                DriverCommandSyncObject syncObject = new DriverCommandSyncObject { DriverResponseData = null };
                DriverCommandData driverCommandData = new DriverCommandData { Command = command, Parameter = parameter, SyncObject = syncObject };
                Message message = new Message(MessageId.Control.DriverCommand, driverCommandData);
                EnvironmentManager.Instance.SendMessage(message, destination);
                // The deadline is fixed once, 5 seconds after sending, in UTC. A reply arriving
                // after that is never read.
                DateTime endWaitTime = DateTime.UtcNow + TimeSpan.FromSeconds(5);
                while (DateTime.UtcNow < endWaitTime)
                {
                    if (syncObject.DriverResponseData != null)
                    {
                        if (syncObject.DriverResponseData.Success)
                        {
                            return syncObject.DriverResponseData.Response;
                        }
                        // A failure without error text is reported as not supported. A failure
                        // with text becomes a DRARIVELException.
                        if (string.IsNullOrEmpty(syncObject.DriverResponseData.ErrorText))
                        {
                            throw new NotSupportedException();
                        }
                        throw new DRARIVELException(syncObject.DriverResponseData.ErrorText);
                    }
                    else
                    {
                        Thread.Sleep(10);
                    }
                }
                // timedout
                return null;
            }
            finally
            {
                UnRegister(driverResponseReg);
            }
        }
        /// <summary>
        /// Receives every DriverResponse message while registered. It writes the response into the
        /// sync object the response carries, so it reaches the call that created that object.
        /// Messages without that type of sync object are ignored.
        /// </summary>
        private object DriverResponseHandler(Message responseMessage, FQID f1, FQID f2)
        {
            DriverResponseData driverResponseData = responseMessage.Data as DriverResponseData;
            if (driverResponseData != null)
            {
                DriverCommandSyncObject driverCommandSyncObject = driverResponseData.SyncObject as DriverCommandSyncObject;
                if (driverCommandSyncObject != null)
                {
                    driverCommandSyncObject.DriverResponseData = driverResponseData;
                }
            }
            return null;
        }
        private object Register()
        {
            return EnvironmentManager.Instance.RegisterReceiver(DriverResponseHandler, new MessageIdFilter(MessageId.Control.DriverResponse));
        }
        private static void UnRegister(object driverResponseReg)
        {
            EnvironmentManager.Instance.UnRegisterReceiver(driverResponseReg);
        }

        /// <summary>
        /// Wraps the status event's ID, source and trigger time metadata, and passes it to
        /// OnICPEvent for routing.
        /// </summary>
        private void StatusClientOnEventFired(object sender, EventFiredEventArgs eventArgs)
        {
            EventMetaDataCollection metadata = ICPUtility.CreateTriggerTimeMetadata(eventArgs.Time);
            var e = new ICPEventEventArgs(eventArgs.EventId, eventArgs.SourceId, metadata);
            OnICPEvent(e);
        }

        /// <summary>
        /// Logs Connected at info level and a Disconnected after Connected as a warning; everything
        /// else goes to debug. The sequence Connected, Disconnected, Disconnected logs info,
        /// warning, then debug.
        /// </summary>
        private void StatusClientOnConnectionStateChanged(object sender, StatusSessionChangesArgs eventArgs)
        {
            ConnectStates state = eventArgs.ConnectionState;
            // Names the recorder as its name followed by its server ID in parentheses.
            var recIdentifier = string.Concat(eventArgs.RecorderServer.Name, "(", eventArgs.RecorderServer.FQID.ServerId.Id,")");
            if (state == ConnectStates.Connected)
            {
                LogInfo("NorsaTixHardwareDriver.StatusClientOnConnectionStateChanged(), {0} {1}", state, recIdentifier);
                lastImportantConnectState = ConnectStates.Connected;
            }
            else if ((state == ConnectStates.Disconnected && lastImportantConnectState == ConnectStates.Connected))
            {
                LogWarning("NorsaTixHardwareDriver.StatusClientOnConnectionStateChanged(), {0} {1}", state, recIdentifier);
                lastImportantConnectState = ConnectStates.Disconnected;
            }
            else
            {
                LogDebug("NorsaTixHardwareDriver.StatusClientOnConnectionStateChanged(), {0} {1}", state, recIdentifier);
            }
        }

        /// <summary>
        /// Offers the event to RaiseHardwareEvents first. Only events it does not intercept reach
        /// DeviceEvent subscribers.
        /// </summary>
        protected virtual void OnICPEvent(ICPEventEventArgs e)
        {
            if (!RaiseHardwareEvents(e))
            {
                EventHandler<ICPEventEventArgs> handler = DeviceEvent;
                handler?.Invoke(this, e);
            }
        }

        /// <summary>
        /// eventMap is checked first and raises the mapped driver ID. Only unmapped IDs are checked
        /// against userDefinedEvents, which raise their own ID with the flag set to true. Returns
        /// whether either case applied.
        /// </summary>
        private bool RaiseHardwareEvents(ICPEventEventArgs e)
        {
            Guid driverEventId;
            bool intercepted = false;
            if (eventMap.TryGetValue(e.EventId, out driverEventId))
            {
                OnHardwareDriverEvent(this, new DriverEventArgs(base.Id, driverEventId, false, null, e.Metadata));
                intercepted = true;
            }
            else if (userDefinedEvents.Contains((e.EventId)))
            {
                OnHardwareDriverEvent(this, new DriverEventArgs(base.Id, e.EventId, true, null, e.Metadata));
                intercepted = true;
            }
            return intercepted;
        }

        public override bool ApplyAllHardwareAndDeviceSettings(string settingsXml)
        {
            return false;
        }

        /// <summary>
        /// Returns the driver number of the Driver
        /// </summary>
        public override int DriverNumber { get { return DriverIdNumber; } }

        /// <summary>
        /// Enable the <see cref="HardwareDriverBase"/> to populate its CachedProperties and CachedDefinition dictionary.
        /// </summary>
        /// <param name="key">Target what should be used when finding properties and definition later. Should be Hardware Id.</param>
        /// <param name="propertiesXml">
        /// This XML is MultipleSettingsType schema as defined in VideoOS.Common.Integration.Definition.Xsd
        /// </param>
        /// <param name="definitionXml">Properties of this Hardware as S95 Definition schema.</param>
        public override bool SetXmlCache(string key, string propertiesXml, string definitionXml)
        {
            return true;
        }
    }
}
