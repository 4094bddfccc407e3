using System;
using System.Collections;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// A collection of configuration items, by id and in name order.
	/// </summary>
	public interface IConfigurationCollection
	{
		ICollection ValuesByName {get;}
		IConfigurationItem GetItem(Guid ID);
	}
}
