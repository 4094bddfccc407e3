/*
 * Serves the map operations of the smart map web service: adding, updating, browsing, fetching and
 * deleting maps. Each public method hands its request, a factory that returns the work delegate,
 * and an operation name to ExecuteWithUserValidation from GisCommandBase. That delegate receives
 * the request plus a userIds value, which it passes on to the data components. Within each call a
 * MapComponent is created and disposed, as is a LayerComponent for GetMap, and the business
 * objects these components return are turned into WCF contracts through their WcfObject property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.BusinessObjects.Capabilities;
using VideoOS.EventServer.GisMap.BusinessObjects.Layers;
using VideoOS.EventServer.GisMap.BusinessObjects.Maps;
using VideoOS.EventServer.GisMap.DB.DataComponent;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Map;
using VideoOS.GisMapSharedData.DataContracts.Unsupported;
using IPerformanceCounter = VideoOS.EventServer.Common.Domain.Diagnostics.IPerformanceCounter;

namespace VideoOS.EventServer.GisMap.WebService
{
    /// <summary>
    /// A single service object handles every call, with concurrent calls allowed and no
    /// synchronization context, so per-request state is kept in locals and components are created
    /// inside each call rather than held in fields.
    /// </summary>
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.Single,
        ConcurrencyMode = ConcurrencyMode.Multiple,
        UseSynchronizationContext = false)]
    public class GisMapCommand : GisCommandBase, IGisMapCommand
    {
        /// <summary>
        /// Both arguments go straight to GisCommandBase; this class declares no fields of its own.
        /// </summary>
        public GisMapCommand(IServiceContainer serviceContainer, IPerformanceCounter mapRequestsPerSec)
            : base(serviceContainer, mapRequestsPerSec)
        {
        }

        public async Task<AddMapResp> AddMap(AddMapParams parameters)
        {
            return await ExecuteWithUserValidation<AddMapParams, AddMapResp>(parameters, () =>
                     async (param, userIds) =>
                     {
                         // The request is checked for unsupported data before the map is stored;
                         // the returned items do not stop the add, they are copied into
                         // UnsupportedData of the response.
                         var unsupportedData = CheckForUnsupportedData(string.Empty, Guid.Empty, param);

                         // Builds the IMap business object that MapComponent works with from the
                         // wire contract in param.Key.
                         var map = DatagramClassFactory<IMap>.CreateBusinessObject(param.Key);

                         using (var mapComponent = new MapComponent(ServiceContainer))
                         {
                             // The layers returned by AddMap are converted to WCF contracts and
                             // sent back as AddedLayers.
                             var addedLayers = await mapComponent.AddMap(userIds, map);

                             var response = new AddMapResp
                             {
                                 AddedLayers = addedLayers.Select(x => x.WcfObject).ToArray(),
                                 UnsupportedData = unsupportedData.ToArray()
                             };

                             return response;
                         }
                     }, "AddMap");
        }

        public async Task<UpdateMapResp> UpdateMap(UpdateMapParams parameters)
        {
            return await ExecuteWithUserValidation<UpdateMapParams, UpdateMapResp>(parameters, () =>
                    async (param, userIds) =>
                    {
                        // Same unsupported-data check as AddMap, reported back instead of
                        // rejecting the update.
                        var unsupportedData = CheckForUnsupportedData(string.Empty, Guid.Empty, param);

                        var map = DatagramClassFactory<IMap>.CreateBusinessObject(param.Key);

                        using (var mapComponent = new MapComponent(ServiceContainer))
                        {
                            // The id returned by UpdateMap is echoed to the caller as Id.
                            var mapId = await mapComponent.UpdateMap(userIds, map);

                            var response = new UpdateMapResp
                            {
                                Id = mapId,
                                UnsupportedData = unsupportedData.ToArray()
                            };

                            return response;
                        }
                    }, "UpdateMap");
        }

        public async Task<BrowseMapsResp> BrowseMaps(BrowseMapsParams parameters)
        {
            return await ExecuteWithUserValidation<BrowseMapsParams, BrowseMapsResp>(parameters, () =>
                   async (param, userIds) =>
                   {
                       var maps = new List<IBrowseMap>();

                       using (var mapComponent = new MapComponent(ServiceContainer))
                       {
                           // NamePattern and MaxResults are passed unchanged to the search; unlike
                           // the other operations, this query does not receive userIds.
                           maps.AddRange(await mapComponent.QueryBrowseMapsBySearchParameters(param.NamePattern, param.MaxResults));

                           var response = new BrowseMapsResp
                           {
                               Maps = maps.Select(x => x.WcfObject).ToArray()
                           };

                           return response;
                       }
                   }, "BrowseMaps");
        }

        public async Task<GetMapResp> GetMap(GetMapParams parameters)
        {
            return await ExecuteWithUserValidation<GetMapParams, GetMapResp>(parameters, () =>
                   async (param, userIds) =>
                   {
                       using (var mapComponent = new MapComponent(ServiceContainer))
                       {
                           // The map, its layers and its view points are read in three separate
                           // queries and then joined on the business object before conversion.
                           var map = await mapComponent.QueryMapByMapId(userIds, param.Key);

                           var layers = new List<ILayer>();
                           // LayerComponent is disposed as soon as the layers are read, while
                           // MapComponent stays open for the view-point query that follows.
                           using (var layerComponent = new LayerComponent(ServiceContainer))
                           {
                               layers.AddRange(await layerComponent.QueryLayersByMapId(userIds, parameters.Key, parameters.Language));
                           }

                           var mapViewPoints = new List<MapViewPoint>();
                           mapViewPoints.AddRange(await mapComponent.QueryMapViewPointsByMapId(parameters.Key));

                           map.Layers = layers.ToArray();
                           map.MapViewPoints = mapViewPoints.ToArray();

                           // Capabilities are assigned on the contract returned by WcfObject, not
                           // on the business object, by copying each server capability as a Name
                           // and Generation pair.
                           var mapWcf = map.WcfObject;
                           mapWcf.Capabilities = ServiceContainer.ServerCapabilities.Capabilities
                               .Select(x => new MapCapability { Name = x.Name, Generation = x.Generation }).ToArray();

                           var response = new GetMapResp
                           {
                               Map = mapWcf
                           };

                           return response;
                       }
                   }, "GetMap");
        }

        public async Task<DeleteMapResp> DeleteMap(DeleteMapParams parameters)
        {
            return await ExecuteWithUserValidation<DeleteMapParams, DeleteMapResp>(parameters, () =>
                   async (param, userIds) =>
                   {
                       using (var mapComponent = new MapComponent(ServiceContainer))
                       {
                           // Only the Id from the key is used for the delete, and the id that
                           // DeleteMap returns goes back as Id.
                           var mapId = await mapComponent.DeleteMap(userIds, param.Key.Id);

                           var response = new DeleteMapResp
                           {
                               Id = mapId
                           };

                           return response;
                       }
                   }, "DeleteMap");
        }
    }
}
