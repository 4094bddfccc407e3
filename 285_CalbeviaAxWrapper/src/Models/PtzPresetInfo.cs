/*
 * Describes a camera's PTZ preset, built from one of three sources: a server command service
 * camera and preset pair, a configuration preset, or a platform Item. The Guid ids reach COM as
 * strings.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using VideoOS.Platform.SDK.Config;

namespace Calbevia.AxWrapper.Models
{
	/// <summary>
	/// A PTZ preset of a camera.
	/// </summary>
	[ComVisible(true)]
	[Guid("2f7b6e93-8d4a-4c15-b3e0-9a1c7d5f4b68")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IPtzPresetInfo))]
	[DataContract]
	public class PtzPresetInfo : DeviceInfo, IPtzPresetInfo
	{
		public PtzPresetInfo()
			: base(VideoOS.Platform.Kind.Preset)
		{
		}

		/// <summary>
		/// A preset of the camera's PTZ settings as the server command service describes them.
		/// </summary>
		internal PtzPresetInfo(VideoOS.Platform.SDK.Proxy.Server.CameraInfo camera, VideoOS.Platform.SDK.Proxy.Server.PresetInfo preset)
			: this()
		{
			// The service preset has a single id, so it serves as both Id and DeviceId; the
			// hardware, recorder and camera ids come from the camera description instead.
			Id = preset.Id;
			DeviceId = preset.Id;
			Name = preset.Name;
			HardwareId = camera.HardwareId;
			RecorderId = camera.RecorderId;
			CameraId = camera.DeviceId;
			SoapItem = preset;
		}

		internal PtzPresetInfo(CalbeviaSession session, ICamera camera, Preset preset)
			: base(VideoOS.Platform.Kind.Preset, session, camera, preset.Guid, preset.Name, null, preset)
		{
		}

		/// <summary>
		/// Only the item's FQID object id and its name reach the base, with no configuration
		/// object. The Item itself is kept in SdkItem.
		/// </summary>
		internal PtzPresetInfo(CalbeviaSession session, ICamera camera, VideoOS.Platform.Item item)
			: base(VideoOS.Platform.Kind.Preset, session, camera, item.FQID.ObjectId, item.Name, null, null)
		{
			SdkItem = item;
		}

		string IPtzPresetInfo.CameraId
		{
			get { return GuidHelper.ToString(CameraId); }
		}

		string IPtzPresetInfo.Id
		{
			get { return GuidHelper.ToString(Id); }
		}

		string IPtzPresetInfo.Kind
		{
			get { return GuidHelper.ToString(Kind); }
		}

		string IPtzPresetInfo.DeviceId
		{
			get { return GuidHelper.ToString(DeviceId); }
		}

		string IPtzPresetInfo.HardwareId
		{
			get { return GuidHelper.ToString(HardwareId); }
		}

		string IPtzPresetInfo.RecorderId
		{
			get { return GuidHelper.ToString(RecorderId); }
		}
	}
}
