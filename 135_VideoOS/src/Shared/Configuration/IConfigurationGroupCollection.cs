/*
 * Group collection contract: look up one group by Guid, or list all groups by name.
 */
using System;
using System.Collections;

namespace VideoOS.Shared.Configuration
{
	public interface IConfigurationGroupCollection
	{
        ICollection ValuesByName { get; }

		IConfigurationGroup GetItem(Guid ID);
	}
}
