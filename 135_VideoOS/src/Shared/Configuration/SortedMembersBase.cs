using System;
using System.Collections;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Summary description for SortedMembersBase.
	/// </summary>
	public class SortedMembersBase : ICollection
	{
		public virtual void CopyTo(Array array, int arrayIndex)
		{
			// Every member builds a new sorted list, so results reflect the data when called and
			// repeated calls repeat the work.
			BuildDictionary().Values.CopyTo(array,arrayIndex);
		}

		public virtual bool IsSynchronized
		{
			get { return BuildDictionary().IsSynchronized; }
		}

		public virtual object SyncRoot
		{
			get { return BuildDictionary().SyncRoot; }
		}

		// The following methods are implementation of members of the System.Collections.IEnumerable interface
		/// <summary>
		/// Gets an enumerator that can be used to iterate over all entries in the collection
		/// </summary>
		/// <returns>System.Collections.IEnumerator</returns>
		public virtual IEnumerator GetEnumerator()
		{
			// Enumeration yields the values in key order, not the keys.
			return BuildDictionary().Values.GetEnumerator();
		}

		protected virtual SortedList BuildDictionary()
		{
			// The base builds an empty list, so a class that does not override this always appears
			// empty.
			return new SortedList();
		}

		public virtual ICollection Keys
		{
			get {return BuildDictionary().Keys;}
		}

		/// <summary>
		/// Gets the number of entries in the collection
		/// </summary>
		/// <value>Returns an integer value specifying the number of entries in the collection</value>
		public virtual int Count
		{
			get
			{
				return BuildDictionary().Count;
			}
		}

		/// <summary>
		/// Returns a sorted list based upon the Values collection.
		/// </summary>
		public virtual ICollection Values
		{
			get
			{
				return BuildDictionary().Values;
			}
		}

		/// <summary>
		/// Returns a sorted list based upon the key values.
		/// </summary>
		/// <param name="Values"></param>
		/// <returns></returns>
		public ArrayList Sort(ICollection Values)
		{
			ArrayList sortedList = new ArrayList(Values);
			// Sorting goes through CollectionSortComparer rather than the keys of the list.
			sortedList.Sort(new CollectionSortComparer());
			return sortedList;
		}

		public SortedMembersBase()
		{
		}
	}
}
