namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers
{
	/// <summary>
	/// A result that comes from exactly one search definition.
	/// </summary>
	public interface ISingleSearchResultDataWrapper : ISearchResultDataWrapper
	{
		/// <summary>
		/// Gets the search definition wrapper associated with this search result.
		/// </summary>
		ISearchDefinitionWrapper SearchDefinitionWrapper { get; }
	}
}
