using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Definition.Schema;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Rule;
using VideoOS.ICPDriver.Configuration;
using static VideoOS.ICPDriver.Proxies.Central;
using VideoOS.ICPDriver.Proxies.Server;
using VideoOS.Toolkit;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.IO.Drivers
{
	/// <summary>
	/// Hardware driver.
	/// </summary>
	public class ICPHardwareDriver : HardwareDriverBase, VideoOS.ICPDriver.Proxies.IInfoProvider
	{
		#region Constants
		/// <summary>
		/// Driver Id number.
		/// 
		/// NB: Note that DriverIdNumber must be unique inside the namespace "configured-integrations".		
		/// </summary>
		internal const Int32 DriverIdNumber = 30000;
		#endregion

		#region Private variables

		/// <summary>
		/// Hardware Events
		/// </summary>
		private HashSet<string> _hardwareEvents = new HashSet<string>();

		/// <summary>
		/// Central Proxy Agent
		/// </summary>
		private CentralProxyAgent _centralProxyAgent;

		/// <summary>
		/// True if Central support
		/// </summary>
		private bool _hasCentralSupport;

		/// <summary>
		/// Token
		/// </summary>
		private volatile string _token = String.Empty;

		/// <summary>
		/// Token Timer
		/// </summary>
		private Timer _tokenTimer;

		/// <summary>
		/// Lock token
		/// </summary>
		private object _tokenTimerLock = new object();
		#endregion

		#region Internal accessors

		/// <summary>
		/// Get toolkit factory
		/// </summary>
		internal IToolkitFactory ToolkitFactory { get; private set; }

		/// <summary>
		/// Event firing when a device event is received
		/// </summary>		
		internal event EventHandler<DeviceEventArgs> DeviceEvent;
		#endregion

		#region HardwareDriverBase

		/// <summary>
		/// Driver is loaded and const data is initialized. 
		/// Called from system when a configured hardware is loaded logically using its id-property-data.
		/// For new hardware/drivers, a new configured hardware has been created using the HardwareDriver proxy-class associated 
		/// with this HardwareDriverBase. Load(...) is called immediately after this instance has been created.
		/// </summary>
		/// <param name="hardwareId">The id that the system allocated when the hardware was configured.</param>
		/// <param name="uri">In new configured hardware, the uri refers to a management server interface. In configured drivers,
		/// the uri is the one that was entered in configuration.</param>
		/// <param name="userName">The username that was entered in configuration.</param>
		/// <param name="password">The password that was entered in configuration.</param>
		/// <param name="driverProxyName">Name of the class that had the role of hardware driver proxy.</param>
		/// <param name="customDriverData">Data as set earlier by SetupNewDriver. Custom data from hardware driver for client.</param>
		/// <param name="productId">Product id of hardware</param>
		/// <param name="definitionXml">The hardware definition that was retrieved from the device.</param>
		/// <param name="hardwareSettingsXml">Hardware settings as selected from the hardware definition for this particular configured device</param>
		/// <param name="eventSettingsXml">Event settings. Not used currently</param>
		/// <param name="deviceSetupInfoCollection">List of old and new device id's since SetupNewDriver has had a chance to rename/ group some devices</param>
		public override void Load(
			Guid hardwareId,
			Uri uri,
			string userName,
			string password,
			string driverProxyName,
			string customDriverData,
			string productId,
			string definitionXml,
			string hardwareSettingsXml,
			string eventSettingsXml,
			IEnumerable<IDeviceSetupInfo> deviceSetupInfoCollection)
        {
			base.Load(hardwareId, uri, userName, password, driverProxyName, customDriverData, productId, definitionXml, hardwareSettingsXml, eventSettingsXml, deviceSetupInfoCollection);

			try
			{
				ToolkitFactory = new ToolkitFactory();

				MainDefinition definition = Definition;
				
				// Extract event reference id from IntegrationStudios proprietary extensions in "supportedevents" in xml.
				if (definition.Base.hardware.supportedevents != null)
				{
					IEnumerable<string> eventReferenceIds = definition.Base.hardware.supportedevents.Select(se => se.eventreferenceid);
					// This replaces the empty default set. Without a "supportedevents" section the
					// set stays empty, and no button or generic event is ever raised.
					_hardwareEvents = new HashSet<string>(eventReferenceIds);
				}

				// bool.Parse throws when the setting is missing or not "True"/"False".
				// FindHardwareSettings writes it with invariant ToString, which produces exactly
				// those values.
				_hasCentralSupport = bool.Parse(Settings.Get(definition.HardwareDefinition.Hwid.Text, "HasCentralSupport"));
			}
			catch (Exception ex)
			{
				LogError("ICPHardwareDriver.Load(), username: {0}, exception:\n{1}", userName, ex.ToString());
				// Load failures are logged and rethrown, so the hardware never loads
				// half-initialised.
				throw;
			}
		}

		/// <summary>
		/// Activate and configure new hardware which is based on this HardwareDriver proxy.
		/// Called from system every time a new hardware based on this HardwareDriverBase is added (created).
		/// </summary>
		/// <param name="activationDefinitionXml">Needed if the hardware is doing HW grouping where the hardware extenders provides
		/// a number of hardware channels (devices). This definition is the one that the system used for its activation. Use it for hw definition matching.</param>
		/// <param name="uri">In new configured hardware, the uri refers to a management server interface. In configured drivers,
		/// the uri is the one that was entered in configuration.</param>
		/// <param name="userName">The username that was entered in configuration.</param>
		/// <param name="password">The password that was entered in configuration.</param>
		/// <param name="driverProxyName">Name of the class that had the role of hardware driver proxy.</param>
		/// <param name="customDriverData">Data as set earlier by SetupNewDriver. Custom data from hardware driver for client.</param>
		/// <param name="initialDriverSettings">Hardware and device specific names and data pairs.</param>
		public override void SetupNewDriver(string activationDefinitionXml, Uri uri, string userName, string password, string driverProxyName, string customDriverData, string initialDriverSettings)
		{
			// The uri is checked before credentials and the service wrapper are built from it.
			if (uri == null)
				throw new ArgumentNullException("uri");

			var credentials = ICPUtility.CreateCredentials(uri, userName, password);
			using (ServerCommandServiceWrapper client = new ServerCommandServiceWrapper(uri, credentials))
			{
				LoginInfo login = null;
				try
				{
					// The base setup runs inside the try, so its failures are logged and the
					// finally still runs.
					base.SetupNewDriver(activationDefinitionXml, uri, userName, password, driverProxyName, customDriverData, initialDriverSettings);

					var hwDefinition = MainDefinition.LoadXml(activationDefinitionXml);

					// The family-wide definition file is read from the folder of the executing
					// assembly and must be deployed next to it.
					string definitionFilepath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "VideoOS.IO.Drivers.ICPDriver.xml");
					// Load dynamic hardware definition specific for the whole family of products at once
					var metaDefinition = MainDefinition.LoadFromFile(definitionFilepath);
					// Match up the driver specific implementation details
					metaDefinition.HardwareDefinition.Base.InitializeImplementationDetails(hwDefinition.HardwareDefinition.Base);

					login = client.Login();
					// A missing LoginInfo and an empty token are treated the same, as a failed
					// logon with code 101.
					if (String.IsNullOrEmpty(login?.Token))
					{
						LogError("ICPHardwareDriver.SetupNewDriver(), unable to logon to ICP system");
						throw new ICPLogOnException("Unable to log on to the remote system.", 101);
					}

					SystemInfoResult systemInfo = SystemInfoUtil.GetSystemInfoResult(uri, credentials);
					if (systemInfo == null)
					{
						LogError("ICPHardwareDriver.SetupNewDriver(), unable to load SystemInfo from ICP system");
						throw new ICPLogOnException("Unable to load System Info from the remote system.", 101);
					}

					string serverType = systemInfo.ServerType;
					string productName = systemInfo.ProductName;
					string productVersion = systemInfo.ProductVersion;
					// The product name may be empty. The server type and version may not, because
					// ICPServerType.Init below needs both.
					if (String.IsNullOrEmpty(serverType) || String.IsNullOrEmpty(productVersion))
					{
						LogWarning("ICPHardwareDriver.SetupNewDriver(), product not supported");
						throw new ICPUnsupportedProductException("This product is not supported.", serverType, productName, productVersion, 4);
					}

                    LogInfo(
                        "ICPHardwareDriver.SetupNewDriver(), " +
                        "setting up: {0}, type:{1} product version:{2}", productName, serverType, productVersion);

                    ICPServerType type = new ICPServerType();
					if (!type.Init(serverType, productVersion, true, out var message, out int responseCode))
                    {
                        LogWarning($"ICPHardwareDriver.SetupNewDriver(), {message}, {serverType}, {productVersion}");

                        throw new ICPUnsupportedProductException(message, serverType, productName, productVersion, responseCode);
                    }

					bool logOnEventChannel = true;
					if (type.AreCentralSupported())
					{
						// The event channel is tested only when the server type supports Central.
						// Otherwise the check below passes by default.
						logOnEventChannel = CentralProxyAgent.TestLogOn(uri, userName, password, login.Token);
					}

					if (!logOnEventChannel)
					{
						LogError("ICPHardwareDriver.SetupNewDriver(), unable to logon to Central Service");
						throw new ICPLogOnException("Unable to log on to the event channel on the remote system.", 100);
					}

					ConfigurationInfo proxy = DataConvert.ConvertSystemXmlToProxy(systemInfo.SystemInfoXml);
					// Exactly one recorder is required. The device and relation lookups later read
					// only Recorders[0].
					if (proxy.Recorders.Length == 0)
					{
						LogError("ICPHardwareDriver.SetupNewDriver(), no recorder items found in ICP configuration");
						throw new ICPDriverException("No recorder items found in ICP configuration");
					}
					if (proxy.Recorders.Length > 1)
					{
						LogError("ICPHardwareDriver.SetupNewDriver(), multiple recorders found in ICP configuration");
						throw new ICPDriverException("Multiple recorders found in ICP configuration");
					}

					// Events must be merged into metaDefinition before it is serialised at
					// SaveAsXml below.
					AddHardwareEvents(metaDefinition, proxy.EventTypes, type);

					var settingsList = new List<settingsType>();

					// Find hardware settings like Mac-address, hardware name.
					var targetDriverSettings = FindHardwareSettings(type, systemInfo, settingsList);

					// Find device settings like name, desc, cameraweb-url.
					FindDevicesSettings(metaDefinition, type, proxy, settingsList);

					// Augment the definition with device and hardware properties (i.e. setting.* in the xml file)
					// This information is later used for all apps that calls GetDevices() - typically in an Setup() or Configure() call. 
					metaDefinition.Base.properties = settingsList.ToArray();

					// The value of the "ProductID" setting returned by FindHardwareSettings
					// becomes the driver settings passed to InitializeNewDriver.
					var driverDefinitionXml = metaDefinition.SaveAsXml();
					// Initialize appropriate device driver with initial Driver Settings
					InitializeNewDriver(driverDefinitionXml, targetDriverSettings.value, uri, userName, password, driverProxyName, customDriverData);
				}
				catch (Exception ex)
				{
					LogException("ICPHardwareDriver.SetupNewDriver()", ex);
					throw;
				}
				finally
				{
					// Logout runs only when a LoginInfo came back, whether or not setup succeeded.
					// An empty token is still sent to Logout here.
					if (login != null)
					{
						client.Logout(login.Token);
					}
				}
			}
		}

		/// <summary>
		/// Find all hardware setting values from system discovery or static settings
		/// </summary>
		/// <param name="serverType">Information about server supported features</param>
		/// <param name="systemInfo">System info</param>
		/// <param name="settingsList">The list of shared setting values (used by Integration Studio) that will be created</param>
		/// <returns>Key=Hardware driver setting name(used in IDriverDefinition.SetupNewDeviceDriver)
		///          Value=Hardware driver setting value(used in MainDefinition and IDeviceDriver.HardwareSettings)</returns>
		private static settingType FindHardwareSettings(ICPServerType serverType, SystemInfoResult systemInfo, List<settingsType> settingsList)
		{
			settingType macAddress = new settingType
			{
				name = "MacAddress",
				value = systemInfo.ServerId.ToString().ToUpperInvariant()
			};
			settingType productId = new settingType
			{
				name = "ProductID",
				value = "ICPDriver"
			};
			settingType productName = new settingType
			{
				name = "ProductName",
				value = systemInfo.ProductName
			};
			settingType hardwareName = new settingType
			{
				name = "HardwareName", 
				value = systemInfo.ServerName
			};
			settingType firmwareVersion = new settingType
			{
				name = "FirmwareVersion",
				value = systemInfo.ProductVersion
			};
			settingType serialNumber = new settingType
			{
				name = "SerialNumber",
				value = systemInfo.SLC
			};
			settingType hasCentralSupport = new settingType
			{
				name = "HasCentralSupport",
				value = serverType.AreCentralSupported().ToString(CultureInfo.InvariantCulture)
			};
			settingsType hardwareSettings = new settingsType
			{
				hwid = "hardware",
				setting = new[]
					{
						productId,
						macAddress,
						serialNumber,
						firmwareVersion,
						productName,
						hardwareName,
						hasCentralSupport
					}
			};
			settingsList.Add(hardwareSettings);

			// Only this setting is returned. The full hardware block has already been appended to
			// settingsList.
			return productId;	// Return value to be used in MainDefinition 
		}

		/// <summary>
		/// Find all device settings values from system discovery or static settings
		/// </summary>		
		/// <param name="definition">Device driver definition</param>
		/// <param name="serverType">Information about server supported features</param>
		/// <param name="proxy">Configuration info from the system</param>
		/// <param name="settingsList">The list of device shared setting values (used by Integration Studio) that will be created</param>
		private static void FindDevicesSettings(MainDefinition definition, ICPServerType serverType, ConfigurationInfo proxy, List<settingsType> settingsList)
		{
			// The recorder count was checked to be exactly one before this is called.
			RecorderInfo recorderInfo = proxy.Recorders[0];
			foreach (DeviceDefinition deviceDefinition in definition.HardwareDefinition.DeviceDefinitions)
			{
				List<DeviceInfo> devices = new List<DeviceInfo>();
				bool isCamera = false;
				switch (deviceDefinition.Hwid.Type)
				{			
					case DeviceTypeEnum.Camera:
						isCamera = true;
						if (serverType.AreCamerasSupported())
						{
							devices.AddRange(recorderInfo.Cameras);
						}
						break;
					case DeviceTypeEnum.Microphone:
						if (serverType.AreAudioInputsSupported())
						{
							devices.AddRange(recorderInfo.Microphones);
						}
						break;
					case DeviceTypeEnum.Speaker:
						if (serverType.AreAudioOutputsSupported())
						{
							devices.AddRange(recorderInfo.Speakers);
						}
						break;
					case DeviceTypeEnum.Input:
						if (serverType.AreInputsSupported())
						{
							devices.AddRange(recorderInfo.Inputs);
						}
						break;
					case DeviceTypeEnum.Output:
						if (serverType.AreOutputsSupported())
						{
							devices.AddRange(recorderInfo.Outputs);
						}
						break;
				}

				// The repeat count matches the number of devices found. It is "0" when the server
				// type lacks that feature or the type is not handled in the switch.
				deviceDefinition.Base.repeatcount = devices.Count.ToString(CultureInfo.InvariantCulture);

				for (var i = 0; i < devices.Count; i++)
				{
					var device = devices[i];
					var deviceSetting = new settingsType();
					// The hwid index is the position within this device type, 0..Count-1, matching
					// the repeat count above.
					DeviceHwid hwid = new DeviceHwid(deviceDefinition.Hwid.Type, i);					
					deviceSetting.hwid = hwid.Text;
					var settings = new List<settingType>();
					settingType item = new settingType
					{
						name = "DeviceName",
						value = device.Name
					};
					settings.Add(item);
					item = new settingType
					{
						name = "DeviceID",
						value = device.DeviceId.ToString()
					};
					settings.Add(item);

					// Related-device settings are added before ToArray below, so they become part
					// of the same settings block.
					if (isCamera)
					{
						// Find related device id settings
						FindRelatedDeviceSettings(serverType, proxy, device, settings);
					}

					deviceSetting.setting = settings.ToArray();
					settingsList.Add(deviceSetting);

					// Find device specific PTZ settings
					if (isCamera)
					{						
						var devicePtzHwid = new DevicePtzHwid(deviceDefinition.Hwid.Type, i);
						// The cast holds because camera lists are built only from
						// recorderInfo.Cameras.
						var ptzDevicesSetting = GeneratePtzSettings((CameraInfo) device, devicePtzHwid);
						settingsList.Add(ptzDevicesSetting);
					}
				}
			}
        }

		/// <summary>
		/// Find related device setting values
		/// </summary>		
		/// <param name="serverType">Information about server supported features</param>
		/// <param name="proxy">Configuration info from the system</param>
		/// <param name="device">Device info object</param>
		/// <param name="settings">The list of shared setting values (used by Integration Studio) that will be modified to include Id settings</param>
		private static void FindRelatedDeviceSettings(ICPServerType serverType, ConfigurationInfo proxy, DeviceInfo device, List<settingType> settings)
		{
			// Default values
			var recorderInfo = proxy.Recorders[0];
			// Both related ids default to empty, so every camera carries both settings even when
			// no mapping exists.
			settingType microphoneId = new settingType
			{
				name = "RelatedMicrophoneID",
				value = String.Empty
			};
			settings.Add(microphoneId);
			settingType speakerId = new settingType
			{
				name = "RelatedSpeakerID",
				value = String.Empty
			};
			settings.Add(speakerId);

			// Overrides if related device id is found			
			foreach (var candidateDevice in proxy.DeviceMappings.Where(dm => device.DeviceId == dm.DeviceA || device.DeviceId == dm.DeviceB).ToList())
			{
				var relatedDeviceId = device.DeviceId == candidateDevice.DeviceA ? candidateDevice.DeviceB : candidateDevice.DeviceA;
				if (serverType.AreAudioInputsSupported() && recorderInfo.Microphones.Any(m => relatedDeviceId == m.DeviceId))
				{
					microphoneId.value = relatedDeviceId.ToString();
					// A mapped device identified as a microphone is not also checked as a speaker.
					continue;
				}
				if (serverType.AreAudioOutputsSupported() && recorderInfo.Speakers.Any(s => relatedDeviceId == s.DeviceId))
				{
					speakerId.value = relatedDeviceId.ToString();
				}
			}
		}

		/// <summary>
		/// Add detected hardware events is they are not available from driver definitions
		/// This is a workaround for ICP that does not have a well defined hardware event schema (yet)
		/// </summary>		
		/// <param name="definition">Device driver definition</param>
		/// <param name="eventsFound">Events found from ICP server discovery</param>
		/// <param name="serverType">Information about server supported features</param>
		private static void AddHardwareEvents(MainDefinition definition, EventTypeInfo[] eventsFound, ICPServerType serverType)
		{
			// Only adding hardware events if events are found and custom hardware events are supported			            
            if (!serverType.AreManualEventsSupported() && serverType.AreMotionEventsSupported())
                return;

			var events = new List<eventType>();
			if (definition.Base.hardware.events?.@event != null)
			{
				events = definition.Base.hardware.events.@event.ToList();
			}

			// Remove motion events if not supported
			if (!serverType.AreMotionEventsSupported())
			{
				// Matches are collected first and removed afterwards, because removing from the
				// list while enumerating it would throw.
				var motionEvents = new List<eventType>();
				foreach (var item in events)
				{
					if (item.GetReferenceGuid() == BuiltInEventTypes.EventIDs.MotionStartedDriver
					    || item.GetReferenceGuid() == BuiltInEventTypes.EventIDs.MotionStoppedDriver)
					{
						motionEvents.Add(item);
					}
				}
				foreach (var motionEvent in motionEvents)
				{
					events.Remove(motionEvent);
				}
			}

			var supportedEvents = new List<supportedeventType>();
			if(definition.Base.hardware.supportedevents != null)
			{
				supportedEvents = definition.Base.hardware.supportedevents.ToList();
			}

			// Add hardware events found
			if(eventsFound.Length > 0 && serverType.AreManualEventsSupported())
			{
				// The counter starts one below the current count, so ++counter numbers new events
				// after the existing ones. With three existing events the new ones get hwids 3, 4,
				// and so on. The count is taken after motion events are removed.
				int counter = events.Count - 1;
				foreach (var eventFound in eventsFound)
				{
					var eventType = new eventType();
					eventType.referenceid = eventFound.EventTypeId.ToString();
					// The internal name has spaces stripped. The display name keeps the original
					// text.
					eventType.name = eventFound.Name.Replace(" ", "");
					// A new display-name id is generated on every setup, so it differs between
					// setups of the same server.
					Guid displayNameReferenceId = Guid.NewGuid();
					eventType.displayname = new displaynameType();
					eventType.displayname.referenceid = displayNameReferenceId.ToString();
					eventType.displayname.Value = eventFound.Name;

					var supportedEvent = new supportedeventType();
					supportedEvent.eventreferenceid = eventType.referenceid;
					supportedEvents.Add(supportedEvent);

					// Add event capability fields that is required by IC here
					List<capabilityType> capabilities = new List<capabilityType>();
					var source = new capabilityType();
					source.type = "EventSourceType";
					source.name = "EventSource";
					capabilities.Add(source);
					var enabled = new capabilityType();
					enabled.type = "EventEnabledType";
					enabled.name = "EventEnabled";
					capabilities.Add(enabled);
					var userData = new capabilityType();
					userData.type = "EventUserDataType";
					userData.name = "EventUserData";
					capabilities.Add(userData);

					eventType.capabilities = new capabilitiesType();
					eventType.capabilities.capability = capabilities.ToArray();
					EventHwid eventHwid = new EventHwid(++counter);
					eventType.capabilities.hwid = eventHwid.Text;

					events.Add(eventType);
				}
			}

			// Setup new events and supported events
			if (definition.Base.hardware.events == null)
			{
				definition.Base.hardware.events = new eventsType();
			}
			// Both arrays are replaced as a whole. The lists began as copies of the existing
			// entries, so earlier entries are kept.
			definition.Base.hardware.events.@event = events.ToArray();
			definition.Base.hardware.supportedevents = supportedEvents.ToArray();
		}
		
		/// <summary>
		/// Generate ptz settings for cameras
		/// </summary>
		/// <param name="device">Camera info object</param>
		/// <param name="devicePtzHwid">Device specific ptz id</param>
		/// <returns>ptz settings for requested device specific id</returns>
		private static settingsType GeneratePtzSettings(CameraInfo device, DevicePtzHwid devicePtzHwid)
		{
			IList<settingType> ptzSettings = new List<settingType>();

			// When PTZ is disabled, an empty settings block is still returned for the PTZ hwid.
			if (device.PtzSettings.PtzEnabled)
			{
				var ptzEnabledSetting = new settingType
				{
					name = "PTZEnabled",
					value = "true"
				};
				ptzSettings.Add(ptzEnabledSetting);
				var ptzCenterOnPositionInViewSetting = new settingType
				{
					name = "PTZCenterOnPositionInView",
					value = device.PtzSettings.IsCenterOnPositionInViewSupported ? "true" : "false"
				};
				ptzSettings.Add(ptzCenterOnPositionInViewSetting);
				var ptzCenterAndZoomToRectangleSetting = new settingType
				{
					name = "PTZCenterAndZoomToRectangle",
					value = device.PtzSettings.IsPtzCenterAndZoomToRectangleSupported ? "true" : "false"
				};
				ptzSettings.Add(ptzCenterAndZoomToRectangleSetting);
				var ptzHomeSetting = new settingType
				{
					name = "PTZHomeSupport",
					value = device.PtzSettings.IsPtzHomeSupported ? "true" : "false"
				};
				ptzSettings.Add(ptzHomeSetting);
				var ptzDiagonalSetting = new settingType
				{
					name = "PTZDiagonalSupport",
					value = device.PtzSettings.IsPtzDiagonalSupported ? "true" : "false"
				};
				ptzSettings.Add(ptzDiagonalSetting);

				// The capability name is matched case-insensitively, and the first match is used.
				var panCapability = device.PtzSettings.Capabilities.FirstOrDefault(c => c.Name.Equals("pan", StringComparison.OrdinalIgnoreCase));
				if (panCapability != null)
				{
					var panSetting = new settingType
					{
						name = "pan",
						value = GeneratePtzSettingData(panCapability)
					};
					ptzSettings.Add(panSetting);
				}

				var tiltCapability = device.PtzSettings.Capabilities.FirstOrDefault(c => c.Name.Equals("tilt", StringComparison.OrdinalIgnoreCase));
				if (tiltCapability != null)
				{
					var tiltSetting = new settingType
					{
						name = "tilt",
						value = GeneratePtzSettingData(tiltCapability)
					};
					ptzSettings.Add(tiltSetting);
				}

				var zoomCapability = device.PtzSettings.Capabilities.FirstOrDefault(c => c.Name.Equals("zoom", StringComparison.OrdinalIgnoreCase));
				if (zoomCapability != null)
				{
					var zoomSetting = new settingType
					{
						name = "zoom",
						value = GeneratePtzSettingData(zoomCapability)
					};
					ptzSettings.Add(zoomSetting);
				}

				// We support only internal preset configuration
                var internalPreset = new settingType
				{
                    name = "PTZPresetConfiguration",
                    value = "<ptzpresets>" +
						"<presettype>both</presettype>" + 	// internal|absolute|combined|both
						// internal
						"<internal>" +
						"<isnumbered>false</isnumbered>" +
						"<minnumber>0</minnumber>" +
						"<maxnumber>1000</maxnumber>" +
						"<canloadfromdevice>true</canloadfromdevice>" +
						"<cansetpreset>false</cansetpreset>" +
						"<speedsupport>true</speedsupport>" +
						"</internal>" +
						// absolute
						"<absolute>" +
						"<canqueryposition>true</canqueryposition>" +
						"<speedsupport>true</speedsupport>" +
						"</absolute>" +
						"</ptzpresets>"
				};
				ptzSettings.Add(internalPreset);
			}

			return new settingsType
			{
				hwid = devicePtzHwid.Text,
				setting = ptzSettings.ToArray()
			};
		}

		/// <summary>
		/// Generate ptz setting data used for all ptz capabilities
		/// </summary>
		/// <param name="capability">Capability info from ptz settings</param>
		/// <returns></returns>
		private static string GeneratePtzSettingData(CapabilityInfo capability)
		{
			string absoluteSupport = "false";
			string relativeSupport = "false";
			// Absolute support implies relative support. Relative alone leaves absolute false.
			if (capability.Absolute)
			{
				absoluteSupport = "true";
				relativeSupport = "true";
			}
			else if (capability.Relative)
			{
				relativeSupport = "true";
			}
			// Invariant formatting keeps the XML text independent of the host culture.
			return String.Format(CultureInfo.InvariantCulture, "<control>" +
						"<absolutesupport>{0}</absolutesupport>" +
						"<relativesupport>{1}</relativesupport>" +
						"<stopsupport>true</stopsupport>" +
						"<startsupport>true</startsupport>" +
						"<automaticsupport>false</automaticsupport>" +
						"<speedsupport>true</speedsupport>" +
						"</control>", absoluteSupport, relativeSupport);		
		}
				
		/// <summary>
		/// Get information about current hardware - helpful information shown in Management Client if cannot connect
		/// </summary>
		public override string HardwareInformation
		{
			get
			{			
				string information = String.Empty;
				try
				{
					// The site id is tried first. The server id from system info is used only when
					// the site id is empty.
					Guid guid = VideoOS.ICPDriver.Configuration.SystemInfoUtil.GetSiteInfoId(Uri,
						ICPUtility.CreateCredentials(Uri, UserName, Password));
					if (guid == Guid.Empty)
					{
						// Fallback solution - re-using same function as List-Server driver to avoid 2 ways of resolving
						SystemInfoResult systemInfoResult =
							VideoOS.ICPDriver.Configuration.SystemInfoUtil.GetSystemInfoResult(Uri,
								ICPUtility.CreateCredentials(Uri, UserName, Password));
						if (systemInfoResult != null)
						{
							guid = systemInfoResult.ServerId;
						}
					}

					// An empty guid from both sources yields an empty string plus a warning.
					// Exceptions are rethrown after logging.
					if (guid != Guid.Empty)
					{
						information = guid.ToString().ToUpperInvariant();
					}
					else
					{
						LogWarning("ICPHardwareDriver.HardwareInformation(), Unable to get site ID");
					}
				}
				catch (Exception ex)
				{
					LogException("ICPHardwareDriver.HardwareInformation()", ex);
					throw;
				}
				return information;
			}
        }

		/// <summary>
		/// Return the cached definition. The implementation shall never request the definition
		/// from the device. Clients call this more often, and the intention is that it is in-memory presence
		/// that is responsible for the performance gain.
		/// Called by system from studio processing. Used in communication with the client.
		/// </summary>
		/// <returns></returns>
		public override string GetHardwareDefinitionXml()
		{
			return DefinitionAsXml;
		}

		/// <summary>
		/// Creates a Server service wrapper
		/// </summary>
		/// <returns>Server service wrapper</returns>
		internal ServerCommandServiceWrapper CreateServerCommandServiceWrapper()
		{
			var credentials = ICPUtility.CreateCredentials(Uri, UserName, Password);
			return new ServerCommandServiceWrapper(Uri, credentials);
		}

		/// <summary>
		/// Start communication
		/// </summary>
		public override void Start()
		{
			LogDebug("ICPHardwareDriver.Start()");
			base.Start();
			try
			{
				LoginInfo loginInfo = null;
				using (var client = CreateServerCommandServiceWrapper())
				{
					loginInfo = client.Login();
				}

				if (String.IsNullOrEmpty(loginInfo?.Token))
				{
					// Start carries on without a token. TokenChangedOrNull then schedules a retry
					// after 15 seconds.
					LogWarning("ICPHardwareDriver.Start(), Unable to login (automatic retry)");
				}
				lock (_tokenTimerLock)
				{
					// The timer is created with no due time. It does not fire until
					// TokenChangedOrNull below schedules the first refresh.
					_tokenTimer = new Timer(TokenTimerCallback);
				}
				TokenChangedOrNull(loginInfo);

				// Check if device driver supports Central feature
				if (_hasCentralSupport)
				{
					// Start Central events
					_centralProxyAgent = new CentralProxyAgent(this);
					// Handlers are attached before Start so that events and state changes raised
					// during start-up reach this driver.
					_centralProxyAgent.DeviceEvent += _centralProxyAgent_DeviceEvent;
					// Start listening to connection status changed events
					_centralProxyAgent.ConnectionStateChangedEvent += _centralProxyAgent_ConnectionStateChangedEvent;
					_centralProxyAgent.Start();
				}
				else
				{
					LogInfo("ICPHardwareDriver.Start(), Central Service not supported by remote system");
				}
			}
			catch (Exception ex)
			{
				LogException("ICPHardwareDriver.Start()", ex);
				throw;
			}
			LogDebug("ICPHardwareDriver.Start() - Done");
		}

		/// <summary>
		/// Set new login information
		/// </summary>
		/// <param name="loginInfo">Login information</param>
		private void TokenChangedOrNull(LoginInfo loginInfo)
		{
			var token = loginInfo?.Token;

			// Check login status
			if (String.IsNullOrEmpty(_token))
			{
				if (!String.IsNullOrEmpty(token))
				{
					LogInfo("ICPHardwareDriver.TokenChangedEvent(), Login succeded");
				}
			}
			else
			{
				if (String.IsNullOrEmpty(token))
				{
					LogWarning("ICPHardwareDriver.TokenChangedEvent(), Re-Login failed");
				}
				else
				{
					LogInfo("ICPHardwareDriver.TokenChangedEvent(), Re-Login succeded");
				}
			}

			// Setup next context timeout
			long nextTimeout = 15000L;
			// Without a token the 15000 ms default stands, so a failed login or refresh is retried
			// every 15 seconds.
			if (!String.IsNullOrEmpty(token))
			{
				// _token is only overwritten with a non-empty value. A failed refresh keeps the
				// previous token, and the next attempt refreshes with it.
				_token = token;
				// The next refresh is the later of "five minutes before expiry" and "60% of the
				// lifetime". With a 3600 s lifetime (3,600,000,000 µs) that is max(3,300,000,
				// 2,160,000) = 3,300,000 ms, i.e. 55 minutes. With a 600 s lifetime it is
				// max(300,000, 360,000) = 360,000 ms, so short lifetimes fall back to the 60%
				// rule.
				long contextTimeout = loginInfo.TimeToLive.MicroSeconds;
				// Re-login within 5 minutes
				long timeout1 = (contextTimeout / 1000L) - 300 * 1000L;
				// Re-login within 60% of context timeout
				long timeout2 = (long) ((contextTimeout / 1000L) * 0.6);
				// Taking the maximum keeps the delay positive for lifetimes under five minutes.
				// There timeout1 goes negative, but timeout2 stays at or above zero.
				nextTimeout = Math.Max(timeout1, timeout2);
			}

			lock (_tokenTimerLock)
			{
				// The period is -1, so the timer fires once. Each callback reschedules it through
				// this method. The lock and the null check keep Stop's dispose-and-null from
				// racing with this Change call.
				_tokenTimer?.Change(nextTimeout, -1 /*Timeout.Infinite*/);
			}
		}

		/// <summary>
		/// Timer logic
		/// </summary>
		/// <param name="state">Not used</param>
		private void TokenTimerCallback(object state)
		{
			// Refresh log-in token
			LoginInfo loginInfo = null;
			try
			{
				using (var client = CreateServerCommandServiceWrapper())
				{
					// The login is refreshed with the current token rather than starting a fresh
					// session. The result, success or null, goes through TokenChangedOrNull, which
					// also sets the next due time.
					loginInfo = client.Login(_token);
				}
			}
			catch (Exception ex)
			{
				LogException("ICPHardwareDriver.TokenTimerCallback()", ex);
			}

			TokenChangedOrNull(loginInfo);
		}

		/// <summary>
		/// Called from Central Service (or Central module) to inform about a change in the connection status
		/// </summary>
		private void _centralProxyAgent_ConnectionStateChangedEvent(object sender, ConnectionStateChangedEventArgs e)
		{
			switch(e.ConnectionState)
			{
				case ConnectState.Initial:
					// Do nothing for now, only technically needed if proxy is aborted in Start()
					break;
				case ConnectState.Connected:
					LogInfo("ICPHardwareDriver.ConnectionStateChangedEvent(), Succeded to connect to Central Service");
					break;
				case ConnectState.NotConnected:
					LogWarning("ICPHardwareDriver.ConnectionStateChangedEvent(), Failed to connect to Central Service (Automatic retry)");
					break;
				default:
					LogWarning("ICPHardwareDriver.ConnectionStateChangedEvent(), Unknown connection state");
					break;
			}
		}

		/// <summary>
		/// Stop communication
		/// </summary>
		public override void Stop()
		{
			LogDebug("ICPHardwareDriver.Stop()");
			base.Stop();
			try
			{
				// Stop and dispose Central proxy
				if (_centralProxyAgent != null)
				{
					// The agent is stopped before its handlers are detached, so events raised
					// while it shuts down are still handled.
					_centralProxyAgent.Stop();
					_centralProxyAgent.DeviceEvent -= _centralProxyAgent_DeviceEvent;
					_centralProxyAgent.ConnectionStateChangedEvent -=
						_centralProxyAgent_ConnectionStateChangedEvent;
					_centralProxyAgent = null;
				}

				LogInfo("ICPHardwareDriver.Stop() - Clearing existing token");

				// Disable automatic re-login
				lock (_tokenTimerLock)
				{
					// This is done under the same lock as TokenChangedOrNull, so a callback
					// already running cannot re-arm a disposed timer.
					_tokenTimer.Dispose();
					_tokenTimer = null;
				}

				// Always logout if login was successful (independent of the login status)
				using (var client = CreateServerCommandServiceWrapper())
				{
					client.Logout(_token);
				}
				// Clearing the token makes the next login in TokenChangedOrNull report "Login
				// succeded" rather than "Re-Login".
				_token = string.Empty;
			}
			catch (Exception ex)
			{
				LogException("ICPHardwareDriver.Stop()", ex);
				throw;
			}
			LogDebug("ICPHardwareDriver.Stop() - Done");
		}

		/// <summary>
		/// Query automatically logged-in user (IC 2017 R2 or newer)
		/// </summary>
		/// <returns>Login id of existing token</returns>
		public string QueryToken()
		{
			// The token is only handed out while the driver is not stopped. Otherwise callers get
			// ICPDriverStoppedException.
			if (driverState == InternalState.Stopped)
			{
				throw new ICPDriverStoppedException("Unable to query token while driver is stopped");
			}
			return _token;
		}

		/// <summary>
		/// Called from central service
		/// </summary>		
		private void _centralProxyAgent_DeviceEvent(object sender, DeviceEventArgs e)
		{
			RaiseHardwareEvents(e);
			// Hardware events go to the system first. After that, the raw device event is
			// forwarded to internal subscribers of DeviceEvent.
			DeviceEvent?.Invoke(this, e);
		}

		private void RaiseHardwareEvents(DeviceEventArgs e)
		{
			// The event's own time is carried as trigger-time metadata, rather than the time it is
			// received.
			EventMetaDataCollection metaData = ICPUtility.CreateTriggerTimeMetadata(e.Time);
			// Button and generic events are raised only when their GuidId was listed in
			// "supportedevents" at Load. Any other id is dropped.
			if (e.Device.DeviceType == DeviceType.Button || e.Device.DeviceType == DeviceType.GenericEvent)
			{
				if (_hardwareEvents.Contains(e.Device.GuidId))
				{
					OnHardwareDriverEvent(this,
						new DriverEventArgs(Id, new Guid(e.Device.GuidId), true, null, metaData));
				}
			}
			else if (e.Status == DeviceStatus.RunningOutOfDiskSpace)
			{
				// Inform system about monitoring
				OnHardwareDriverEvent(this,
					new DriverEventArgs(
						Id, 
						VideoOS.Common.Integration.Definition.BuiltInEventTypes.EventIDs.DiskSpaceLowDriver, 
						false, 
						null, 
						metaData));
			}
		}

        /// <summary>
        /// All hardware settings must be applied by sending them to the hardware. Most hardware/drivers does not allow
        /// several settings at a time. One at a time is left as the only solution then.
        /// Called from system e.g. when an offline device driver has been created and must be initialized with as much
        /// information as possible.
        /// The sub/child hardware drivers must not be loaded at this point. Only hardware setting are allowed to be used.
        /// </summary>
        /// <param name="settingsXml">Xml code in the DRARIVEL standard format for driver hardware settings schema</param>
        /// <returns>True = all settings applied with success. False = something went wrong, see log file.</returns>
        public override bool ApplyAllHardwareAndDeviceSettings(string settingsXml)
        {
            return false;
        }

		/// <summary>
		/// Retrieves the number that was assigned to this driver (stand alone) or driver family (if several drivers
		/// are packaged in one dll).
		/// </summary>
		public override int DriverNumber
		{
			get { return DriverIdNumber; }
		}

		/// <summary>
		/// Set custom XML cache for the underlying Integration Driver
		/// </summary>
		/// <param name="key">Unique key with information what to cache (by environment and target)</param>
		/// <param name="propertiesXml">Property based storage</param>
		/// <param name="definitionXml">IIntegrationDefinition.IDriverDefinition interface</param>
		public override bool SetXmlCache(string key, string propertiesXml, string definitionXml)
		{            
			return true;
		}
		#endregion
	}
}
