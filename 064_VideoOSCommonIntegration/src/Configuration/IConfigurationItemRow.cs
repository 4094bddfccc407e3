using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// A configuration item backed by one row of the configuration dataset.
	/// </summary>
	public interface IConfigurationItemRow
	{
		DataRow DataRow { get; }
	}
}
