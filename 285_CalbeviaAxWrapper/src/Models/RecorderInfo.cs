/*
 * Describes a recording server as a ServerInfo whose ServerType always includes Recorder. It is
 * filled from either the SDK configuration's recorder or the server command service's description.
 * Both paths run the parameterless constructor first, then hand the web server address to SetUrl.
 * The source object is kept in SdkConfig or SoapItem, and JSON skips both.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using VideoOS.Platform;

namespace Calbevia.AxWrapper.Models
{
	/// <summary>
	/// A recording server: where its image server listens (a <see cref="ServerInfo"/>) and the device
	/// it is in the server's configuration.
	/// </summary>
	[ComVisible(true)]
	[Guid("0c7e49a2-7d35-4f0b-bb52-8a8e1f3c6d90")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IRecorderInfo))]
	[DataContract]
	public class RecorderInfo : ServerInfo, IRecorderInfo
	{
		public RecorderInfo()
			: base(VideoOS.Platform.Kind.Server)
		{
			ServerType = ServerType.Recorder;
		}

		/// <summary>
		/// A recorder of the SDK's configuration; its server id tells an Enterprise recorder from a
		/// Corporate one.
		/// </summary>
		internal RecorderInfo(VideoOS.Platform.SDK.Config.IRecorder recorder)
			: this()
		{
			Id = recorder.Guid;
			Name = recorder.Name;
			HostName = recorder.HostName;
			Port = recorder.Port;
			SetUrl(recorder.WebServerUri);
			// The |= keeps the Recorder flag set by the parameterless constructor and adds either
			// Enterprise or Corporate.
			ServerType |= recorder.ServerId.ServerType == ServerId.EnterpriseServerType ? ServerType.Enterprise : ServerType.Corporate;
			SdkConfig = recorder;
		}

		/// <summary>
		/// A recorder as the server command service describes it.
		/// </summary>
		internal RecorderInfo(VideoOS.Platform.SDK.Proxy.Server.RecorderInfo recorder)
			: this()
		{
			Id = recorder.RecorderId;
			Name = recorder.Name;
			HostName = recorder.HostName;
			Uri webServerUri;
			// An address that is missing or not absolute is skipped, which leaves Url,
			// SecureConnection and Port at their defaults.
			if (Uri.TryCreate(recorder.WebServerUri, UriKind.Absolute, out webServerUri))
				SetUrl(webServerUri);
			SoapItem = recorder;
		}

		[DataMember]
		public String MediaPath { get; set; }

		[JsonIgnore]
		internal VideoOS.Platform.SDK.Config.IRecorder SdkConfig { get; set; }

		[JsonIgnore]
		internal VideoOS.Platform.SDK.Proxy.Server.RecorderInfo SoapItem { get; set; }

		private void SetUrl(Uri webServerUri)
		{
			if (webServerUri == null) return;
			Url = webServerUri.ToString();
			SecureConnection = webServerUri.Scheme == Uri.UriSchemeHttps;
			if (Port <= 0) Port = webServerUri.Port;
			if (String.IsNullOrEmpty(HostName)) HostName = webServerUri.Host;
		}

		public new RecorderInfo Clone()
		{
			// MemberwiseClone is shallow, so the copy shares its SdkConfig and SoapItem objects
			// with this instance.
			return (RecorderInfo) MemberwiseClone();
		}

		#region IRecorderInfo Members

		string IRecorderInfo.Id
		{
			get { return GuidHelper.ToString(Id); }
			set { Id = GuidHelper.FromString(value); }
		}

		string IRecorderInfo.Kind
		{
			get { return GuidHelper.ToString(Kind); }
		}

		IRecorderInfo IRecorderInfo.Clone()
		{
			return Clone();
		}

		string IDeviceInfo.Id
		{
			get { return GuidHelper.ToString(Id); }
		}

		string IDeviceInfo.Kind
		{
			get { return GuidHelper.ToString(Kind); }
		}

		/// <summary>
		/// Seen as a device, a recorder reports its own Id as both device id and recorder id, and
		/// it has no hardware id.
		/// </summary>
		string IDeviceInfo.DeviceId
		{
			get { return GuidHelper.ToString(Id); }
		}

		string IDeviceInfo.HardwareId
		{
			get { return String.Empty; }
		}

		string IDeviceInfo.RecorderId
		{
			get { return GuidHelper.ToString(Id); }
		}

		#endregion IRecorderInfo Members
	}
}
