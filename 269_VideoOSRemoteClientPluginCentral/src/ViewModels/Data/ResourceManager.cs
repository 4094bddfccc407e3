/*
 * Looks up keys through the application's main window, so the search sees that window's resources
 * and those above it. FindResource throws on a missing key, while TryFindResource returns null.
 */
using System.Windows;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data
{
	public class ResourceManager : IResourceManager
	{
		public object FindResource(object resourceKey)
		{
			return System.Windows.Application.Current.MainWindow.FindResource(resourceKey);
		}

		public object TryFindResource(object resourceKey)
		{
			return System.Windows.Application.Current.MainWindow.TryFindResource(resourceKey);
		}
	}
}
