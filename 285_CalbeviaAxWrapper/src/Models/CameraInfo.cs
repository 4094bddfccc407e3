/*
 * Builds a COM-visible, data-contract camera description from one of two SDK sources: a server
 * proxy camera record, or a configuration camera read through a session. The configuration path
 * fills identity and feature flags and, on corporate servers, searches camera groups breadth-first
 * for the group that holds the camera. It then builds the microphone, speaker, event, output and
 * preset objects. Recorder configuration is used last, to fill a missing hardware id and to gather
 * the inputs and outputs that share it. The explicit interface members expose Guid ids as strings
 * and the child objects through their interfaces.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Calbevia.AxWrapper.Extensions;
using Calbevia.AxWrapper.ServerCommand;

namespace Calbevia.AxWrapper.Models
{
	#region Concrete Type

	/// <summary>
	/// Calbevia MeltaLio camera management and access wrapper object.
	/// </summary>
	[ComVisible(true)]
	[Guid("da177d9a-b227-4be3-a610-2f475f35be8e")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(ICameraInfo))]
	[DataContract]
	public class CameraInfo : DeviceInfo, ICameraInfo
	{
		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="CameraInfo" /> class.
		/// </summary>
		public CameraInfo()
			: base(VideoOS.Platform.Kind.Camera)
		{
		}

		/// <summary>
		/// Proxy-record path: Id and DeviceId both take the device id, and PtzPresets is built only
		/// when PTZ settings exist, so otherwise it stays null.
		/// </summary>
		internal CameraInfo(VideoOS.Platform.SDK.Proxy.Server.CameraInfo camera)
			: this()
		{
			Name = camera.Name;

			Id = camera.DeviceId;
			DeviceId = camera.DeviceId;
			HardwareId = camera.HardwareId;
			RecorderId = camera.RecorderId;
			SoapItem = camera;

			Browsable = camera.BrowsableStream;
			// Missing lens or Ipix settings count as disabled rather than being dereferenced.
			HasPanoramicLens = camera.PanoramicLensSettings != null && camera.PanoramicLensSettings.PanoramicLensEnabled;
			IpixEnabled = camera.IpixSettings != null && camera.IpixSettings.IpixEnabled;

			var ptz = camera.PtzSettings;
			if(ptz != null)
			{
				PtzEnabled = ptz.PtzEnabled;
				PtzPresets = new PtzPresetCollection(ptz.Presets.Select((VideoOS.Platform.SDK.Proxy.Server.PresetInfo preset) => new PtzPresetInfo(camera, preset)));
			}
		}

		/// <summary>
		/// Configuration path: the session configuration is cast directly to SDKConfiguration, so
		/// any other configuration type throws InvalidCastException.
		/// </summary>
		internal CameraInfo(CalbeviaSession session, VideoOS.Platform.SDK.Config.ICamera camera)
			: this()
		{
			var cameraSystemInfo = camera.SystemInfo; // unused

			var recorder = camera.Recorder;
			// ConfigurationInfo is read from this result with no check, so the recorder's server
			// must be known to the configuration.
			var recorderSystemInfo = ((VideoOS.Platform.SDK.Platform.SDKConfiguration) session.ApiUserContext.Configuration).FindSystemInfo(camera.Recorder.ServerId, false);
			var cameraSystemInfo2 = camera.SystemInfo;
			var recorderConfigurationInfo = recorderSystemInfo.ConfigurationInfo;

			Id = camera.Guid;
			Name = camera.Name;

			DeviceId = camera.Guid;
			RecorderId = recorder.Guid;
			SdkConfig = camera;
			// SdkItem may be null, and whether it is decides below where the presets come from.
			SdkItem = session.TryGetItem(Id);

			Browsable = camera.Browsable;
			HasPanoramicLens = camera.PanoramicLens != null && camera.PanoramicLens.PanoramicLensEnabled;
			IpixEnabled = camera.IpixEnabled;
			PtzEnabled = camera.PtzSettings != null && camera.PtzSettings.PtzEnabled;

			// Only corporate servers get a group lookup; otherwise CameraGroupId stays Guid.Empty
			// and CameraGroupName stays null.
			if(session.ServerInfo.IsCorporate)
			{
				// Each group id is recorded when first dequeued, so a group reached twice is
				// checked once and cycles end. Example: top-level groups A and B, where B has a
				// child C holding the camera: A fails, B fails and enqueues C, then C matches and
				// the loop breaks.
				var checkedGroupIds = new System.Collections.Generic.HashSet<Guid>();

				var parentCameraGroups = new System.Collections.Generic.Queue<VideoOS.Platform.SDK.Interface.ICameraGroupInfo>(recorderConfigurationInfo.CameraGroups);

				while(parentCameraGroups.Count > 0)
				{
					var parentCameraGroup = parentCameraGroups.Dequeue();

					if(checkedGroupIds.Add(parentCameraGroup.GroupId))
					{

						if(parentCameraGroup.Cameras.Contains(camera.Guid))
						{
							CameraGroupId = parentCameraGroup.GroupId;
							CameraGroupName = parentCameraGroup.Name;
							break;
						}

						if(parentCameraGroup.CameraGroups != null)
						{
							foreach(var childGroup in from grp in parentCameraGroup.CameraGroups
																				where !checkedGroupIds.Contains(grp.GroupId)
																				select grp)
							{
								parentCameraGroups.Enqueue(childGroup);
							}
						}
					}
				}
			}


			if(camera.Microphone != null)
			{
				Microphone = new MicrophoneInfo(session, camera, camera.Microphone);
			}

			if(camera.Speaker != null)
			{
				Speaker = new SpeakerInfo(session, camera, camera.Speaker);
			}

			if(camera.Events != null)
			{
				// Only camera events are kept, and events of type "Output" (compared
				// case-insensitively) are dropped.
				Events = new EventCollection(from _event in camera.Events
																		 where _event.IsCameraEvent && !_event.EventType.Equals("Output", StringComparison.InvariantCultureIgnoreCase)
																		 select new EventInfo(session, camera, _event)
				);
			}

			if(camera.Outputs != null)
			{
				var outputs = new OutputCollection();
				foreach(var output in camera.Outputs)
				{
					// Null entries in the configured output list are skipped.
					if(output != null)
					{
						outputs.Add(new OutputInfo(session, camera, output));
					}
				}

				Outputs = outputs;
			}

			// When the platform item was found, presets are its children of Kind.Preset; the
			// configured preset list is used only without the item, so PtzPresets stays null if
			// neither source exists.
			if(SdkItem != null)
			{
				System.Collections.Generic.List<VideoOS.Platform.Item> children = null;

				children = SdkItem.GetChildren();
				if(children != null)
					PtzPresets = new PtzPresetCollection(
						from node in children
						where node != null && node.FQID.Kind == VideoOS.Platform.Kind.Preset
						select new PtzPresetInfo(session, camera, item: node));
			}
			else if(camera.Presets != null)
			{
				PtzPresets = new PtzPresetCollection(
					from preset in camera.Presets
					select new PtzPresetInfo(session, camera, preset));
			}

			// If no recorder entry matches RecorderId, HardwareId, Inputs and the fallback outputs
			// are left unchanged.
			var recorderInfo = recorderConfigurationInfo.Recorders.FirstOrDefault(rec => rec.RecorderId == RecorderId);
			VideoOS.Platform.SDK.Interface.ICameraInfo recCamera = null;
			if(recorderInfo != null)
				recCamera = recorderInfo.Cameras.FirstOrDefault((VideoOS.Platform.SDK.Interface.ICameraInfo cam) => cam.DeviceId == DeviceId);

			// HardwareId is not assigned earlier in this constructor, so it is taken from the
			// recorder's camera entry with the same DeviceId.
			if(recCamera != null && HardwareId == Guid.Empty && DeviceId != Guid.Empty)
				HardwareId = recCamera.HardwareId;

			// Inputs and outputs are matched to the camera by shared hardware id; recorder outputs
			// replace Outputs only when the camera's own list gave none.
			if(recorderInfo != null && HardwareId != Guid.Empty)
			{
				if(recorderInfo.Inputs != null)
					Inputs = new InputCollection(from input in recorderInfo.Inputs
																			 where input.HardwareId == this.HardwareId
																			 select new InputInfo(session, camera, input));

				if(recorderInfo.Outputs != null)
					if(Outputs == null || Outputs.Count == 0)
						Outputs = new OutputCollection(from output in recorderInfo.Outputs
																					 where output.HardwareId == this.HardwareId
																					 select new OutputInfo(session, camera, output));
			}
		}

		#endregion Ctor

		#region Properties

		[DataMember]
		public Guid CameraGroupId { get; protected set; }

		[DataMember]
		public String CameraGroupName { get; protected set; }

		[DataMember]
		public Boolean Browsable { get; protected set; }

		[DataMember]
		public Boolean HasPanoramicLens { get; protected set; }

		[DataMember]
		public Boolean IpixEnabled { get; protected set; }

		[DataMember]
		public Boolean PtzEnabled { get; protected set; }

		[DataMember(EmitDefaultValue = false)]
		public MicrophoneInfo Microphone { get; protected set; }

		[DataMember(EmitDefaultValue = false)]
		public SpeakerInfo Speaker { get; protected set; }

		[DataMember(EmitDefaultValue = false)]
		public EventCollection Events { get; protected set; }

		[DataMember(EmitDefaultValue = false)]
		public InputCollection Inputs { get; protected set; }

		[DataMember(EmitDefaultValue = false)]
		public OutputCollection Outputs { get; protected set; }

		[DataMember(EmitDefaultValue = false)]
		public PtzPresetCollection PtzPresets { get; protected set; }

		#endregion Properties

		/// <summary>
		/// Child objects and collections are copied by reference, so both instances share them
		/// afterwards; CameraGroupId and CameraGroupName are not copied here.
		/// </summary>
		public virtual void CopyFrom(CameraInfo source)
		{
			base.CopyFrom((DeviceInfo) source);

			Browsable = source.Browsable;
			HasPanoramicLens = source.HasPanoramicLens;
			IpixEnabled = source.IpixEnabled;
			PtzEnabled = source.PtzEnabled;
			Microphone = source.Microphone;
			Speaker = source.Speaker;
			Events = source.Events;
			Inputs = source.Inputs;
			Outputs = source.Outputs;
			PtzPresets = source.PtzPresets;
		}

		/// <summary>
		/// Returns the first preset whose id matches, or null; PtzPresets must be non-null.
		/// </summary>
		public PtzPresetInfo GetPresetById(Guid guid)
		{
			foreach(var preset in PtzPresets)
				if(preset.Id == guid) return preset;

			return null;
		}

		/// <summary>
		/// The name comparison is ordinal and case-sensitive, and the first match wins.
		/// </summary>
		public PtzPresetInfo GetPresetByName(String presetName)
		{
			foreach(var preset in PtzPresets)
				if(preset.Name == presetName) return preset;

			return null;
		}

		/// <summary>
		/// If SdkConfig is not a configuration camera, for example after the proxy-record
		/// constructor, the camera is looked up by Id among the recorder's configured cameras and
		/// stored in SdkConfig, so later calls skip the lookup.
		/// </summary>
		internal VideoOS.Platform.SDK.Config.ISystemInfo GetSystemInfo(CalbeviaSession session)
		{
			VideoOS.Platform.SDK.Config.ISystemInfo sysInfo = null;
			if(SdkConfig is VideoOS.Platform.SDK.Config.ICamera)
				sysInfo = ((VideoOS.Platform.SDK.Config.ICamera) SdkConfig).SystemInfo;
			else
			{
				var camList = session.GetRecorderById(RecorderId).SdkConfig.Cameras;
				var cam = camList[Id];
				SdkConfig = cam;
				sysInfo = cam.SystemInfo;
			}

			return sysInfo;
		}

		#region ICameraInfo Members

		/// <summary>
		/// COM callers get each Guid as a string through GuidHelper rather than as a Guid value.
		/// </summary>
		string ICameraInfo.Id
		{
			get { return GuidHelper.ToString(Id); }
		}

		string ICameraInfo.Kind
		{
			get { return GuidHelper.ToString(Kind); }
		}

		String ICameraInfo.DeviceId
		{
			get { return GuidHelper.ToString(DeviceId); }
		}

		String ICameraInfo.HardwareId
		{
			get { return GuidHelper.ToString(HardwareId); }
		}

		String ICameraInfo.RecorderId
		{
			get { return GuidHelper.ToString(RecorderId); }
		}

		String ICameraInfo.CameraGroupId
		{
			get { return GuidHelper.ToString(CameraGroupId); }
		}

		IMicrophoneInfo ICameraInfo.Microphone
		{
			get { return Microphone; }
		}

		ISpeakerInfo ICameraInfo.Speaker
		{
			get { return Speaker; }
		}

		IEventCollection ICameraInfo.Events
		{
			get { return Events; }
		}

		IInputCollection ICameraInfo.Inputs
		{
			get { return Inputs; }
		}

		IOutputCollection ICameraInfo.Outputs
		{
			get { return Outputs; }
		}

		IPtzPresetCollection ICameraInfo.PtzPresets
		{
			get { return PtzPresets; }
		}

		#endregion ICameraInfo Members
	}

	#endregion Concrete Type
}
