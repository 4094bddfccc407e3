using System;
using System.Collections;
using VideoOS.Shared.CommandHandling;

namespace VideoOS.Shared.Commands
{
	/// <summary>
	/// Create HardwareSetupInformationCommand object with the given recorder ID, uri, username, password and
	/// product ID (vendor product ID), then send the command to a recorderCommand target.
	/// 
	/// Command recorderCommand
	/// CommandData generic Command-data with required attribute: "Command" = "HardwareSetupInformation"
	/// Response: HardwareSetupformationResponse with data:
	///    HardwareId    The hardware ID of the hardware object within the recorder
	///    DriverId      The driver ID
	///    DefinitionXml The XML definition file for the driver
	///    SettingsXml   The settings in the recorder for the hardware object as known by the recorder
	///    
	///    For each device associated with this hardware object (enabled or not):
	///    DeviceId      The ID of the device
	///    DriverId      The ID of the driver
	///    DeviceType    The type of device (basically jpeg, mpeg, layout, camera)
	///    SettingsXml   The settings in the recorder for the device as known by the recorder
	///    PresetsXml    The presets XML for the device from driver
	/// </summary>
	/// <code>
	/// Ex.: HardwareSetupInformationResponse
	/// <?xml version="1.0"?>
	/// <hwDevice> 
	///   <HardwareId>da2f8270-9f68-4f28-b6c8-11cb3a9dcec0</HardwareId> 
	///   <DriverId>f459fdb1-301c-4374-8a80-e526cf8a00bc</DriverId> 
	///   <DefinitionXml><![CDATA[<config> <Camera> <Password>@PROMPTPWD@</Password> <ImageParams> <MaxResHorizontal>720</MaxResHorizontal> <MaxResVertical>480</MaxResVertical> <MaxResDivider>2,4,8,16</MaxResDivider> <MaxFrameRate>25</MaxFrameRate> <MaxJPEGQuality>100</MaxJPEGQuality> <MaxMPEG4Quality>31</MaxMPEG4Quality> <MaxH263Quality>31</MaxH263Quality> <MaxMPEG1Quality>31</MaxMPEG1Quality> </ImageParams> <Camera_Options> </Camera_Options> <Control_Options> </Control_Options> <Privacy_Mask_Areas> </Privacy_Mask_Areas> <Camera_Parameters> <Brightness Script_Name="Brightness" ID="1"> <MinValue>0</MinValue> <MaxValue>100</MaxValue> <DefaultValue>50</DefaultValue> </Brightness>] 
	///   </DefinitionXml> 
	///   <SettingsXml> 
	///   <settings> 
	///     <CameraName>Bullet Cam AXIS-207MW-35hr</CameraName> 
	///     <IPAddress>192.168.1.145</IPAddress> 
	///     <ImageHeight>480</ImageHeight> 
	///     <ImageWidth>720</ImageWidth> 
	///     <Password /> 
	///     <Quality>31</Quality> 
	///     <Framerate>5</Framerate> 
	///     <MediaType>JPEG</MediaType> <ImageEncoding>MPEG4</ImageEncoding> 
	///   </settings> 
	///   </SettingsXml> 
	///   <vendorProductId>AXIS-207MW-35hr</vendorProductId> 
	///   <hwDevice> 
	///     <DeviceId>0a59dcac-8e0a-622b-1425-2b0e52b26d64</DeviceId> 
	///     <DriverId>f459fdb1-301c-4374-8a80-e526cf8a00bc</DriverId> 
	///     <DeviceType>mpeg</DeviceType> 
	///     <SettingsXml> 
	///     <settings> 
	///       <Password /> 
	///       <Enabled>true</Enabled> 
	///       <DeviceIndex>1</DeviceIndex> 
	///       <ImageWidth>720</ImageWidth> 
	///       <ImageHeight>480</ImageHeight> 
	///       <Quality>31</Quality> 
	///       <Framerate>5</Framerate> 
	///       <MulticastIPAddress>0.0.0.0</MulticastIPAddress> 
	///       <MulticastPortNumber>0</MulticastPortNumber> 
	///       <MulticastTimeToLive>0</MulticastTimeToLive> 
	///       <MulticastEnabled>false</MulticastEnabled> 
	///       </settings> 
	///     </SettingsXml> 
	///    <PresetsXml /> 
	///    </hwDevice> 
	///    <hwDevice> 
	///      <DeviceId>0a59dcad-8e0a-622b-1425-2b0e52b26d64</DeviceId> 
	///      <DriverId>f459fdb1-301c-4374-8a80-e526cf8a00bc</DriverId> 
	///      <DeviceType>mpeg</DeviceType> 
	///      <SettingsXml> 
	///      <settings> 
	///      <Password /> 
	///      <Enabled>true</Enabled> 
	///      <DeviceIndex>2</DeviceIndex> 
	///      <ImageWidth>720</ImageWidth> 
	///      <ImageHeight>480</ImageHeight> 
	///      <Quality>31</Quality> 
	///      <Framerate>5</Framerate> 
	///      <MulticastIPAddress>0.0.0.0</MulticastIPAddress> 
	///      <MulticastPortNumber>0</MulticastPortNumber> 
	///      <MulticastTimeToLive>0</MulticastTimeToLive> 
	///      <MulticastEnabled>false</MulticastEnabled> 
	///      </settings> 
	///      </SettingsXml> 
	///      <PresetsXml /> 
	///    </hwDevice> 
	///    <hwDevice> 
	///      <DeviceId>0a59dcae-8e0a-622b-1425-2b0e52b26d64</DeviceId> 
	///      <DriverId>f459fdb1-301c-4374-8a80-e526cf8a00bc</DriverId> 
	///      <DeviceType>jpeg</DeviceType> 
	///      <SettingsXml> 
	///      <settings> 
	///      <Password /> 
	///      <Enabled>false</Enabled> 
	///      <DeviceIndex>3</DeviceIndex> 
	///      <ImageWidth>720</ImageWidth> 
	///      <ImageHeight>480</ImageHeight> 
	///      <Quality>31</Quality> 
	///      <Framerate>5</Framerate> 
	///      <MulticastIPAddress>0.0.0.0</MulticastIPAddress> 
	///      <MulticastPortNumber>0</MulticastPortNumber> 
	///      <MulticastTimeToLive>0</MulticastTimeToLive> 
	///      <MulticastEnabled>false</MulticastEnabled> 
	///      </settings> 
	///      </SettingsXml> 
	///      <PresetsXml /> 
	///    </hwDevice> 
	/// </hwDevice>
	/// </code>
	[Serializable]
	public class HardwareSetupInformationCommand : Command
	{
		/// <summary>
		/// All five values are kept as given, with no null or format checks, and all are serialized
		/// with the command, the password included.
		/// </summary>
		private Guid recorderId;
		private Uri uri;
		private string username;
		private string password;
		private string productId;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="recorderId"></param>
		/// <param name="uri"></param>
		/// <param name="username"></param>
		/// <param name="password"></param>
		/// <param name="productId"></param>
		public HardwareSetupInformationCommand(Guid recorderId, Uri uri, string username, string password, string productId)
		{
			this.recorderId = recorderId;
			this.uri = uri;
			this.username = username;
			this.password = password;
			this.productId = productId;
		}
		/// <summary>
		/// Returns the recorder ID
		/// </summary>
		public Guid RecorderId
		{
			get { return recorderId; }
		}

