/*
 * Describes a configuration group, itself an item, that exposes its child groups, its children and
 * its member items, each in plain and name-ordered forms, along with its DataRow and an
 * AutoInsertNew flag.
 */
using System.Collections;
using System.Data;

namespace VideoOS.Shared.Configuration
{
	#region Exposed interface IConfigurationGroup

	public interface IConfigurationGroup : IConfigurationItem
	{
		IConfigurationGroup[] GroupChildren {get;}
		IConfigurationGroup[] GroupChildrenByName {get;}
		ICollection Children {get;}
		ICollection ChildrenByName {get;}
		IConfigurationGroupMembers Members {get;}
		IConfigurationItem[] AllChildren {get;}
		DataRow DataRow { get; }

		bool AutoInsertNew {get;}
	}

	#endregion

}
