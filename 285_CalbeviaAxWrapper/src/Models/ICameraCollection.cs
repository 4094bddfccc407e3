/*
 * Presents a collection of camera descriptions to COM clients through IDispatch. Count, Contains
 * and GetEnumerator from ICollection are redeclared with new so they carry their own DispIds, and
 * GetAt and the indexer both return a camera by position.
 */
namespace Calbevia.AxWrapper.Models
{
	using System;
	using System.Runtime.InteropServices;
	using System.Collections;
	using System.Collections.Generic;

	[ComVisible(true),
	Guid("0b812d22-eac0-4eb4-880c-26fbaae3b30d"),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ICameraCollection : ICollection<ICameraInfo>
	{
		[DispId(0)]
		string ToString();

		/// <summary>
		/// A single public Count on the implementing class can satisfy both this and ICollection's
		/// Count.
		/// </summary>
		[DispId(4096)]
		new int Count														{ get; }

		[DispId(4097)]
		ICameraInfo this[int index]											{ get; }

		/// <summary>
		/// This method mirrors the indexer for clients that cannot call indexed properties.
		/// </summary>
		[DispId(8192)]
		ICameraInfo GetAt(int index);

		[DispId(8194)]
		new bool Contains(ICameraInfo item);

		[DispId(8195)]
		int IndexOf(ICameraInfo item);

		/// <remarks>
		/// DISPID_NEWENUM
		/// </remarks>
		[DispId(-4)]
		new IEnumerator GetEnumerator();
	}
}
