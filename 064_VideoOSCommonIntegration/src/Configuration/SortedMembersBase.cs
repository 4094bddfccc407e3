using System;
using System.Collections;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Base for all member collections
    /// </summary>
    public class SortedMembersBase : ICollection
    {
        /// <summary>
        /// ICollection implementation
        /// </summary>
        /// <param name="array">destination</param>
        /// <param name="arrayIndex">Index to copy to</param>
        public virtual void CopyTo(Array array, int arrayIndex)
        {
            // Every member access builds a new SortedList; in this base class it is always empty
            // until a subclass overrides BuildDictionary.
            BuildDictionary().Values.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// ICollection implementation
        /// </summary>
        public virtual bool IsSynchronized
        {
            get { return BuildDictionary().IsSynchronized; }
        }

        /// <summary>
        /// ICollection implementation
        /// </summary>
        public virtual object SyncRoot
        {
            // The sync root belongs to a new list on every call, so locking on it gives no mutual
            // exclusion.
            get { return BuildDictionary().SyncRoot; }
        }

        /// <summary>
        /// ICollection implementation
        /// </summary>
        /// <returns>iterator</returns>
        public virtual System.Collections.IEnumerator GetEnumerator()
        {
            // Enumeration goes over values in sorted-key order, not over the keys themselves.
            return BuildDictionary().Values.GetEnumerator();
        }

        /// <summary>
        /// For internal use
        /// </summary>
        /// <returns>Dictionary</returns>
        protected virtual System.Collections.SortedList BuildDictionary()
        {
            return new System.Collections.SortedList();
        }

        /// <summary>
        /// Container of only sorted key items
        /// </summary>
        public virtual System.Collections.ICollection Keys
        {
            get
            {
                return BuildDictionary().Keys;
            }
        }

        /// <summary>
        /// ICollection implementation
        /// </summary>
        public virtual int Count
        {
            // Count builds the whole dictionary each time it is read.
            get { return BuildDictionary().Count; }
        }

        /// <summary>
        /// Container of only sorted key items
        /// </summary>
        public virtual System.Collections.ICollection Values
        {
            get
            {
                return this.BuildDictionary().Values;
            }
        }

        /// <summary>
        /// For internal use
        /// </summary>
        /// <returns>ArrayList</returns>
        public System.Collections.ArrayList Sort(System.Collections.ICollection Values)
        {
            System.Collections.ArrayList aValues = new System.Collections.ArrayList(Values);
            // Returns a sorted copy; the collection passed in is not reordered.
            aValues.Sort(new CollectionSortComparer());
            return aValues;
        }
    }
}