		/// <summary>
		/// Returns the URI
		/// </summary>
		public Uri Uri
		{
			get { return uri; }
		}
		/// <summary>
		/// Returns the username
		/// </summary>
		public string Username
		{
			get { return username; }
		}

		/// <summary>
		/// Returns the password
		/// </summary>
		public string Passsword
		{
			get { return password; }
		}

		/// <summary>
		/// Returns the product ID
		/// </summary>
		public string ProductId
		{
			get { return productId; }
		}
	}

	/// <summary>
	/// Create HardwareSetupformationResponse object with the given HardwareSetupInformation. The response will
	/// be sent to the handler of the HardwareSetupInformationCommand.
	/// </summary>
	/// <see cref="HardwareSetupInformationCommand"/>
	[Serializable]
	public class HardwareSetupformationResponse: Response
	{
		/// <summary>
		/// Kept as given; the constructor does not reject null.
		/// </summary>
		private HardwareSetupInformation hardwareSetupInformation;
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="hardwareSetupInformation"></param>
		public HardwareSetupformationResponse(HardwareSetupInformation hardwareSetupInformation)
		{
			this.hardwareSetupInformation = hardwareSetupInformation;
		}

		/// <summary>
		/// Returns the HardwareSetupInformation
		/// </summary>
		public HardwareSetupInformation HardwareSetupInformation
		{
			get { return hardwareSetupInformation; }
		}
	}

