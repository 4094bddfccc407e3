using System;
using System.Collections;

namespace VideoOS.Shared.ActiveDirectory
{
	/// <summary>
	/// Base interface for collections of configuration groups.
	/// </summary>
	public interface IConfigurationGroupCollection
	{
		/// <summary>
		/// Get collection of IConfigurationGroup sorted by name.
		/// </summary>
		ICollection ValuesByName {get;}
		/// <summary>
		/// Get specific IConfigurationGroup based on its ID (GUID).
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		IConfigurationGroup GetItem(Guid ID);
	}
}
