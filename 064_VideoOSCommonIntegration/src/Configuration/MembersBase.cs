/*
 * Base for member collections that store no state of their own. Every member calls the subclass's
 * BuildDictionary again, so each read reflects the current data and two calls never share a
 * snapshot. Values and GetEnumerator yield the dictionary values. Sort copies a collection into an
 * ArrayList ordered by CollectionSortComparer, which needs ICollectionSort items.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Base implementation of a members collection built from a dictionary.
    /// </summary>
    public abstract class MembersBase : ICollection
    {
        /// <summary>
        /// Called on every access, so its cost is paid once per property read or enumeration.
        /// </summary>
        protected abstract Hashtable BuildDictionary();
        #region ICollection Members

        public virtual void CopyTo(Array array, int arrayIndex)
        {
            // Copies the member values, matching what GetEnumerator yields.
            BuildDictionary().Values.CopyTo(array, arrayIndex);
        }

        public virtual bool IsSynchronized
        {
            get { return BuildDictionary().IsSynchronized; }
        }

        public virtual object SyncRoot
        {
            get { return BuildDictionary().SyncRoot; }
        }

        #endregion

        #region IEnumerable Members

        public virtual IEnumerator GetEnumerator()
        {
            return BuildDictionary().Values.GetEnumerator();
        }

        // Sorts by displaynames instead of ids
        public ArrayList Sort(ICollection collection)
        {
            // The input is copied, so the given collection itself is left unsorted.
            ArrayList list = new ArrayList(collection);
            list.Sort(new CollectionSortComparer());
            return list;
        }

        #endregion

        #region IConfigurationGroupMembers Members

        public virtual ICollection Keys
        {
            get { return BuildDictionary().Keys; }
        }

        public virtual int Count
        {
            get { return BuildDictionary().Count; }
        }

        public virtual ICollection Values
        {
            get { return BuildDictionary().Values; }
        }

        #endregion
    }
}
