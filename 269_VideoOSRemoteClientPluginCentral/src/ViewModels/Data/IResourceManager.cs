/*
 * Looks up resources by key without the caller reaching the window directly.
 */
namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data
{
	public interface IResourceManager
	{
		object FindResource(object resourceKey);
		object TryFindResource(object resourceKey);
	}
}
