/*
 * Defines the common description of a device for COM clients: id, name, kind, device id, hardware
 * id and recorder id as strings. ToJson returns it as JSON text, and PopulateJson takes JSON text.
 */
using System.Runtime.InteropServices;

namespace Calbevia.AxWrapper.Models
{
	[ComVisible(true),
	Guid("7e0cde27-e56e-41f1-8b87-9796ec46c436"),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IDeviceInfo
	{
		[DispId(0)]
		string ToString();

		[DispId(4096)]
		string Id																{ get; }

		[DispId(4097)]
		string Name																{ get; }

		[DispId(4098)]
		string Kind																{ get; }

		/// <summary>
		/// 4099 is skipped. Derived interfaces restate these exact numbers, so a change here must
		/// be made in them as well.
		/// </summary>
		[DispId(4100)]
		string DeviceId															{ get; }

		[DispId(4101)]
		string HardwareId														{ get; }

		[DispId(4102)]
		string RecorderId														{ get; }

		[DispId(8193)]
		string ToJson();

		[DispId(8194)]
		void PopulateJson(string json);
	}
}
