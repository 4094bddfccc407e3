using System.Collections;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// A group of the configuration: its sub-groups and its members.
	/// </summary>
	public interface IConfigurationGroup : IConfigurationItem
	{
		IConfigurationGroup[] GroupChildren {get;}

		ICollection Children {get;}
		IConfigurationGroupMembers Members {get;}
		IConfigurationItem[] AllChildren { get;}
		DataRow DataRow { get; }
		bool AutoInsertNew { get; }
	}
}
