using System.Data;

namespace VideoOS.Shared.ActiveDirectory
{
	/// <summary>
	/// Base interface for configuration items with underlying datarows.
	/// </summary>
	public interface IConfigurationItemRow : IConfigurationItem
	{
		/// <summary>
		/// Underlying datarow for this item
		/// </summary>
		DataRow DataRow { get; }
	}
}
