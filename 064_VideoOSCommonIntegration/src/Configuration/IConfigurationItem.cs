using System;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// An item of the configuration object model, identified by its id.
	/// </summary>
	public interface IConfigurationItem
	{
		Guid ID {get;}
		string Name {get;}
		System.Data.DataRow DataRow {get;}
	}
}
