/*
 * Describes one camera to COM clients. It restates every IDeviceInfo member under new with the
 * same DispIds, because COM interop does not carry base interface members into a derived
 * dispinterface. It then adds camera group, browse, panoramic lens, IPIX and PTZ flags, and the
 * camera's microphone, speaker, events, inputs, outputs and PTZ presets.
 */
namespace Calbevia.AxWrapper.Models
{
	using System;
	using System.Runtime.InteropServices;

	[ComVisible(true),
	Guid("aaf4c423-c6bf-412d-bf5e-a8b6b0b6a2b4"),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ICameraInfo : IDeviceInfo
	{
		/// <summary>
		/// These restated numbers must stay equal to IDeviceInfo's so that a client using either
		/// interface reaches the same member.
		/// </summary>
		[DispId(0)]
		new string ToString();

		[DispId(4096)]
		new string Id							{ get; }

		[DispId(4097)]
		new string Name							{ get; }

		[DispId(4098)]
		new string Kind							{ get; }

		[DispId(4100)]
		new string DeviceId						{ get; }

		[DispId(4101)]
		new string HardwareId					{ get; }

		[DispId(4102)]
		new string RecorderId					{ get; }

		[DispId(8193)]
		new string ToJson();

		[DispId(8194)]
		new void PopulateJson(string json);

		/// <summary>
		/// Camera-only properties continue at 4103, after the inherited 4096 to 4102 range; 4099 is
		/// unused.
		/// </summary>
		[DispId(4103)]
		string CameraGroupId					{ get; }

		[DispId(4104)]
		string CameraGroupName					{ get; }

		[DispId(4105)]
		bool Browsable							{ get; }

		[DispId(4106)]
		bool HasPanoramicLens					{ get; }

		[DispId(4107)]
		bool IpixEnabled						{ get; }

		[DispId(4108)]
		bool PtzEnabled							{ get; }

		/// <summary>
		/// Related objects are numbered from 12289.
		/// </summary>
		[DispId(12289)]
		IMicrophoneInfo Microphone				{ get; }

		[DispId(12290)]
		ISpeakerInfo Speaker					{ get; }

		[DispId(12291)]
		IEventCollection Events					{ get; }

		[DispId(12292)]
		IInputCollection Inputs					{ get; }

		[DispId(12293)]
		IOutputCollection Outputs				{ get; }

		[DispId(12294)]
		IPtzPresetCollection PtzPresets			{ get; }
	}
}
