using System;
using System.Collections;

namespace VideoOS.Shared.ActiveDirectory
{
	/// <summary>
	/// Base interface for configuration collection.
	/// </summary>
	public interface IConfigurationCollection
	{
		/// <summary>
		/// Get collection of IConfigurationItem sorted by name.
		/// </summary>
		ICollection ValuesByName {get;}
		/// <summary>
		/// Get specific IConfigurationItem based on its ID (GUID).
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		IConfigurationItem GetItem(Guid ID);
	}
}
