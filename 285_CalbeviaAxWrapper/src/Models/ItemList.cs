using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Calbevia.AxWrapper.Models
{
	/// <summary>
	/// Base of the COM-visible collections: a list of the model objects that COM clients index,
	/// search and enumerate through <see cref="IItemList"/>.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IItemList))]
	public class ItemList<T> : List<T>, IItemList
	{
		public ItemList()
		{
		}

		public ItemList(Int32 capacity)
			: base(capacity)
		{
		}

		public ItemList(IEnumerable<T> items)
			: base(items)
		{
		}

		object IItemList.this[Int32 index]
		{
			get { return this[index]; }
			set { this[index] = (T) value; }
		}

		object IItemList.GetAt(Int32 index)
		{
			return this[index];
		}

		void IItemList.SetAt(Int32 index, object value)
		{
			this[index] = (T) value;
		}

		Boolean IItemList.Contains(object item)
		{
			return item is T && Contains((T) item);
		}

		Int32 IItemList.IndexOf(object item)
		{
			return item is T ? IndexOf((T) item) : -1;
		}

		IEnumerator IItemList.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
