/*
 * Describes one event to COM clients. It restates the IDeviceInfo members with the same DispIds
 * under new, because COM interop does not expose base members on a derived dispinterface, and it
 * adds a camera flag, a camera id and an event type.
 */
using System.Runtime.InteropServices;

namespace Calbevia.AxWrapper.Models
{
	[ComVisible(true),
	Guid("c278936c-871f-4512-a009-8f0c96dcad6c"),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IEventInfo : IDeviceInfo
	{
		[DispId(0)]
		new string ToString();

		[DispId(4096)]
		new string Id				{ get; }

		[DispId(4097)]
		new string Name				{ get; }

		[DispId(4098)]
		new string Kind				{ get; }

		[DispId(4100)]
		new string DeviceId			{ get; }

		[DispId(4101)]
		new string HardwareId		{ get; }

		[DispId(4102)]
		new string RecorderId		{ get; }

		[DispId(8193)]
		new string ToJson();

		[DispId(8194)]
		new void PopulateJson(string json);

		/// <summary>
		/// Event-only members start at 12289, and HasCamera and CameraId use the same numbers as in
		/// IInputInfo.
		/// </summary>
		[DispId(12289)]
		bool HasCamera				{ get; }

		[DispId(12290)]
		string CameraId				{ get; }

		[DispId(12291)]
		string EventType			{ get; }
	}
}
