/*
 * Sets up and runs a hardware driver for a remote recording system that is reached through a
 * server command service and a status session. SetupNewDriver logs in, reads the remote system
 * info, and builds hardware, device and PTZ settings from that system's single recorder. It merges
 * those settings into a definition file that ships next to the assembly, then passes the result to
 * the base class. Start logs in, keeps the token fresh with a one-shot timer that re-arms itself
 * after every attempt, and forwards status-session events through DeviceEvent. Stop undoes these
 * steps in reverse and clears the token.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Definition.Schema;
using VideoOS.Common.Integration.Drivers;
using VideoOS.ICPSyvenexDriver.Configuration;
using VideoOS.ICPSyvenexDriver.Proxies.RecorderStatus;
using VideoOS.ICPSyvenexDriver.Proxies.Server;
using VideoOS.Toolkit;

using RecorderStatusConnectState = VideoOS.ICPSyvenexDriver.Proxies.RecorderStatus.ConnectState;

namespace VideoOS.IO.Drivers
{
    public class ICPSyvenexHardwareDriver : HardwareDriverBase, IInfoProvider
    {
        /// <summary>
        /// Last connection state that was logged at Info or Warning level;
        /// StatusSession_ConnectionStateChanged uses it only to choose the log level.
        /// </summary>
        RecorderStatusConnectState _lastStatusSessionConnectState = RecorderStatusConnectState.NotConnected;

        /// <summary>
        /// Current login token, written by Start and by the timer thread and read through
        /// QueryToken; volatile so readers on other threads see the latest value.
        /// </summary>
        volatile string _token = string.Empty;
        /// <summary>
        /// The part of _token after the first '#', or the whole token when it has no '#'; returned
        /// by QueryTokenGuidOnly.
        /// </summary>
        volatile string _tokenGuidOnly = string.Empty;
        /// <summary>
        /// Protects _tokenTimer
        /// </summary>
        object _tokenTimerLock = new object();

        /// <summary>
        /// Subscribing to these events.
        /// </summary>
        HashSet<Guid> subscriptionEvents = new HashSet<Guid>() {
            BuiltInEventTypes.EventIDs.MotionStarted,
            BuiltInEventTypes.EventIDs.MotionStopped,
            BuiltInEventTypes.EventIDs.DeviceWriteFailedDriver,
        };

        /// <summary>
        /// Constant returned by DriverNumber.
        /// </summary>
        internal const int DriverIdNumber = 30001;

        /// <summary>
        /// Created and started in Start; Stop stops it and sets it to null.
        /// </summary>
        StatusSession _statusSession;
        /// <summary>
        /// One-shot re-login timer with no period; each callback re-arms it through
        /// TokenChangedOrNull. It is null before Start and after Stop.
        /// </summary>
        Timer _tokenTimer;

        /// <summary>
        /// Created in Load after the base class has loaded.
        /// </summary>
        internal IToolkitFactory ToolkitFactory { get; private set; }


        /// <summary>
        /// Runs the base load first, then creates the toolkit factory. A failure is logged with the
        /// user name and rethrown, so the caller still sees the load fail.
        /// </summary>
        public override void Load(Guid hardwareId, Uri uri, string userName, string password, string driverProxyName, string customDriverData, string productId, string definitionXml, string hardwareSettingsXml, string eventSettingsXml, IEnumerable<IDeviceSetupInfo> deviceSetupInfoCollection)
        {
            base.Load(hardwareId, uri, userName, password, driverProxyName, customDriverData, productId, definitionXml, hardwareSettingsXml, eventSettingsXml, deviceSetupInfoCollection);

            try
            {

                ToolkitFactory = new ToolkitFactory();
            }
            catch (Exception ex)
            {

                LogError("ICPSyvenexHardwareDriver.Load(), username: {0}, exception:\n{1}", userName, ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// Validates the remote product, sets up the hardware and device settings with the right HwIds and device names.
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
            // Checked before anything else because the credentials and the service wrapper are
            // both built from the URI.
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            // The wrapper is disposed when the using block ends, after the finally block below has
            // logged out.
            ICredentials credentials = ICPUtility.CreateCredentials(uri, userName, password);
            using (ServerCommandServiceWrapper serverCmd = new ServerCommandServiceWrapper(uri, credentials))
            {

                // Declared outside the try so that the finally block can log out even if a later
                // step throws.
                LoginInfo loginInfo = null;

                try
                {

                    base.SetupNewDriver(activationDefinitionXml, uri, userName, password, driverProxyName, customDriverData, initialDriverSettings);

                    // Only the implementation details of the downloaded definition are used;
                    // everything else comes from the local file.
                    MainDefinition downloaded = MainDefinition.LoadXml(activationDefinitionXml);

                    // The local definition file sits in the same folder as the executing assembly;
                    // a missing file makes LoadFromFile throw, and the catch below logs and
                    // rethrows that.
                    string tempDefinitionXml = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "VideoOS.IO.Drivers.ICPSyvenexDriver.xml");

                    MainDefinition localDefinition = MainDefinition.LoadFromFile(tempDefinitionXml);

                    localDefinition.HardwareDefinition.Base.InitializeImplementationDetails(
                            downloaded.HardwareDefinition.Base
                        );


                    // Setup needs a valid login before it reads system info; a null result or an
                    // empty token ends setup with ICPLogOnException.
                    loginInfo = serverCmd.Login();
                    if (string.IsNullOrEmpty(loginInfo?.Token))
                    {

                        LogError("ICPSyvenexHardwareDriver.SetupNewDriver(), unable to logon to ICP system");
                        throw new ICPLogOnException("Unable to log on to the remote system.", 101);
                    }

                    // A null result means the system info could not be read, and setup stops here.
                    SystemInfoResult systemInfo = SystemInfoUtil.GetSystemInfoResult(uri, credentials);
                    if (systemInfo == null)
                    {

                        LogError("ICPSyvenexHardwareDriver.SetupNewDriver(), unable to load SystemInfo from ICP system");
                        throw new ICPLogOnException("Unable to load System Info from the remote system.", 101);
                    }


                    string serverType = systemInfo.ServerType;
                    string productName = systemInfo.ProductName;
                    string productVersion = systemInfo.ProductVersion;

                    // An empty server type or product version is treated as an unsupported product
                    // before any version check runs.
                    if (string.IsNullOrEmpty(serverType) || string.IsNullOrEmpty(productVersion))
                    {

                        LogWarning("ICPSyvenexHardwareDriver.SetupNewDriver(), product not supported");
                        // Unsupported
                        throw new ICPUnsupportedProductException("This product is not supported.", serverType, productName, productVersion, 4);
                    }


                    LogInfo("ICPSyvenexHardwareDriver.SetupNewDriver(), setting up: {0}, type:{1} product version:{2}", productName, serverType, productVersion);

                    ICPSyvenexServerType driverType = new ICPSyvenexServerType();
                    string message;
                    int id;
                    // Init decides whether this server type and version are supported; on failure,
                    // its message and id go unchanged into the exception.
                    if (!driverType.Init(serverType, productVersion, true, out message, out id))
                    {
                        LogWarning("ICPSyvenexHardwareDriver.SetupNewDriver(), {0}, {1}, {2}", message, serverType, productVersion);

                        // Unsupported
                        throw new ICPUnsupportedProductException(message, serverType, productName, productVersion, id);
                    }


                    // The remote configuration must contain exactly one recorder, because the
                    // settings helpers below read Recorders[0] only.
                    ConfigurationInfo configuration = DataConvert.ConvertSystemXmlToProxy(systemInfo.SystemInfoXml);
                    if (configuration.Recorders.Length == 0)
                    {
                        LogError("ICPSyvenexHardwareDriver.SetupNewDriver(), no recorder items found in ICP configuration");
                        throw new ICPDriverException("No recorder items found in ICP configuration");
                    }
                    if (configuration.Recorders.Length > 1)
                    {
                        LogError("ICPSyvenexHardwareDriver.SetupNewDriver(), multiple recorders found in ICP configuration");
                        throw new ICPDriverException("Multiple recorders found in ICP configuration");
                    }


                    // Collects one settingsType per hwid: first the "hardware" entry, then one
                    // entry per device, plus one PTZ entry per camera.
                    List<settingsType> settingsList = new List<settingsType>();

                    // Hardware Configuration
                    settingType hwProductIDSetting = FindHardwareSettings(systemInfo, settingsList);


                    // Devices Configuration
                    FindDevicesSettings(localDefinition, configuration, settingsList);



                    // Replaces the whole properties array of the definition's Base with the
                    // settings built here.
                    localDefinition.Base.properties = settingsList.ToArray();


                    // The serialized definition becomes the definition XML of the new driver.
                    string pdans = localDefinition.SaveAsXml();

                    // The ProductID value ("ICPDriverSyvenex"), not the server id, is passed as the
                    // product id of the new driver.
                    base.InitializeNewDriver(pdans, hwProductIDSetting.value, uri, userName, password, driverProxyName, customDriverData);

                }
                catch (Exception ex)
                {

                    // Every failure, including the log-on and unsupported-product exceptions
                    // above, is logged here and rethrown unchanged.
                    LogException("ICPSyvenexHardwareDriver.SetupNewDriver()", ex);
                    throw;
                }
                finally
                {
                    // Logout runs whenever Login returned an object, even one with an empty token,
                    // and also when setup fails.
                    if (loginInfo != null)
                        serverCmd.Logout(loginInfo.Token);
                }
            }
        }



        /// <summary>
        /// Adds the "hardware" settings entry to settingsList and returns the ProductID setting,
        /// which SetupNewDriver uses as the product id.
        /// </summary>
        private static settingType FindHardwareSettings(SystemInfoResult systemInfo, List<settingsType> settingsList)
        {
            // Unique ID: the server GUID in upper case, the same format that HardwareInformation
            // returns.
            settingType productIDSetting = new settingType()
            {
                // Unique ID
                name = "MacAddress",
                value = systemInfo.ServerId.ToString().ToUpperInvariant(),
            };



            settingType productIdSetting = new settingType()
            {
                name = "ProductID",
                value = "ICPDriverSyvenex",
            };

            settingType physicalAddressSetting = new settingType()
            {
                name = "ProductName",
                value = systemInfo.ProductName,
            };

            settingType hardwareNameSetting = new settingType()
            {
                // Name of Hardware Type
                name = "HardwareName",
                value = systemInfo.ServerName,
            };

            settingType firmwareVersionSetting = new settingType()
            {
                name = "FirmwareVersion",
                value = systemInfo.ProductVersion,
            };

            settingType serialNumberSetting = new settingType()
            {
                name = "SerialNumber",
                value = systemInfo.SLC,
            };

            settingType remoteLogOnAdressSetting = new settingType()
            {
                name = "RemoteLogOnAddress",
                value = systemInfo.ConfigurationUrl,
            };

            // The order of the array sets the order in which the settings are written into the
            // definition XML.
            settingsType hardwareSettingSchema = new settingsType()
            {
                hwid = "hardware",
                setting = new settingType[] {  productIdSetting, productIDSetting, serialNumberSetting,
                                               firmwareVersionSetting, physicalAddressSetting, hardwareNameSetting,
                                               remoteLogOnAdressSetting}
            };

            settingsList.Add(hardwareSettingSchema);


            return productIdSetting;
        }



        /// <summary>
        /// For each device definition, writes its repeat count and one settings entry per device of
        /// its type; cameras also get an extra PTZ entry.
        /// </summary>
        private static void FindDevicesSettings(MainDefinition definition, ConfigurationInfo proxy, List<settingsType> settingsList)
        {
            // Relies on SetupNewDriver having checked that there is exactly one recorder; an empty
            // array would throw IndexOutOfRangeException here.
            RecorderInfo recorder = proxy.Recorders[0];

            foreach (DeviceDefinition deviceDefinition in definition.HardwareDefinition.DeviceDefinitions)
            {
                List<DeviceInfo> collection = new List<DeviceInfo>();

                // isType is true only for cameras. Microphones get name and ID settings but no
                // related-device or PTZ settings.
                bool isType = false;
                switch (deviceDefinition.Hwid.Type)
                {
                    case DeviceTypeEnum.Camera:
                        isType = true;

                        collection.AddRange(recorder.Cameras);
                        break;
                    case DeviceTypeEnum.Microphone:

                        collection.AddRange(recorder.Microphones);
                        break;
                    // Any other device type adds no devices, so its repeatcount becomes "0" and
                    // the loop below does not run.
                    default:
                        isType = false;
                        break;
                }


                // Invariant culture keeps the count as plain digits. Example: three cameras give
                // repeatcount "3" and hwids with indices 0, 1 and 2.
                deviceDefinition.Base.repeatcount = collection.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
                for (int i = 0; i < collection.Count; i++)
                {
                    DeviceInfo device = collection[i];


                    settingsType deviceProperties = new settingsType();

                    // The hwid index is the device's position in the recorder's list, so it
                    // depends on the order the remote configuration returns.
                    DeviceHwid devHwid = new DeviceHwid(deviceDefinition.Hwid.Type, i);

                    deviceProperties.hwid = devHwid.Text;

                    List<settingType> settings = new List<settingType>();

                    settingType deviceNameSetting = new settingType()
                    {
                        name = "DeviceName",
                        value = device.Name,
                    };

                    settings.Add(deviceNameSetting);

                    settingType deviceIdSetting = new settingType()
                    {
                        name = "DeviceID",
                        value = device.DeviceId.ToString(),
                    };

                    settings.Add(deviceIdSetting);


                    if (isType)
                    {
                        // Camera only: adds the related microphone and speaker settings to this
                        // camera's list before it is turned into an array.
                        FindRelatedDeviceSettings(proxy, device, settings);
                    }



                    deviceProperties.setting = settings.ToArray();
                    settingsList.Add(deviceProperties);

                    if (isType)
                    {
                        // This is a camera, we need to add the Ptz xml element
                        DevicePtzHwid devPtzHwid = new DevicePtzHwid(deviceDefinition.Hwid.Type, i);


                        // The cast holds because isType is true only for cameras, whose entries
                        // come from recorder.Cameras.
                        settingsType ptzProperties = GeneratePtzSettings((CameraInfo)device, devPtzHwid);

                        settingsList.Add(ptzProperties);
                    }
                }
            }
        }

        /// <summary>
        /// Adds RelatedMicrophoneID and RelatedSpeakerID to a camera's settings, both empty unless
        /// a device mapping links the camera to a microphone or speaker.
        /// </summary>
        private static void FindRelatedDeviceSettings(ConfigurationInfo proxy, DeviceInfo device, List<settingType> settings)
        {
            RecorderInfo recorder = proxy.Recorders[0];

            settingType relatedMicrophoneSetting = new settingType()
            {

                name = "RelatedMicrophoneID",
                value = string.Empty,
            };

            // Both settings are added first, so the loop below can fill in their values in place.
            settings.Add(relatedMicrophoneSetting);

            settingType relatedSpeakerSetting = new settingType()
            {
                name = "RelatedSpeakerID",
                value = string.Empty,
            };
            settings.Add(relatedSpeakerSetting);

            // A mapping matches when the camera is on either side of it; ToList takes a snapshot
            // before the loop.
            foreach (var map in proxy.DeviceMappings.Where(dm => device.DeviceId == dm.DeviceA ||
                    device.DeviceId == dm.DeviceB).ToList())
            {
                Guid relatedDeviceId;

                // Takes the other end of the mapping. Example: the camera is DeviceB, so the
                // related device is DeviceA.
                relatedDeviceId = (device.DeviceId == map.DeviceA) ? map.DeviceB : map.DeviceA;


                // When several mappings point to microphones, the last one in the list wins; a
                // related device that is neither a microphone nor a speaker is ignored.
                if (recorder.Microphones.Any(m => relatedDeviceId == m.DeviceId))
                {
                    relatedMicrophoneSetting.value = relatedDeviceId.ToString();
                }
                else if (recorder.Speakers.Any(s => relatedDeviceId == s.DeviceId))
                {
                    relatedSpeakerSetting.value = relatedDeviceId.ToString();
                }
            }
        }

        /// <summary>
        /// Builds the PTZ settings entry for one camera. When PTZ is disabled, the entry still has
        /// the PTZ hwid but its settings array is empty.
        /// </summary>
        private static settingsType GeneratePtzSettings(CameraInfo device, DevicePtzHwid devicePtzHwid)
        {
            IList<settingType> ptzControlList = new List<settingType>();

            if (device.PtzSettings.PtzEnabled)
            {
                settingType s;

                s = new settingType()
                {
                    name = "PTZEnabled",
                    value = "true",
                };

                ptzControlList.Add(s);

                s = new settingType()
                {
                    name = "PTZCenterOnPositionInView",
                    value = device.PtzSettings.IsCenterOnPositionInViewSupported ? "true" : "false",
                };

                ptzControlList.Add(s);

                s = new settingType()
                {
                    name = "PTZCenterAndZoomToRectangle",
                    value = device.PtzSettings.IsPtzCenterAndZoomToRectangleSupported ? "true" : "false",

                };

                ptzControlList.Add(s);

                s = new settingType()
                {
                    name = "PTZHomeSupport",
                    value = device.PtzSettings.IsPtzHomeSupported ? "true" : "false",
                };

                ptzControlList.Add(s);

                s = new settingType()
                {
                    name = "PTZDiagonalSupport",
                    value = device.PtzSettings.IsPtzDiagonalSupported ? "true" : "false",
                };

                ptzControlList.Add(s);


                CapabilityInfo capability;


                // Capabilities are matched by name, ignoring case, and only the first match
                // counts. A missing capability leaves its axis out of the list.
                capability = device.PtzSettings.Capabilities.FirstOrDefault((c) => c.Name.Equals("pan", StringComparison.OrdinalIgnoreCase));

                if (capability != null)
                {
                    settingType panSettings = new settingType()
                    {
                        name = "pan",
                        value = GeneratePtzSettingData(capability),
                    };

                    ptzControlList.Add(panSettings);
                }


                capability = device.PtzSettings.Capabilities.FirstOrDefault((c) => c.Name.Equals("tilt", StringComparison.OrdinalIgnoreCase));

                if (capability != null)
                {
                    settingType tiltSettings = new settingType()
                    {
                        name = "tilt",
                        value = GeneratePtzSettingData(capability),
                    };

                    ptzControlList.Add(tiltSettings);
                }


                capability = device.PtzSettings.Capabilities.FirstOrDefault((c) => c.Name.Equals("zoom", StringComparison.OrdinalIgnoreCase));

                if (capability != null)
                {
                    settingType zoomSettings = new settingType()
                    {
                        name = "zoom",
                        value = GeneratePtzSettingData(capability),
                    };

                    ptzControlList.Add(zoomSettings);
                }


                // The preset configuration is a fixed XML block that is the same for every
                // PTZ-enabled camera.
                settingType ptzPresetConfiguration = new settingType()
                {
                    name = "PTZPresetConfiguration",
                    value = "<ptzpresets><presettype>both</presettype><internal><isnumbered>false</isnumbered><minnumber>0</minnumber><maxnumber>1000</maxnumber><canloadfromdevice>true</canloadfromdevice><cansetpreset>false</cansetpreset><speedsupport>true</speedsupport></internal><absolute><canqueryposition>true</canqueryposition><speedsupport>true</speedsupport></absolute></ptzpresets>"
                };

                ptzControlList.Add(ptzPresetConfiguration);
            }

            settingsType ptzProperties = new settingsType()
            {
                hwid = devicePtzHwid.Text,
                setting = ptzControlList.ToArray(),
            };

            return ptzProperties;
        }


        /// <summary>
        /// Generates the XML for 1 control type.
        /// </summary>
        /// <param name="capability"></param>
        /// <returns></returns>
        private static string GeneratePtzSettingData(CapabilityInfo capability)
        {


            // Both default to "false", so a capability that is neither absolute nor relative
            // reports no movement support.
            string relativeSupport = "false";
            string absoluteSupport = "false";

            // Absolute support also sets relative support. Example: Absolute=false, Relative=true
            // gives absolutesupport false and relativesupport true.
            if (capability.Absolute)
            {
                relativeSupport = "true";
                absoluteSupport = "true";
            }
            else if (capability.Relative)
            {
                relativeSupport = "true";
            }


            // Stop, start and speed are always reported as supported, and automatic as not
            // supported, whatever the capability says.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "<control><absolutesupport>{0}</absolutesupport><relativesupport>{1}</relativesupport><stopsupport>true</stopsupport><startsupport>true</startsupport><automaticsupport>false</automaticsupport><speedsupport>true</speedsupport></control>", absoluteSupport, relativeSupport);
        }


        /// <summary>
        /// Returns the upper-case server GUID, or an empty string with a warning when no ID could
        /// be found; service failures are logged and rethrown.
        /// </summary>
        public override string HardwareInformation
        {
            get
            {
                string result = string.Empty;

                try
                {
                    ICredentials credential = ICPUtility.CreateCredentials(Uri, UserName, Password);
                    Guid serverId = SystemInfoUtil.GetSiteInfoId(Uri, credential);

                    // Guid.Empty means the site ID lookup gave nothing, so the ServerId from the
                    // full system info is tried next.
                    if (serverId == Guid.Empty)
                    {
                        //This is only done if we could not get the SiteId
                        SystemInfoResult systemInfo = SystemInfoUtil.GetSystemInfoResult(Uri, ICPUtility.CreateCredentials(Uri, UserName, Password));
                        if (systemInfo != null)
                            serverId = systemInfo.ServerId;
                    }

                    if (serverId != Guid.Empty)
                    {
                        // Unique ID
                        result = serverId.ToString().ToUpperInvariant();
                    }
                    else
                    {
                        LogWarning("ICPSyvenexHardwareDriver.HardwareInformation(), Unable to get site ID");
                    }
                }
                catch (Exception ex)
                {
                    LogException("ICPSyvenexHardwareDriver.HardwareInformation()", ex);
                    throw;
                }

                return result;
            }
        }


        /// <summary>
        /// Returns the definition xml kept in this driver.
        /// </summary>
        /// <returns></returns>
        public override string GetHardwareDefinitionXml()
        {
            // Returns the definition XML held by the base class, such as the one passed to
            // InitializeNewDriver during setup.
            return DefinitionAsXml;
        }


        /// <summary>
        /// Builds credentials from the stored URI, user name and password on each call; the caller
        /// owns the wrapper and must dispose it, as every caller in this class does with using.
        /// </summary>
        internal ServerCommandServiceWrapper CreateServerCommandServiceWrapper()
        {
            ICredentials credentials = ICPUtility.CreateCredentials(Uri, UserName, Password);
            return new ServerCommandServiceWrapper(Uri, credentials);
        }



        /// <summary>
        /// Order matters: the first login, then creating the timer, then scheduling it, then
        /// starting the status session. A failed first login does not stop the start.
        /// </summary>
        public override void Start()
        {
            LogDebug("ICPSyvenexHardwareDriver.Start()");
            base.Start();

            try
            {
                LoginInfo loginInfo = null;


                using (ServerCommandServiceWrapper serverCmd = CreateServerCommandServiceWrapper())
                {

                    // The wrapper is disposed right after login; the token lives on in _token
                    // after TokenChangedOrNull.
                    loginInfo = serverCmd.Login();
                }


                if (string.IsNullOrEmpty(loginInfo?.Token))
                {

                    LogWarning("ICPSyvenexHardwareDriver.Start(), Unable to login (automatic retry)");
                }




                lock (_tokenTimerLock)
                {
                    // This constructor creates the timer without starting it; the call to
                    // TokenChangedOrNull below sets when it first fires.
                    _tokenTimer = new Timer(TokenTimerCallback);
                }

                // With no token this schedules a retry after 15 seconds; with a token it schedules
                // the next re-login.
                TokenChangedOrNull(loginInfo);



                // The status session subscribes to the motion and write-failure event types listed
                // in subscriptionEvents.
                _statusSession = new StatusSession(this, subscriptionEvents.ToArray());


                // Both handlers are attached before Start, so no state change or event raised at
                // startup is missed.
                _statusSession.ConnectionStateChanged += StatusSession_ConnectionStateChanged;
                _statusSession.EventFired += StatusSession_EventFired;

                _statusSession.Start();
            }
            catch (Exception ex)
            {

                LogException("ICPSyvenexHardwareDriver.Start()", ex);
                throw;
            }

            LogDebug("ICPSyvenexHardwareDriver.Start() - Done");
        }


        /// <summary>
        /// Stores a new token, if any, and schedules the next re-login.
        /// </summary>
        /// <param name="loginInfo"></param>
        private void TokenChangedOrNull(LoginInfo loginInfo)
        {
            string token = loginInfo?.Token;


            // Chooses the log message: a first success, a failed re-login, or a successful
            // re-login. A failed first login logs nothing here because Start has already warned.
            if (string.IsNullOrEmpty(_token))
            {
                if (!string.IsNullOrEmpty(token))
                {
                    this.LogInfo("ICPSyvenexHardwareDriver.TokenChangedEvent(), Login succeded");
                }
            }
            else if (string.IsNullOrEmpty(token))
            {
                this.LogWarning("ICPSyvenexHardwareDriver.TokenChangedEvent(), Re-Login failed");
            }
            else
            {
                this.LogInfo("ICPSyvenexHardwareDriver.TokenChangedEvent(), Re-Login succeded");
            }


            // Retry delay in milliseconds when there is no token.
            long newTimeout = 15000;

            // An empty token leaves _token and _tokenGuidOnly as they were.
            if (!string.IsNullOrEmpty(token))
            {
                _token = token;

                if (token.Contains("#"))
                {
                    // Takes the second segment. Example: "x#y" gives "y", and "a#b#c" gives "b".
                    _tokenGuidOnly = token.Split('#')[1];
                }
                else
                {
                    _tokenGuidOnly = token;
                }



                // Dividing the microseconds by 1000 gives milliseconds. Example: a one-hour TTL of
                // 3,600,000,000 µs gives 3,600,000 ms; minus 300,000 that is 3,300,000, and 60% is
                // 2,160,000.
                long tokenTimeout = loginInfo.TimeToLive.MicroSeconds;
                long tokenTimeoutMinus5Min = tokenTimeout / 1000 - 300000;
                long tokenTimeout60Percent = (long)((tokenTimeout / 1000) * 0.6);



                // Takes the larger value. The one-hour TTL re-logs in after 3,300,000 ms. A
                // 100,000 ms TTL gives -200,000 and 60,000, so it re-logs in after 60,000 ms.
                newTimeout = Math.Max(tokenTimeoutMinus5Min, tokenTimeout60Percent);
            }

            lock (_tokenTimerLock)
            {
                // _tokenTimer may be null here, if Logout after Login is completed, faster than Login!
                _tokenTimer?.Change(newTimeout, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Runs on a timer thread whenever the re-login delay has passed.
        /// </summary>
        private void TokenTimerCallback(object state)
        {
            LoginInfo loginInfo = null;

            try
            {
                using (ServerCommandServiceWrapper serverCmd = CreateServerCommandServiceWrapper())
                {
                    loginInfo = serverCmd.Login(_token);
                }
            }
            catch (Exception ex)
            {
                LogException("ICPSyvenexHardwareDriver.TokenTimerCallback()", ex);
            }


            // Runs on a thread-pool thread; an exception thrown by Login here is logged and
            // treated as a failed login, so the timer is re-armed for a retry.
            TokenChangedOrNull(loginInfo);
        }








        /// <summary>
        /// Stops the base first. Then it detaches and stops the status session, disposes the timer,
        /// logs out the current token and clears both token fields.
        /// </summary>
        public override void Stop()
        {
            LogDebug("ICPSyvenexHardwareDriver.Stop()");
            base.Stop();

            try
            {
                if (_statusSession != null)
                {
                    // Only the EventFired handler is detached here; the session is then stopped
                    // and set to null, so a later Stop skips this block.
                    _statusSession.EventFired -= StatusSession_EventFired;
                    _statusSession.Stop(false);
                    _statusSession = null;
                }

                LogInfo($"ICPSyvenexHardwareDriver.Stop() - Clearing existing token");


                // Disposing the timer and setting it to null under the lock makes any later
                // TokenChangedOrNull call skip re-arming, so no new re-login is scheduled after
                // this point.
                lock (_tokenTimerLock)
                {
                    _tokenTimer.Dispose();
                    _tokenTimer = null;
                }

                using (ServerCommandServiceWrapper serverCmd = CreateServerCommandServiceWrapper())
                {
                    // Logout uses the token still held from the last successful login.
                    serverCmd.Logout(_token);
                }

                // The fields are cleared only after Logout succeeds; if Logout throws, the catch
                // below logs and rethrows with the token still set.
                _token = string.Empty;
                _tokenGuidOnly = string.Empty;
            }
            catch (Exception ex)
            {

                LogException("ICPSyvenexHardwareDriver.Stop()", ex);
                throw;
            }
            LogDebug("ICPSyvenexHardwareDriver.Stop() - Done");
        }




        /// <summary>
        /// Returns the current token. It is empty until the first login has succeeded.
        /// </summary>
        /// <returns></returns>
        public string QueryToken()
        {
            // driverState comes from the base class; a stopped driver throws instead of returning
            // a stale or empty token.
            if (driverState == InternalState.Stopped)
            {
                throw new ICPDriverStoppedException("Unable to query token while driver is stopped");
            }

            return _token;
        }

        /// <summary>
        /// Same stopped check as QueryToken, but returns only the part of the token after '#'.
        /// </summary>
        public string QueryTokenGuidOnly()
        {
            if (driverState == InternalState.Stopped)
            {
                throw new ICPDriverStoppedException("Unable to query token while driver is stopped");
            }

            return _tokenGuidOnly;
        }



        /// <summary>
        /// Forwards every event from the status session to DeviceEvent subscribers without changing
        /// it.
        /// </summary>
        private void StatusSession_EventFired(object sender, ICPEventEventArgs e)
        {
            OnICPEvent(e);
        }






        /// <summary>
        /// Raised for each event of the subscribed types that the status session reports.
        /// </summary>
        public event EventHandler<ICPEventEventArgs> DeviceEvent;

        /// <summary>
        /// Raises the DeviceEvent event.
        /// </summary>
        protected virtual void OnICPEvent(ICPEventEventArgs e)
        {
            DeviceEvent?.Invoke(this, e);
        }




        /// <summary>
        /// Connected always logs at Info. A change from Connected to NotConnected logs once at
        /// Warning. Repeated NotConnected and other states log at Debug.
        /// </summary>
        private void StatusSession_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            RecorderStatusConnectState connectionState = e.ConnectionState;
            Guid sessionId = e.SessionId;

            string host = Uri.Host;

            if (connectionState == RecorderStatusConnectState.Connected)
            {
                LogInfo($"ICPSyvenexHardwareDriver.StatusSession_ConnectionStateChanged(), {connectionState} {sessionId} {host}");
                this._lastStatusSessionConnectState = RecorderStatusConnectState.Connected;
            }
            else if ((connectionState == RecorderStatusConnectState.NotConnected) && (this._lastStatusSessionConnectState == RecorderStatusConnectState.Connected))
            {
                LogWarning($"ICPSyvenexHardwareDriver.StatusSession_ConnectionStateChanged(), {connectionState} {sessionId} {host}");
                this._lastStatusSessionConnectState = RecorderStatusConnectState.NotConnected;
            }
            else
            {
                // Log normal debug messages
                LogDebug($"ICPSyvenexHardwareDriver.StatusSession_ConnectionStateChanged(), {connectionState} {sessionId} {host}");
            }
        }


        /// <summary>
        /// Used to apply all/multiple settings in one command from a settings dialog.
        /// This driver does not have any settings dialog.
        /// </summary>
        /// <param name="settingsXml"></param>
        /// <returns></returns>
        public override bool ApplyAllHardwareAndDeviceSettings(string settingsXml)
        {
            // Submit all settings at once, not implemented, when there is no settings dialog.
            return false;
        }


        /// <summary>
        /// Returns the constant DriverIdNumber.
        /// </summary>
        public override int DriverNumber
        {
            get { return ICPSyvenexHardwareDriver.DriverIdNumber; }
        }


        /// <summary>
        /// Stores nothing and always reports success.
        /// </summary>
        public override bool SetXmlCache(string key, string propertiesXml, string definitionXml)
        {
            return true;
        }
    }


    /// <summary>
    /// The serialization constructor lets this exception be rebuilt from serialized data, as the
    /// Serializable attribute expects.
    /// </summary>
    [Serializable]
    public class ICPUnableToConnectException : Exception
    {
        public ICPUnableToConnectException() { }

        public ICPUnableToConnectException(string message) : base(message) { }

        public ICPUnableToConnectException(string message, Exception inner) : base(message, inner) { }

        protected ICPUnableToConnectException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }


    /// <summary>
    /// Same constructor set as ICPUnableToConnectException, including the one that rebuilds it from
    /// serialized data.
    /// </summary>
    [Serializable]
    public class ICPUnableToDisconnectException : Exception
    {
        public ICPUnableToDisconnectException() { }

        public ICPUnableToDisconnectException(string message) : base(message) { }

        public ICPUnableToDisconnectException(string message, Exception inner) : base(message, inner) { }

        protected ICPUnableToDisconnectException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
