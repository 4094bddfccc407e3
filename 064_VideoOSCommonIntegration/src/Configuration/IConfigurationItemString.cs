namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// A configuration item backed by a row and keyed by a string id (see <see cref="CollectionBaseString"/>).
	/// </summary>
	public interface IConfigurationItemString : IConfigurationItemRow
	{
		string ID {get;}
	}
}
