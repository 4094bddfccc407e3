/*
 * Wires the centralized search feature into an Autofac container. The constructor checks and
 * stores four host services, and Load registers them as externally owned instances along with a
 * logger, the current task scheduler, and the search models, views, view models, handlers,
 * serialization and result-combining types. Most view and model types are single shared instances,
 * while handlers, report objects, search managers, composite agents, the preprocessor and the
 * combiner get a new instance on each resolve. Load also calls two helpers that add the
 * environment's search agent plugins and two built-in category groups.
 */
using System;
using System.Threading.Tasks;
using Autofac;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Audit;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Serialization;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates.Service;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Utility;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Views;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.RecyclingFactory;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterCategories;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.UI;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.Utilities.Validation;
using VideoOS.Common.Telemetry;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.IoC
{
    internal class CentralizedSearchModule : Module
    {
        private readonly IWorkroom _workroom;
        private readonly IControllerManager _controllerManager;
        private readonly IWpfMessageBoxService _msgBoxService;
        private readonly ISearchTemplateManager _searchTemplateManager;
        /// <summary>
        /// Created once when the type is initialized and shared by every module instance; Load does
        /// not register it, so callers reach it through this field rather than through the
        /// container.
        /// </summary>
        internal static ISearchTemplateService SearchTemplateServiceInstance =
            new SearchTemplateService();

        public CentralizedSearchModule(
            [NotNull] IWorkroom workroom,
            [NotNull] IWpfMessageBoxService msgBoxService,
            [NotNull] ISearchTemplateManager searchTemplateManager)
        {
            workroom.NullCheck(nameof(workroom));
            msgBoxService.NullCheck(nameof(msgBoxService));
            searchTemplateManager.NullCheck(nameof(searchTemplateManager));

            _workroom = workroom;
            // The controller manager is read from the workroom's window manager here, so a
            // workroom without one leaves this field null and makes Load throw.
            _controllerManager = _workroom.WindowManager.ControllerManager;
            _msgBoxService = msgBoxService;
            _searchTemplateManager = searchTemplateManager;
        }

        protected override void Load(ContainerBuilder builder)
        {
            // Nothing is registered if any stored dependency is null, including the controller
            // manager taken from the workroom.
            if (_workroom == null || _controllerManager == null || _msgBoxService == null || _searchTemplateManager == null)
            {
                throw new InvalidOperationException("Module may not be reused!");
            }

            // ExternallyOwned keeps the container from disposing these host services when it or a
            // lifetime scope is disposed.
            builder.RegisterInstance(_workroom).ExternallyOwned();
            builder.RegisterInstance(_controllerManager).ExternallyOwned();
            builder.RegisterInstance(_msgBoxService).ExternallyOwned();
            builder.RegisterInstance(_searchTemplateManager).ExternallyOwned();

            // A single logger created under the category "Client" is shared by every consumer that
            // resolves it.
            builder.RegisterInstance(VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client"));
            // Captures the scheduler that is current on the thread running Load, so consumers get
            // that scheduler and not the one current when they resolve it.
            builder.RegisterInstance(TaskScheduler.Current);

            // SingleInstance gives one shared instance per container, so the model, view and view
            // models below all work with the same objects.
            builder.RegisterType<SearchModel>().As<ISearchModel>().SingleInstance();
            builder.RegisterType<SearchView>().As<IView<CentralizedSearchState>>().SingleInstance();
            builder.RegisterType<SearchViewModel>().As<ISearchViewModel>().SingleInstance();
            builder.RegisterType<SearchResultsViewModel>().As<ISearchResultsViewModel>().SingleInstance();
            builder.RegisterType<SearchResultsActionBarViewModel>().As<ISearchResultsActionBarViewModel>().SingleInstance();
            builder.RegisterType<CameraSearchTreeNodeFactory>().As<ITreeNodeFactory>().SingleInstance();
            builder.RegisterType<SnapshotHandlerFactory>().As<ISnapshotHandlerFactory>().SingleInstance();
            // Registrations without SingleInstance, such as this handler and the report view
            // model, message and print factory below, create a new instance on each resolve.
            builder.RegisterType<DeleteBookmarkHandler>().As<IDeleteBookmarkHandler>();
            builder.RegisterType<SearchReportHandler>().As<ISearchReportHandler>().SingleInstance();
            builder.RegisterType<SearchReportViewModel>().As<ISearchReportViewModel>();
            builder.RegisterType<SearchReportClientMessage>().As<ISearchReportClientMessage>();
            builder.RegisterType<SearchReportPrintFactory>().As<ISearchReportPrintFactory>();
            builder.RegisterType<CompositeSearchWarningViewModel>().As<ICompositeSearchWarningViewModel>().SingleInstance();

            builder.RegisterType<AuditHelper>().As<IAuditHelper>();
            builder.RegisterType<ScSearchManager>().As<IScSearchManager>().SingleInstance();
            builder.RegisterType<SearchSerializer>().As<ISearchSerializer>().SingleInstance();

            // The composite agent and the composite definition are resolved by their concrete
            // types, and each resolve creates a new one.
            builder.RegisterType<SearchManager>().As<ISearchManager>();
            builder.RegisterType<CompositeSearchAgent>();
            builder.RegisterType<CompositeSearchDefinition>();

            RegisterEnvironmentSearchAgentPlugins(builder);
            RegisterBuiltInSearchFilterCategoryGroups(builder);

            // Neither is shared, so each consumer gets its own preprocessor and combiner.
            builder.RegisterType<SearchResultsPreprocessor>().As<ISearchResultsPreprocessor>();
            builder.RegisterType<OptimizedSearchResultCombiner>().As<ISearchResultCombiner>();

            // One factory, created on first resolve, supplies SearchResultContainerView instances
            // built by the given delegate and is also given the ten-second span.
            builder
                .Register(context => new RecyclingFactory<SearchResultContainerView>(() => new SearchResultContainerView(), TimeSpan.FromSeconds(10)))
                .As<IRecyclingFactory<SearchResultContainerView>>()
                .SingleInstance();
        }

        /// <summary>
        /// The lambda runs on first resolve, not at registration, so EnvironmentManager.Instance
        /// must be an SCEnvironmentManager by then or the cast throws. The plugin collection is
        /// registered under its own type and cached after that first resolve.
        /// </summary>
        private static void RegisterEnvironmentSearchAgentPlugins(ContainerBuilder builder)
        {
            builder
                .Register(context => ((SCEnvironmentManager)EnvironmentManager.Instance).AllSearchAgentPlugins)
                .SingleInstance();
        }

        /// <summary>
        /// Both groups are registered as IBuiltInSearchFilterCategoryGroup, so resolving an
        /// IEnumerable of that interface yields both, while resolving a single one gives the last
        /// registered, the vehicle group.
        /// </summary>
        private static void RegisterBuiltInSearchFilterCategoryGroups(ContainerBuilder builder)
        {
            // People group: the person filter category type, a fixed Guid, a localized name and a
            // light user icon.
            builder.RegisterInstance(new BuiltInSearchFilterCategoryGroup(
                    typeof(PersonSearchFilterCategory),
                    new Guid("4FE04275-766B-4AAD-A6EE-9C5DD58B42A6"),
                    Strings.CompositeSearchAgentCategory_People,
                    new VideoOSIconBuiltInSource
                    {
                        Icon = VideoOSIconBuiltInSource.Icons.User,
                        Appearance = VideoOSIconBuiltInSource.Appearances.Light
                    }))
                .As<IBuiltInSearchFilterCategoryGroup>();

            // Vehicle group, built the same way with its own fixed Guid, name and car icon.
            builder.RegisterInstance(new BuiltInSearchFilterCategoryGroup(
                typeof(VehicleSearchFilterCategory),
                new Guid("AA012EC0-6AB9-4E07-933E-4F47D421DFDA"),
                Strings.CompositeSearchAgentCategory_Vehicles,
                new VideoOSIconBuiltInSource
                {
                    Icon = VideoOSIconBuiltInSource.Icons.Car,
                    Appearance = VideoOSIconBuiltInSource.Appearances.Light
                }))
                .As<IBuiltInSearchFilterCategoryGroup>();
        }
    }
}
