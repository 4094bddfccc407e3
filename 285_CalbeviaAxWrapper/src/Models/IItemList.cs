/*
 * Exposes an untyped list to COM clients through IDispatch. Items can be read and written both
 * through the indexer and through GetAt and SetAt, and the enumerator at DISPID_NEWENUM supports
 * For Each loops.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Calbevia.AxWrapper.Models
{
	[ComVisible(true),
	Guid("4eadb1fa-e8f7-4ada-9e9b-85521337ad9a"),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IItemList
	{
		[DispId(0)]
		string ToString();

		[DispId(4096)]
		int Count															{ get; }

		[DispId(4097)]
		object this[int index]												{ get; set; }

		[DispId(8192)]
		object GetAt(int index);

		/// <summary>
		/// SetAt takes 8193, the number that the typed collections leave unused because they have
		/// no setter.
		/// </summary>
		[DispId(8193)]
		void SetAt(int index, object value);

		[DispId(8194)]
		bool Contains(object item);

		[DispId(8195)]
		int IndexOf(object item);

		/// <remarks>
		/// DISPID_NEWENUM
		/// </remarks>
		[DispId(-4)]
		IEnumerator GetEnumerator();
	}
}
