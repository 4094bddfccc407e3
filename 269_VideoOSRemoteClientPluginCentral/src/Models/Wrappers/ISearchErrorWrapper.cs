using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Errors;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers
{
	/// <summary>
	/// Links a search error to the definition and category name that caused it, so the error can be
	/// shown per search.
	/// </summary>
	public interface ISearchErrorWrapper
	{
		/// <summary>
		/// Gets the search error.
		/// </summary>
		SearchError SearchError { get; }

		/// <summary>
		/// Gets the search definition.
		/// </summary>
		SearchDefinition SearchDefinition { get; }

		/// <summary>
		/// Gets the category name.
		/// </summary>
		string CategoryName { get; }
	}
}
