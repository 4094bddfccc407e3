/*
 * Declares a collection of configuration items for a group: add, remove, membership test, count,
 * two value views and a display string.
 */
using System.Collections;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// The members of a configuration group.
	/// </summary>
	public interface IConfigurationGroupMembers : IEnumerable
	{
		void Add(IConfigurationItem item);
		void Clear();
		ICollection Values {get;}
		ICollection ValuesByName {get;}
		bool Contains(IConfigurationItem item);

		int Count {get;}

		void Remove(IConfigurationItem item);

		string DisplayList { get;}
	}
}
