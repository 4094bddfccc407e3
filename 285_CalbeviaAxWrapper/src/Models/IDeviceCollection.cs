/*
 * Exposes a list of devices to COM clients through IDispatch. It has a count, access by position
 * through the indexer or GetAt, membership and position lookups, and an enumerator at
 * DISPID_NEWENUM for For Each loops.
 */
namespace Calbevia.AxWrapper.Models
{
	using System;
	using System.Runtime.InteropServices;
	using System.Collections;
	using System.Collections.Generic;

	[ComVisible(true),
	Guid("a4fbb806-5f4a-4c9c-9b05-41cac1636cfd"),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IDeviceCollection
	{
		/// <summary>
		/// DispId 0 is the default member, so a client that uses the collection as a value gets
		/// this string.
		/// </summary>
		[DispId(0)]
		string ToString();

		[DispId(4096)]
		int Count																{ get; }

		[DispId(4097)]
		IDeviceInfo this[int index]												{ get; }

		[DispId(8192)]
		IDeviceInfo GetAt(int index);

		[DispId(8194)]
		bool Contains(IDeviceInfo item);

		[DispId(8195)]
		int IndexOf(IDeviceInfo item);

		/// <remarks>
		/// DISPID_NEWENUM
		/// </remarks>
		[DispId(-4)]
		IEnumerator GetEnumerator();
	}
}
