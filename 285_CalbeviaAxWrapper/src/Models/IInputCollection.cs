/*
 * Exposes a list of inputs to COM clients through IDispatch. It has a count, access by position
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
	Guid("3b140a59-457b-4544-8f42-c4b0b5de5a29"),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IInputCollection
	{
		/// <summary>
		/// DispId 0 is the default member read when the collection is used as a value.
		/// </summary>
		[DispId(0)]
		string ToString();

		[DispId(4096)]
		int Count															{ get; }

		[DispId(4097)]
		IInputInfo this[int index]											{ get; }

		[DispId(8192)]
		IInputInfo GetAt(int index);

		[DispId(8194)]
		bool Contains(IInputInfo item);

		[DispId(8195)]
		int IndexOf(IInputInfo item);

		/// <remarks>
		/// DISPID_NEWENUM
		/// </remarks>
		[DispId(-4)]
		IEnumerator GetEnumerator();
	}
}
