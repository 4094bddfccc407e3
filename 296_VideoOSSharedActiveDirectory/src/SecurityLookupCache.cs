/*
 * Declares a cache class bound to a manager, and UserNames, the index from lowercase domain user
 * name to User that Users keeps beside its SID dictionary.
 */
using System;
using System.Collections;
using System.Security.Principal;
using VideoOS.Shared.ActiveDirectory.DataSet;

namespace VideoOS.Shared.ActiveDirectory
{
	public class SecurityLookupCache
	{
		private SecurityManager _manager;
		private Hashtable table = new Hashtable(100);

		public SecurityLookupCache(SecurityManager manager)
		{
			_manager = manager;
		}
    }

	/// <summary>
	/// Lookups trim the key but Add and Remove use it as given; Add throws on a duplicate key, and
	/// the indexer returns null when the key is missing.
	/// </summary>
	internal class UserNames : DictionaryBase
	{
		public void Add(string key, User user)
		{
			Dictionary.Add(key, user);
		}
		public void Remove(string key)
		{
			Dictionary.Remove(key);
		}
		public ICollection Keys
		{
			get {return Dictionary.Keys;}
		}
		public ICollection Values
		{
			get {return Dictionary.Values;}
		}

		public bool Contains(string domainUserName)
		{
			return Dictionary.Contains(domainUserName.Trim());
		}

		/// <remarks>
		/// Allow index retrieval from this collection
		/// </remarks>
		public User this[string domainUserName]
		{ 
			get {return (User) Dictionary[domainUserName.Trim()];} 
		}
	}
}
