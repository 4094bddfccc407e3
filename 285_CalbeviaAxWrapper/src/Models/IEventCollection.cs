/*
 * Exposes a list of events to COM clients through IDispatch. It has a count, access by position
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
	Guid("083e5be6-bb75-41c0-9755-06329cdad91a"),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IEventCollection
	{
		/// <summary>
		/// DispId 0 is the default member read when the collection is used as a value.
		/// </summary>
		[DispId(0)]
		string ToString();

		[DispId(4096)]
		int Count															{ get; }

		[DispId(4097)]
		IEventInfo this[int index]											{ get; }

		[DispId(8192)]
		IEventInfo GetAt(int index);

		[DispId(8194)]
		bool Contains(IEventInfo item);

		[DispId(8195)]
		int IndexOf(IEventInfo item);

		/// <remarks>
		/// DISPID_NEWENUM
		/// </remarks>
		[DispId(-4)]
		IEnumerator GetEnumerator();
	}
}
