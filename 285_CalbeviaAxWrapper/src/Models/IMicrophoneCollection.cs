/*
 * Exposes a list of microphones to COM clients through IDispatch. It has a count, access by
 * position through the indexer or GetAt, membership and position lookups, and an enumerator at
 * DISPID_NEWENUM for For Each loops.
 */
namespace Calbevia.AxWrapper.Models
{
	using System;
	using System.Runtime.InteropServices;
	using System.Collections;
	using System.Collections.Generic;

	[ComVisible(true),
	Guid("acfc03c4-b16f-4703-87e0-9f03d8c4c171"),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IMicrophoneCollection
	{
		/// <summary>
		/// DispId 0 is the default member read when the collection is used as a value.
		/// </summary>
		[DispId(0)]
		string ToString();

		[DispId(4096)]
		int Count															{ get; }

		[DispId(4097)]
		IMicrophoneInfo this[int index]										{ get; }

		[DispId(8192)]
		IMicrophoneInfo GetAt(int index);

		[DispId(8194)]
		bool Contains(IMicrophoneInfo item);

		[DispId(8195)]
		int IndexOf(IMicrophoneInfo item);

		/// <remarks>
		/// DISPID_NEWENUM
		/// </remarks>
		[DispId(-4)]
		IEnumerator GetEnumerator();
	}
}
