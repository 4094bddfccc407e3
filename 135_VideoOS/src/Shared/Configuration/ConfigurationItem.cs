/*
 * Defines the basic configuration item, identified by a Guid and carrying a name and a
 * description, plus a variant that also exposes its backing DataRow.
 */
using System;
using System.Data;

namespace VideoOS.Shared.Configuration
{
	#region Exposed interface IConfigurationItem

	public interface IConfigurationItem
	{
		Guid ID {get;}
        string Name {get;}
        string Description { get; }
	}

	#endregion

	#region Exposed interface IConfigurationItemRow

	public interface IConfigurationItemRow : IConfigurationItem
	{
		DataRow DataRow {get;}
	}

	#endregion
}
