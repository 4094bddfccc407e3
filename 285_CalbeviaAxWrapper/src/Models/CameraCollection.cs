using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;

namespace Calbevia.AxWrapper.Models
{
	#region Collection

	/// <summary>
	/// A collection of <see cref="CameraInfo">Camera</see> wrapper objects.
	/// </summary>
	[SuppressMessage("Microsoft.MSInternal", "CA908:AvoidTypesThatRequireJitCompilationInPreCompiledAssemblies",
		Justification = "This is designed to be a COM-Visible collection, used from other environments (ActiveX). Therefore this collection type is in our design.")]
	[ComVisible(true)]
	[Guid("eb4f1992-eed0-4e0d-b902-d0a2c0b48f2e")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(ICameraCollection))]
	public class CameraCollection : ItemList<CameraInfo>, ICameraCollection, ICollection<ICameraInfo>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CameraCollection" /> class that is empty and has the default initial capacity.
		/// </summary>
		public CameraCollection()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CameraCollection" /> class that is empty and has the specified initial capacity.
		/// </summary>
		/// <param name="capacity">The number of elements that the new list can initially store.</param>
		public CameraCollection(Int32 capacity)
			: base(capacity)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CameraCollection" /> class that contains elements copied from the specified collection.
		/// </summary>
		/// <param name="cameras">The cameras whose elements are copied to the new list.</param>
		public CameraCollection(IEnumerable<CameraInfo> cameras)
			: base(cameras)
		{
		}

		/// <summary>
		/// Every ICameraInfo overload casts, so passing an implementation other than CameraInfo
		/// throws InvalidCastException.
		/// </summary>
		public Boolean Contains(ICameraInfo item)
		{
			return Contains((CameraInfo) item);
		}

		public Int32 IndexOf(ICameraInfo item)
		{
			return IndexOf((CameraInfo) item);
		}

		/// <summary>
		/// The COM interface exposes both an indexer and GetAt, because some COM clients cannot use
		/// a default indexed property.
		/// </summary>
		ICameraInfo ICameraCollection.this[Int32 index]
		{
			get { return this[index]; }
		}

		ICameraInfo ICameraCollection.GetAt(Int32 index)
		{
			return this[index];
		}

		System.Collections.IEnumerator ICameraCollection.GetEnumerator()
		{
			return GetEnumerator();
		}

		#region ICollection<ICameraInfo> Members

		IEnumerator<ICameraInfo> System.Collections.Generic.IEnumerable<ICameraInfo>.GetEnumerator()
		{
			// Select yields the same objects typed as the interface; no copies are made.
			return ((IEnumerable<CameraInfo>) this).Select<CameraInfo, ICameraInfo>(camera => camera).GetEnumerator();
		}

		void System.Collections.Generic.ICollection<ICameraInfo>.Add(ICameraInfo item)
		{
			Add((CameraInfo) item);
		}

		void System.Collections.Generic.ICollection<ICameraInfo>.CopyTo(ICameraInfo[] array, Int32 arrayIndex)
		{
			// Copies through a temporary list because the CameraInfo array of the base cannot be
			// written into an ICameraInfo array directly.
			var copy = ((IEnumerable<CameraInfo>) this).Select<CameraInfo, ICameraInfo>(camera => camera).ToList();
			copy.CopyTo(array, arrayIndex);
		}

		Boolean System.Collections.Generic.ICollection<ICameraInfo>.IsReadOnly
		{
			get { return ((ICollection<CameraInfo>) this).IsReadOnly; }
		}

		Boolean System.Collections.Generic.ICollection<ICameraInfo>.Remove(ICameraInfo item)
		{
			return Remove((CameraInfo) item);
		}

		#endregion ICollection<ICameraInfo> Members
	}

	#endregion Collection
}