	/// <summary>
	/// Contains the setup information specific to a hw object, as well as any number of devices associated with
	/// this hw object.
	/// </summary>
	/// <seealso cref="DeviceSetupInformation"/>
	[Serializable]
	public class HardwareSetupInformation 
	{
		/// <summary>
		/// One instance per hardware object. The constructor takes no devices, so the device list
		/// starts empty and is filled through DeviceSetupInformations.
		/// </summary>
		private Guid hardwareId;
		private Guid driverId;
		/// <summary>
		/// Both XML strings are carried as raw text; nothing here parses them or checks that they
		/// are well formed.
		/// </summary>
		private String definitionXml;
		private String settingsXml;
		private string vendorProductId;
		/// <summary>
		/// Created inline, so DeviceSetupInformations is never null and always returns this same
		/// collection.
		/// </summary>
		private DeviceSetupInformationCollection deviceSetupInformations = new DeviceSetupInformationCollection();

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="hardwareId"></param>
		/// <param name="driverId"></param>
		/// <param name="definitionXml"></param>
		/// <param name="settingsXml"></param>
		/// <param name="vendorProductId"></param>
		public HardwareSetupInformation(Guid hardwareId, Guid driverId, string definitionXml, string settingsXml, string vendorProductId)
		{
			this.hardwareId = hardwareId;
			this.driverId = driverId;
			this.definitionXml = definitionXml;
			this.settingsXml = settingsXml;
			this.vendorProductId = vendorProductId;
		}

		/// <summary>
		/// Returns hardware ID
		/// </summary>
		public Guid HardwareId
		{
			get { return hardwareId; }
		}

		/// <summary>
		/// Returns driver ID
		/// </summary>
		public Guid DriverId
		{
			get { return driverId; }
		}

		/// <summary>
		/// Returns the definition XML
		/// </summary>
		public String DefinitionXml
		{
			get { return definitionXml; }
		}

		/// <summary>
		/// Returns the settings
		/// </summary>
		public String SettingsXml
		{
			get { return settingsXml; }
		}

		/// <summary>
		/// Returns the vendor product ID
		/// </summary>
		public string VendorProductId
		{
			get { return vendorProductId; }
		}

		/// <summary>
		/// Returns a collection of DeviceSetupInformation.
		/// </summary>
		public DeviceSetupInformationCollection DeviceSetupInformations
		{
			// There is no setter, so callers add devices to this shared instance rather than
			// replacing it.
			get { return deviceSetupInformations; }
		}
	}

	/// <summary>
	/// Contains setup information specific to a device within a hw object.  Each hw object may contain a set of
	/// DeviceSetupInformation within the HardwareSetupInformation.
	/// </summary>
	/// <seealso cref="HardwareSetupInformation"/>
	[Serializable]
	public class DeviceSetupInformation 
	{
		/// <summary>
		/// One entry per device of the hardware object, whether enabled or not.
		/// </summary>
		private Guid deviceId;
		private Guid driverId;
		private string deviceType;
		private String settingsXml;
		/// <summary>
		/// The constructor always overwrites this "", so PresetsXml is null when null is passed in.
		/// </summary>
		private String presetsXml = "";

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="deviceId"></param>
		/// <param name="driverId"></param>
		/// <param name="deviceType"></param>
		/// <param name="settingsXml"></param>
		/// <param name="presetsXml"></param>
		public DeviceSetupInformation(Guid deviceId, Guid driverId, string deviceType, string settingsXml, string presetsXml)
		{
			// Equals is not overridden, so Contains, IndexOf and Remove in the collection match by
			// reference, not by equal IDs; Remove throws ArgumentException for a value that is not
			// present.
			this.deviceId = deviceId;
			this.driverId = driverId;
			this.deviceType = deviceType;
			this.settingsXml = settingsXml;
			this.presetsXml = presetsXml;
		}

