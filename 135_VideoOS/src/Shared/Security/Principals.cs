using System;
using System.Collections;

using VideoOS.Shared.Configuration;

namespace VideoOS.Shared.Security
{
	/// <summary>
	/// Dictionary of principals keyed by SID, with lookups that trim surrounding whitespace from
	/// the key.
	/// </summary>
	public class Principals : DictionaryBase
	{
		/// <summary>
		/// Get a collection of keys for all the objects in this list.
		/// </summary>
		public ICollection Keys
		{
			get
			{
				return Dictionary.Keys;
			}
		}		
		
		/// <summary>
		/// Get a collection of all the objects in the list.
		/// </summary>
		public ICollection Values
		{
			get
			{
				return Dictionary.Values;
			}
		}
		
		/// <summary>
		/// Get a sorted collection of all the objects in the list.
		/// </summary>
		public ICollection ValuesByName
		{
			// Returns a fresh sorted copy on each call, so later changes to the dictionary do not
			// show up in it.
			get
			{
				ArrayList sorted = new ArrayList(Dictionary.Values);
				sorted.Sort(new VideoOS.Shared.Configuration.CollectionSortComparer());
				return sorted;
			}
		}		

        /// <summary>
        /// Indexer for the collection by key.
        /// </summary>
        public Principal this[string sid]
        {
            // Returns null for an unknown SID; a null sid throws before the lookup.
            get { return (Principal)Dictionary[sid.Trim()]; }
        }

        /// <summary>
        /// Determine if an object is contained in the collection.
        /// </summary>
        public bool Contains(string sid)
        {
            return Dictionary.Contains(sid.Trim());
        }
    }
}
