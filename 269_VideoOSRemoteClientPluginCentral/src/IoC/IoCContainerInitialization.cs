/*
 * Registers the plugin's services in the global TinyIoC container, so it must run before any of
 * them are resolved. The logger and the settings wrapper are registered as ready-made instances.
 * The search model, view, view model and manager are multi-instance, so each resolve builds a new
 * object. The tree node factory and resource manager use the container's default lifetime.
 */
using TinyIoC;
using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.UI;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Views;
using VideoOS.Platform.Search;
using VideoOS.UI.Common.Data;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.IoC
{
	internal static class IoCContainerInitialization
	{
		internal static void Initialize()
		{
            TinyIoCContainer.Current.Register<ILog>(LogManager.GetLogger("ClientLogger"));
            // The wrapper is built once, here, around the current Settings.Instance, and every
            // resolve returns that same object.
            TinyIoCContainer.Current.Register<ICentralizedSearchSettings>(new CentralizedSearchSettings(Settings.Instance));
		    TinyIoCContainer.Current.Register<ISearchModel, SearchModel>().AsMultiInstance();
			TinyIoCContainer.Current.Register<IView<CentralizedSearchState>, SearchView>().AsMultiInstance();

            TinyIoCContainer.Current.Register<ISearchViewModel, SearchViewModel>().AsMultiInstance();
			TinyIoCContainer.Current.Register<ITreeNodeFactory, CameraSearchTreeNodeFactory>();
			TinyIoCContainer.Current.Register<ISearchManager, SearchManager>().AsMultiInstance();

            TinyIoCContainer.Current.Register<IResourceManager, ResourceManager>();
		}
	}
}
