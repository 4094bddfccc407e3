using System.Collections;
namespace VideoOS.Shared.ActiveDirectory
{ 
	/// <summary>
	/// The collection is keyed by SID. Lookups trim the key, but the subclasses add keys without
	/// trimming, so stored SIDs must have no surrounding spaces.
	/// </summary>
	public class Principals: DictionaryBase
	{
		public ICollection Keys
		{
            get { return Dictionary.Keys; }
		}
		public ICollection Values
		{
            get { return Dictionary.Values; }
		}

        /// <summary>
        /// each added collection object needs to implement the ICollectionSort interface
        /// </summary>

        public ICollection ValuesByName
        {
            get
            {
                // Sorts a copy of the values, so every value must implement ICollectionSort for
                // the comparer to work.
                ArrayList valueList = new ArrayList(Dictionary.Values);
                valueList.Sort(new CollectionSortComparer());
                return valueList;
            }
        }



		public bool Contains(string SID) { return Dictionary.Contains(SID.Trim());  }
		
		/// <remarks>
		/// Allow index retrieval from this collection
		/// </remarks>
		public Principal this[string SID] { get { return (Principal) Dictionary[SID.Trim()]; } }

	}
}
