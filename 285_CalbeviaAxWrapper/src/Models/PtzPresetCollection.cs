/*
 * Lists PtzPresetInfo items for COM clients. ItemList supplies the typed list, and the
 * IPtzPresetCollection members narrow interface arguments to PtzPresetInfo and return indexed
 * items as IPtzPresetInfo.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Calbevia.AxWrapper.Models
{
	/// <summary>
	/// A collection of <see cref="PtzPresetInfo"/> objects.
	/// </summary>
	[ComVisible(true)]
	[Guid("48f3a2b7-6d9e-4f01-9c58-2a7e5b3d8f61")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IPtzPresetCollection))]
	public class PtzPresetCollection : ItemList<PtzPresetInfo>, IPtzPresetCollection
	{
		public PtzPresetCollection()
		{
		}

		public PtzPresetCollection(IEnumerable<PtzPresetInfo> items)
			: base(items)
		{
		}

		/// <summary>
		/// Only a PtzPresetInfo or null gets through this cast; another IPtzPresetInfo
		/// implementation throws InvalidCastException.
		/// </summary>
		public Boolean Contains(IPtzPresetInfo item)
		{
			return Contains((PtzPresetInfo) item);
		}

		public Int32 IndexOf(IPtzPresetInfo item)
		{
			return IndexOf((PtzPresetInfo) item);
		}

		IPtzPresetInfo IPtzPresetCollection.this[Int32 index]
		{
			get { return this[index]; }
		}

		IPtzPresetInfo IPtzPresetCollection.GetAt(Int32 index)
		{
			return this[index];
		}

		System.Collections.IEnumerator IPtzPresetCollection.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
