/*
 * A list of EventInfo items exposed to COM through IEventCollection, whose members cast between
 * the interface and the class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Calbevia.AxWrapper.Models
{
	/// <summary>
	/// A collection of <see cref="EventInfo"/> objects.
	/// </summary>
	[ComVisible(true)]
	[Guid("1a6c3e85-9f2d-4b70-8e41-5d7b2c9a3f16")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IEventCollection))]
	public class EventCollection : ItemList<EventInfo>, IEventCollection
	{
		public EventCollection()
		{
		}

		public EventCollection(IEnumerable<EventInfo> items)
			: base(items)
		{
		}

		public Boolean Contains(IEventInfo item)
		{
			// The cast throws InvalidCastException for an IEventInfo that is not an EventInfo;
			// null passes through.
			return Contains((EventInfo) item);
		}

		public Int32 IndexOf(IEventInfo item)
		{
			return IndexOf((EventInfo) item);
		}

		IEventInfo IEventCollection.this[Int32 index]
		{
			get { return this[index]; }
		}

		IEventInfo IEventCollection.GetAt(Int32 index)
		{
			// GetAt and the interface indexer return the same element.
			return this[index];
		}

		System.Collections.IEnumerator IEventCollection.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
