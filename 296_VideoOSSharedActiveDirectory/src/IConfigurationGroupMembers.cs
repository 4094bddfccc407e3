using System.Collections;

namespace VideoOS.Shared.ActiveDirectory
{
	/// <summary>
	/// Base interface for groupmember collections.
	/// </summary>
	public interface IConfigurationGroupMembers : IEnumerable
	{
		/// <summary>
		/// Add member to collection.
		/// </summary>
		/// <param name="item"></param>
		void Add(IConfigurationItem item);
		/// <summary>
		/// Clear array of all members.
		/// </summary>
		void Clear();
		/// <summary>
		/// Member collection with IConfigurationItem as values.
		/// </summary>
		ICollection Values {get;}
		/// <summary>
		/// Member collection with IConfigurationItem as values, sorted by name.
		/// </summary>
		ICollection ValuesByName {get;}
		/// <summary>
		/// Boolean determining whether item is a member of this collection.
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		bool Contains(IConfigurationItem item);

		/// <summary>
		/// Member count
		/// </summary>
		int Count {get;}

		/// <summary>
		/// Remove member from this collection.
		/// </summary>
		/// <param name="item"></param>
		void Remove(IConfigurationItem item);

		/// <summary>
		/// Returns a comma separated list of names of items in this collection
		/// </summary>
		string DisplayList { get;}
	}
}