		/// <summary>
		/// Returns the device ID
		/// </summary>
		public Guid DeviceId
		{
			get { return deviceId; }
		}

		/// <summary>
		/// Returns the driver ID.  This is often the same as for the hardware object - but not necessarily.
		/// One harddriver object may support device objects of differing definitions.
		/// </summary>
		public Guid DriverId
		{
			get { return driverId; }
		}

		/// <summary>
		/// Returns the device type.  Currently jpeg, mpeg, layout, camera, microphone, speaker, metadata.
		/// </summary>
		public string DeviceType
		{
			// Returned exactly as given, with no trimming, unlike DeviceGroup.DeviceType.
			get { return deviceType; }
		}

		/// <summary>
		/// Get device settings as returned by the recorder.
		/// </summary>
		public String SettingsXml
		{
			get { return settingsXml; }
		}

		/// <summary>
		/// Get the device presets.
		/// </summary>
		public String PresetsXml
		{
			get { return presetsXml; }
		}
	}

	/// <summary>
	/// A collection class for DeviceSetupInformation.
	/// </summary>
	/// <seealso cref="DeviceSetupInformation"/>
	[Serializable]
	public class DeviceSetupInformationCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Returns a syncroot to enable syncronized access.
		/// </summary>
		public virtual object SyncRoot
		{
			// The collection does no locking itself; callers that share it must lock on this
			// object.
			get { return this.InnerList.SyncRoot; }
		}

		/// <summary>
		/// Returns the DeviceSetupInformation at the given index.
		/// </summary>
		public DeviceSetupInformation this[int index]
		{
			// An index outside 0 to Count-1 throws ArgumentOutOfRangeException. The setter goes
			// through List, so OnValidate checks the new value.
			get {  return ((DeviceSetupInformation)(List[index]));   }
			set {  List[index] = value;  }
		}

		/// <summary>
		/// Adds a DeviceSetupInformation object to the collection.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public int Add(DeviceSetupInformation value) { return List.Add(value); }

		/// <summary>
		/// Adds a list of DeviceSetupInformation objects to the collection.
		/// </summary>
		/// <param name="values"></param>
		public void AddRange(DeviceSetupInformation[] values) { this.InnerList.AddRange(values); }

		/// <summary>
		/// Returns the index of a given DeviceSetupInformation, or -1 if not found.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public int IndexOf(DeviceSetupInformation value) { return List.IndexOf(value); }

		/// <summary>
		/// Inserts a value at a given index within the collection.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		public void Insert(int index, DeviceSetupInformation value) {  List.Insert(index, value);  }
		/// <summary>
		/// Removes a DeviceSetupInformation from the collection.
		/// </summary>
		/// <param name="value"></param>
		public void Remove(DeviceSetupInformation value) { List.Remove(value); }
		/// <summary>
		/// Checks if the given DeviceSetupInformation exist in the collection.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public bool Contains(DeviceSetupInformation value) { return List.Contains(value); }

		/// <summary>
		/// Called on each DeviceSetupInformation addition to the collection.
		/// </summary>
		/// <param name="value"></param>
		/// <exception cref="ArgumentException"></exception>
		protected override void OnValidate(Object value)
		{
			// The base call rejects null with ArgumentNullException before GetType runs below.
			base.OnValidate(value);
			// This is an exact type match, so subclasses are rejected too. It runs for Add,
			// Insert, Remove and the indexer setter, but not for AddRange, which writes InnerList
			// directly.
			if (value.GetType() != typeof(DeviceSetupInformation))
				throw new ArgumentException("value must be of type DeviceSetupInformation.", "value");
		}
	}
}
