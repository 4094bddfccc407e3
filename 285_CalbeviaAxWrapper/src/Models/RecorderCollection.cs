using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;

namespace Calbevia.AxWrapper.Models
{
	#region Collection

	/// <summary>
	/// A collection of <see cref="RecorderInfo">Camera</see> wrapper objects.
	/// </summary>
	[ComVisible(true)]
	[Guid("8c2d5e7a-4b1f-4e93-a6d8-3f9c1b7e5a02")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IRecorderCollection))]
	public class RecorderCollection : ItemList<RecorderInfo>, IRecorderCollection, ICollection<IRecorderInfo>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RecorderCollection" /> class that is empty and has the default initial capacity.
		/// </summary>
		public RecorderCollection()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RecorderCollection" /> class that is empty and has the specified initial capacity.
		/// </summary>
		/// <param name="capacity">The number of elements that the new list can initially store.</param>
		public RecorderCollection(Int32 capacity)
			: base(capacity)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RecorderCollection" /> class that contains elements copied from the specified collection.
		/// </summary>
		/// <param name="recorders">The recorders whose elements are copied to the new list.</param>
		public RecorderCollection(IEnumerable<RecorderInfo> recorders)
			: base(recorders)
		{
		}

		/// <summary>
		/// Every IRecorderInfo overload casts, so passing an implementation other than RecorderInfo
		/// throws InvalidCastException.
		/// </summary>
		public Boolean Contains(IRecorderInfo item)
		{
			return Contains((RecorderInfo) item);
		}

		public Int32 IndexOf(IRecorderInfo item)
		{
			return IndexOf((RecorderInfo) item);
		}

		/// <summary>
		/// The COM interface exposes both an indexer and GetAt, because some COM clients cannot use
		/// a default indexed property.
		/// </summary>
		IRecorderInfo IRecorderCollection.this[Int32 index]
		{
			get { return this[index]; }
		}

		IRecorderInfo IRecorderCollection.GetAt(Int32 index)
		{
			return this[index];
		}

		System.Collections.IEnumerator IRecorderCollection.GetEnumerator()
		{
			return GetEnumerator();
		}

		#region ICollection<IRecorderInfo> Members

		IEnumerator<IRecorderInfo> System.Collections.Generic.IEnumerable<IRecorderInfo>.GetEnumerator()
		{
			// Select yields the same objects typed as the interface; no copies are made.
			return ((IEnumerable<RecorderInfo>) this).Select<RecorderInfo, IRecorderInfo>(recorder => recorder).GetEnumerator();
		}

		void System.Collections.Generic.ICollection<IRecorderInfo>.Add(IRecorderInfo item)
		{
			Add((RecorderInfo) item);
		}

		void System.Collections.Generic.ICollection<IRecorderInfo>.CopyTo(IRecorderInfo[] array, Int32 arrayIndex)
		{
			// Copies through a temporary list because the RecorderInfo array of the base cannot be
			// written into an IRecorderInfo array directly.
			var copy = ((IEnumerable<RecorderInfo>) this).Select<RecorderInfo, IRecorderInfo>(recorder => recorder).ToList();
			copy.CopyTo(array, arrayIndex);
		}

		Boolean System.Collections.Generic.ICollection<IRecorderInfo>.IsReadOnly
		{
			get { return ((ICollection<RecorderInfo>) this).IsReadOnly; }
		}

		Boolean System.Collections.Generic.ICollection<IRecorderInfo>.Remove(IRecorderInfo item)
		{
			return Remove((RecorderInfo) item);
		}

		#endregion ICollection<IRecorderInfo> Members
	}

	#endregion Collection
}
