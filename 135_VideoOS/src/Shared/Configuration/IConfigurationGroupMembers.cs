/*
 * Describes the enumerable, changeable set of items in a group, with add, remove, clear,
 * membership tests, a count, plain and name-ordered views, and a display string.
 */
using System.Collections;

namespace VideoOS.Shared.Configuration
{
	#region Exposed interface IConfigurationGroupMembers

	public interface IConfigurationGroupMembers : IEnumerable
	{
		void Add(IConfigurationItem item);
		void Clear();
		ICollection Values { get; }
        ICollection ValuesByName { get; }
		bool Contains(IConfigurationItem item);
		int Count { get; }
		void Remove(IConfigurationItem item);
        string DisplayList { get; }
	}

	#endregion
}
