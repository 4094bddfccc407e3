/*
 * Acts as a base collection in which each member except Sort calls BuildDictionary afresh.
 * Subclasses supply the contents by overriding that one method, so Count, Keys, Values and
 * enumeration reflect the current data on every call. The base version returns an empty Hashtable,
 * which gives an empty collection. Sort copies any collection into an ArrayList ordered by
 * CollectionSortComparer.
 */
using System.Collections;

namespace VideoOS.Shared.Configuration
{
    public class MembersBase : ICollection
    {
        //==================================================================================
        // Implements ICollection

        //==================================================================================
        // Query
        public virtual void CopyTo(System.Array array, int arrayIndex)
        {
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
        //
        //===================================================================================
        // Implements IEnumerable

        public virtual IEnumerator GetEnumerator()
        {
            // Enumeration follows Hashtable order, not name order; use Sort when display order
            // matters.
            return BuildDictionary().Values.GetEnumerator();
        }

        protected virtual Hashtable BuildDictionary()
        {
            return new Hashtable();
        }

        public ArrayList Sort(ICollection Values)
        {
            ArrayList list = new ArrayList(Values);
            list.Sort(new CollectionSortComparer());
            return list;
        }

        public virtual ICollection Keys 
        {
            get { return BuildDictionary().Keys; }
        }
        /// <summary>
        /// Each call rebuilds the dictionary, so Count and a later enumeration can differ if the
        /// table changes between them.
        /// </summary>
        public virtual int Count 
        {
            get { return BuildDictionary().Count; }
        }
        public virtual ICollection Values 
        {
            get 
            {
                return BuildDictionary().Values;
            }
        }
    }
}
