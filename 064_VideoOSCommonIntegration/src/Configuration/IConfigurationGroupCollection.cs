using System;
using System.Collections;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// A collection of configuration groups, by id and in name order.
	/// </summary>
	public interface IConfigurationGroupCollection
	{
		ICollection ValuesByName {get;}
		IConfigurationGroup GetItem(Guid ID);
	}
}
