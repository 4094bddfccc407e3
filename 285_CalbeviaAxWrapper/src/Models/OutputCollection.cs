/*
 * Lists OutputInfo items for COM clients. The typed list comes from ItemList, and the
 * IOutputCollection members only adapt it: interface arguments are narrowed to OutputInfo, and
 * indexed results are widened back to IOutputInfo.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Calbevia.AxWrapper.Models
{
	/// <summary>
	/// A collection of <see cref="OutputInfo"/> objects.
	/// </summary>
	[ComVisible(true)]
	[Guid("c5d1f7a8-2e6b-4c93-a057-8b3e6d1f9c24")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IOutputCollection))]
	public class OutputCollection : ItemList<OutputInfo>, IOutputCollection
	{
		public OutputCollection()
		{
		}

		public OutputCollection(IEnumerable<OutputInfo> items)
			: base(items)
		{
		}

		/// <summary>
		/// The cast needs the argument to be an OutputInfo or null; any other IOutputInfo
		/// implementation throws InvalidCastException before the lookup runs.
		/// </summary>
		public Boolean Contains(IOutputInfo item)
		{
			return Contains((OutputInfo) item);
		}

		public Int32 IndexOf(IOutputInfo item)
		{
			return IndexOf((OutputInfo) item);
		}

		IOutputInfo IOutputCollection.this[Int32 index]
		{
			get { return this[index]; }
		}

		IOutputInfo IOutputCollection.GetAt(Int32 index)
		{
			return this[index];
		}

		System.Collections.IEnumerator IOutputCollection.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
