using System;

namespace VideoOS.Shared.ActiveDirectory
{
	/// <summary>
	/// Base interface for configurations.
	/// </summary>
	public interface IConfigurationItem
	{
		/// <summary>
		/// Unique identification for this item.
		/// </summary>
		Guid ID {get;}
		/// <summary>
		/// Name of this item.
		/// </summary>
		string Name {get;}
		/// <summary>
		/// Description of this item.
		/// </summary>
		string Description {get;}
	}
}
