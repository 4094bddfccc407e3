/*
 * A list of InputInfo items exposed to COM through IInputCollection, whose members cast between
 * the interface and the class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Calbevia.AxWrapper.Models
{
	/// <summary>
	/// A collection of <see cref="InputInfo"/> objects.
	/// </summary>
	[ComVisible(true)]
	[Guid("7e2b9d46-1c8f-4a35-b6d0-4f9a3e7c1b82")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IInputCollection))]
	public class InputCollection : ItemList<InputInfo>, IInputCollection
	{
		public InputCollection()
		{
		}

		public InputCollection(IEnumerable<InputInfo> items)
			: base(items)
		{
		}

		public Boolean Contains(IInputInfo item)
		{
			// The cast throws InvalidCastException for an IInputInfo that is not an InputInfo;
			// null passes through.
			return Contains((InputInfo) item);
		}

		public Int32 IndexOf(IInputInfo item)
		{
			return IndexOf((InputInfo) item);
		}

		IInputInfo IInputCollection.this[Int32 index]
		{
			get { return this[index]; }
		}

		IInputInfo IInputCollection.GetAt(Int32 index)
		{
			// GetAt and the interface indexer return the same element.
			return this[index];
		}

		System.Collections.IEnumerator IInputCollection.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
