/*
 * Exposes a list of strings to COM clients through IDispatch, with count, read-only flag, indexer,
 * add, remove, clear and lookups. GetEnumerator is redeclared so it carries DISPID_NEWENUM (-4),
 * which script clients need to loop with For Each.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Calbevia.AxWrapper
{
	/// <summary>
	/// Similar to the <see cref="IList&lt;string&gt;"/> interface.
	/// </summary>
	[ComVisible(true),
	Guid("74522422-1645-48f1-94f9-4aaa3dec5996"),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IStringCollection : IObjectCollection
	{
		/// <summary>
		/// DISPID_NEWENUM
		/// </summary>
		[DispId(-4)]
		new IEnumerator GetEnumerator();

		/// <summary>
		/// Properties take DispIds from 256 and methods from 512.
		/// </summary>
		[DispId(256)]
		int Count { get; }

		[DispId(257)]
		bool IsReadOnly { get; }

		[DispId(512)]
		void Clear();

		/// <summary>
		/// The indexer is numbered among the methods at 513, not with the properties.
		/// </summary>
		[DispId(513)]
		string this[int index] { get; set; }

		[DispId(514)]
		void Add(string value);

		[DispId(515)]
		bool Contains(string value);

		[DispId(516)]
		int IndexOf(string value);

		[DispId(517)]
		bool Remove(string value);

		[DispId(518)]
		void RemoveAt(int index);
	}
}
