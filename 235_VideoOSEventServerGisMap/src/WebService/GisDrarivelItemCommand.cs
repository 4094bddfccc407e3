/*
 * Serves WCF map requests about plugin map items. Nearly every operation runs inside
 * ExecuteWithUserValidation, which is handed the request, a factory returning the async handler,
 * and the method name; the handler receives the request and user ids and builds the response. Area
 * and kind queries read clustering state, and they return an empty answer at once while the
 * injected clustering service reports IsNotReady. Plugin lists, menu actions and action activation
 * go to objects taken from the shared service container, and the two menu and plugin queries
 * dispose the component they get once their result is built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.GisMap.BusinessObjects.Capabilities;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Clustering;
using VideoOS.EventServer.GisMap.DB.DataComponent;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.EventServer.GisMap.Services.Clustering;
using VideoOS.GisMapSharedData.Constants;
using ServerCapabilities = VideoOS.GisMapSharedData.Constants.ServerCapabilities;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Drarivel;
using VideoOS.GisMapSharedData.DataContracts.Unsupported;

namespace VideoOS.EventServer.GisMap.WebService
{
    /// <summary>
    /// One instance serves every call and calls run in parallel, so per-request data lives only in
    /// locals and lambda parameters. With no synchronization context, code after each await does
    /// not return to a captured context.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
                     ConcurrencyMode     = ConcurrencyMode.Multiple,
                     UseSynchronizationContext = false)]
    public class GisDrarivelItemCommand : GisCommandBase, IGisDrarivelItemCommand
    {
        /// <summary>
        /// Supplies the clusters for area queries and the IsNotReady flag that both item queries
        /// check before doing any work.
        /// </summary>
        private readonly IDrarivelItemClusteringService _drarivelItemClusteringService;

        public GisDrarivelItemCommand(IServiceContainer serviceContainer, IPerformanceCounter mapRequestsPerSec, IDrarivelItemClusteringService drarivelItemClusteringService):
            base(serviceContainer, mapRequestsPerSec)
        {
            // Only the container is checked here; the clustering service is stored as passed in.
            serviceContainer.ValidateNotNull(nameof(serviceContainer));

            _drarivelItemClusteringService = drarivelItemClusteringService;
        }

        protected override IEnumerable<ServerCapability> Capabilities
        {
            get
            {
                // A new array on every read, advertising the DrarivelItems capability with the
                // value 2.
                return new[]
                       {
                           new ServerCapability(ServerCapabilities.DrarivelItems, 2)
                       };
            }
        }

        #region mipitems

        public async Task<GetDrarivelItemsByKindAndAreaResp> GetDrarivelItemsByKindAndArea(GetDrarivelItemsByKindAndAreaParams parameters)
        {
            // While clustering is not ready, the call returns an empty Items array before
            // ExecuteWithUserValidation runs, so no user check happens on this path.
            if (_drarivelItemClusteringService.IsNotReady)
            {
                return new GetDrarivelItemsByKindAndAreaResp
                       {
                           Items = Array.Empty<DrarivelItemData>(),
                       };
            }

            // The outer lambda is a factory that yields the async handler. The handler gets the
            // request and the user ids, and the name string is handed to the wrapper along with
            // them.
            return await ExecuteWithUserValidation<GetDrarivelItemsByKindAndAreaParams, GetDrarivelItemsByKindAndAreaResp>(parameters, (() => async (param, userIds) =>
                                                                   {
                                                                       // Clusters are requested for these user ids with the
                                                                       // full request, which carries the area and the kind.
                                                                       IList<IMapItemCluster> clusters = await _drarivelItemClusteringService.GetClusters(userIds, parameters);

                                                                       // Clusters with no map items are dropped before
                                                                       // conversion, so three clusters holding 2, 0 and 5
                                                                       // items give two entries, each built for the
                                                                       // requested Kind.
                                                                       return new GetDrarivelItemsByKindAndAreaResp
                                                                              {
                                                                                  Items = clusters.Where(c => c.MapItems.Count != 0). 
                                                                                                   Select(c => MapItemCluster.CreateDrarivelItemData(c, parameters.Kind)).ToArray()
                                                                              };
                                                                   }), nameof(GetDrarivelItemsByKindAndArea));
        }

        public async Task<GetDrarivelItemsByKindResp> GetDrarivelItemsByKind(GetDrarivelItemsByKindParams parameters)
        {
            // This is the same readiness gate as the area query, but it answers false instead of
            // an item list.
            if (_drarivelItemClusteringService.IsNotReady)
            {
                return new GetDrarivelItemsByKindResp
                       {
                           AnyItemsOnMap = false
                       };
            }

            return await ExecuteWithUserValidation<GetDrarivelItemsByKindParams, GetDrarivelItemsByKindResp>(parameters, (() => async (param, userIds) =>
                                                                   {
                                                                       // Copies every item in the main indexer of the
                                                                       // container's clustering service into a list at call
                                                                       // time. The kind filter below then runs on that copy
                                                                       // and not on the injected field.
                                                                       IEnumerable<IMapItem> mapItems = ServiceContainer.ItemClusteringService.MainIndexer.AllItems.Values.ToList();

                                                                       // Only items of the requested kind reach the user
                                                                       // filter, together with the kind and a new, empty
                                                                       // Guid set.
                                                                       IList<IMapItem> userMapItems = await ServiceContainer.ItemsUserIdFilter.FilterAsync(userIds, mapItems.Where(x => x.Kind == param.Kind),
                                                                                                                                                           param.Kind, new HashSet<Guid>());

                                                                       // True as soon as one item passes both filters, so
                                                                       // 10 items of the kind that the user may see none of
                                                                       // give false.
                                                                       return new GetDrarivelItemsByKindResp
                                                                              {
                                                                                  AnyItemsOnMap = userMapItems.Any()
                                                                              };
                                                                   }), nameof(GetDrarivelItemsByKind));
        }

        public async Task<GetQuadaRoResp> GetQuadaRo(GetQuadaRoParams parameters)
        {
            return await ExecuteWithUserValidation<GetQuadaRoParams, GetQuadaRoResp>(parameters, (() => async (param, userIds) =>
                                                                   {
                                                                       using IDrarivelItemComponent itemComponent = ServiceContainer.DrarivelItemComponent;
                                                                       // The third argument is false. ToArray below runs
                                                                       // before the using declaration disposes the
                                                                       // component at the end of the handler, so a lazily
                                                                       // produced result is still read while the component
                                                                       // is alive.
                                                                       IEnumerable<DrarivelPluginData> plugins = await itemComponent.GetQuadaRo(userIds, param.Language, false);
                                                                       return new GetQuadaRoResp
                                                                              {
                                                                                  Plugins = plugins.ToArray()
                                                                              };
                                                                   }), nameof(GetQuadaRo));
        }

        public async Task<GetDrarivelItemMenuActionsResp> GetDrarivelItemMenuActions(GetDrarivelItemMenuActionsParams parameters)
        {
            return await ExecuteWithUserValidation<GetDrarivelItemMenuActionsParams, GetDrarivelItemMenuActionsResp>(parameters, (() => async (param, userIds) =>
                                                                   {
                                                                       using IDrarivelItemComponent itemComponent = ServiceContainer.DrarivelItemComponent;
                                                                       // Fetches menu actions for one item, picked by kind
                                                                       // and id and localized by language. As above, the
                                                                       // array is built before the component is disposed.
                                                                       IEnumerable<DrarivelItemMenuActionsData> pluginActions = await itemComponent.GetDrarivelItemMenuActions(userIds, param.Kind, param.Id, param.Language);
                                                                       return new GetDrarivelItemMenuActionsResp
                                                                              {
                                                                                  PluginActions = pluginActions.ToArray()
                                                                              };
                                                                   }), nameof(GetDrarivelItemMenuActions));
        }

        public async Task<ActivatePluginActionResp> ActivatePluginAction(ActivatePluginActionParams parameters)
        {
            return await ExecuteWithUserValidation<ActivatePluginActionParams, ActivatePluginActionResp>(parameters, (() => async (param, userIds) =>
                                                                   {
                                                                       try
                                                                       {
                                                                           // On success an empty response is returned. Any
                                                                           // exception is logged with the action id and item id
                                                                           // and then thrown on to the wrapper.
                                                                           await ServiceContainer.DrarivelAccess.ActivatePluginAction(userIds, param.Id, param.Kind, param.ActionId);
                                                                           return new ActivatePluginActionResp();
                                                                       }
                                                                       catch (Exception ex)
                                                                       {
                                                                           // HandleException returns the same exception object,
                                                                           // so this throws the caught exception again once it
                                                                           // has been logged.
                                                                           throw HandleException(ex, string.Format(CultureInfo.InvariantCulture, "Error performing plugin action {0} for item: {1}", param.ActionId, param.Id));
                                                                       }
                                                                   }), nameof(ActivatePluginAction));
        }

        private Exception HandleException(Exception ex, string errorText)
        {
            // Logs with the class name as the source, joining the error text, exception message
            // and stack trace with invariant-culture formatting.
            ServiceContainer.FileLogger.Error($"{nameof(GisDrarivelItemCommand)}", string.Format(CultureInfo.InvariantCulture, "{0}: {1} => {2}", errorText, ex.Message, ex.StackTrace));
            return ex;
        }

        #endregion
    }
}
