/*
 * Describes one input to COM clients. It restates the IDeviceInfo members with the same DispIds
 * under new, so late-bound callers find them on this interface, and it adds a camera flag and a
 * camera id.
 */
using System.Runtime.InteropServices;

namespace Calbevia.AxWrapper.Models
{
	[ComVisible(true),
	Guid("8d3c3ef7-1cc9-49ac-a407-04fa90c53eda"),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IInputInfo : IDeviceInfo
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
		/// Input-only members start at 12289, and HasCamera and CameraId match the numbers in
		/// IEventInfo.
		/// </summary>
		[DispId(12289)]
		bool HasCamera				{ get; }

		[DispId(12290)]
		string CameraId				{ get; }
	}
}
