using System.Collections.Generic;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Collections.ObjectModel;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents the FindSaveSearches
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FindSaveSearches : IConfigurationItem
    {

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.FindSaveSearches
        /// </summary>
        public FindSaveSearches(ServerId serverId, ConfigurationItem item) : base(serverId, item)
        {
        }

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.FindSaveSearches
        /// </summary>
        public FindSaveSearches(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.FindSaveSearches
        /// </summary>
        public FindSaveSearches(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// Property -- Count:Int
        /// </summary>
        public int Count
        {
			get
			{
				// An absent or non-numeric Count reads as 0, and StartIndex below behaves the same
				// way.
				string strResult = Wrapper.GetPropertyValue("Count");
				int ret;
				return int.TryParse(strResult, out ret) ? ret : 0;
			}
			set
			{
				// The invariant culture keeps the text the same in whatever culture the client
				// runs, so -5 is always written as "-5".
				Wrapper.SetPropertyValue("Count", value.ToString(CultureInfo.InvariantCulture));
				Wrapper.IsDirty = true;
			}
        }
        /// <summary>
        /// Property -- StartIndex:Int
        /// </summary>
        public int StartIndex
        {
			get
			{
				string strResult = Wrapper.GetPropertyValue("StartIndex");
				int ret;
				return int.TryParse(strResult, out ret) ? ret : 0;
			}
			set
			{
				Wrapper.SetPropertyValue("StartIndex", value.ToString(CultureInfo.InvariantCulture));
				Wrapper.IsDirty = true;
			}
        }
        /// <summary>
        /// Property -- KeywordFilter:Text
        /// </summary>
        public string KeywordFilter
        {
            get { return Wrapper.GetPropertyValue("KeywordFilter"); }
            set { Wrapper.SetPropertyValue("KeywordFilter", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Property -- PrivateOnly:Bool
        /// </summary>
        public bool PrivateOnly
        {
			get
			{
				string strResult = Wrapper.GetPropertyValue("PrivateOnly");
				bool ret;
				// Only "True" or "False", in any letter case, parse. Any other text reads as
				// false.
				return bool.TryParse(strResult, out ret) ? ret : false;
			}
			set
			{
				// The value is stored as "True" or "False" from bool.ToString, which the getter
				// parses back.
				Wrapper.SetPropertyValue("PrivateOnly", value.ToString());
				Wrapper.IsDirty = true;
			}
        }
        // Children collection
        /// <summary>
        /// Collection Property of SaveSearches objects.
        /// </summary>
        public ICollection<SaveSearches> SaveSearches
        {
			// A fresh list is built on each read. Children whose ItemType is not exactly
			// "SaveSearches" are skipped.
			get
			{
				// Call to the Wrapper helper class to get all children of a specific type, in this case an array of elements
				ConfigurationItem[] children = Wrapper.Children();
				// Create a new list for the objects that should be children of this item
				List<SaveSearches> list = new List<SaveSearches>();
				// Loop through all the elements found
				foreach (ConfigurationItem item in children)
				{
					// To make sure we filter out other possible children types, we check ItemType
					if (item.ItemType != "SaveSearches")
						continue;

					// Create a new typed object of the element, and add to the list.
					list.Add(new SaveSearches(ServerId, item));
				}
				// Return the list
                return list;
			}
        }
    }   // end of Class

	/// <summary>
	/// Represents the ServerTask object for creating action with parameters for the FindSaveSearches
	/// </summary>
	public class FindSaveSearchesServerTask : ServerTask
	{
		/// <summary>
		/// The constructor is internal, so instances come only from code inside this assembly.
		/// </summary>
		internal FindSaveSearchesServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
		{
		}

		/// <summary>
		/// Get a new instance of the FindSaveSearches object
		/// </summary>
		public FindSaveSearches Item
		{
			// Each read returns a new FindSaveSearches built over the task wrapper's ServerId and
			// ConfigurationItem.
			get { return new FindSaveSearches(Wrapper.ServerId, Wrapper.ConfigurationItem); }
		}
	}	// end of class
}   // end of namespace
