/*
 * The two layouts search results can be shown in: tiles or details.
 */
namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels
{
	public enum ResultsViewType
	{
		Tile,
		Details
	}
}
