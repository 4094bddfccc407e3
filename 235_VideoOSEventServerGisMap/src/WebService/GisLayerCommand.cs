/*
 * Exposes layer add, update, get, delete and reorder operations as one service object. Each public
 * method hands its parameters, an operation name and a factory for an async lambda to
 * ExecuteWithUserValidation, which calls the lambda with the parameters and a set of user ids.
 * Inside, a fresh LayerComponent is created per call and disposed when the lambda finishes, so no
 * data component is shared between calls. Results come back as WCF data objects, and the add,
 * update and get paths also pass along whatever CheckForUnsupportedData reports.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.BusinessObjects.Layers;
using VideoOS.EventServer.GisMap.DB.DataComponent;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.DataContracts.Unsupported;

namespace VideoOS.EventServer.GisMap.WebService
{
    /// <summary>
    /// With a single instance and multiple concurrency, every client call runs on this one object
    /// at the same time, so per-request state must stay in locals, as in the methods below. Turning
    /// off the synchronization context keeps calls off any captured context.
    /// </summary>
    [System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class GisLayerCommand : GisCommandBase, IGisLayerCommand
    {
        public GisLayerCommand(IServiceContainer serviceContainer, IPerformanceCounter mapRequestsPerSec)
            : base(serviceContainer, mapRequestsPerSec)
        {
        }

        public async Task<AddLayerResp> AddLayer(AddLayerParams parameters)
        {
            return await ExecuteWithUserValidation<AddLayerParams, AddLayerResp>(parameters, () => async (param, userIds) =>
            {
                // The unsupported-data result is computed before any database work and is returned
                // as an array alongside the layer result.
                var unsupportedData = CheckForUnsupportedData(string.Empty, Guid.Empty, param);

                // The factory turns the incoming key into a layer business object, and that
                // object, not the raw parameter, is what the component stores.
                var lyr = DatagramClassFactory<ILayer>.CreateBusinessObject(param.Key);
                using (var mapDc = new LayerComponent(ServiceContainer))
                {
                    var addedLayer = await mapDc.AddLayer(userIds, lyr);
                    // If the component returns null, the null-conditional leaves AddedLayer null
                    // instead of throwing.
                    return new AddLayerResp { AddedLayer = addedLayer?.WcfObject, UnsupportedData = unsupportedData.ToArray() };
                }
            }, "AddLayer");
        }

        public async Task<AddLayersResp> AddLayers(AddLayersParams parameters)
        {
            return await ExecuteWithUserValidation<AddLayersParams, AddLayersResp>(parameters, () => async (param, userIds) =>
            {
                var unsupportedData = CheckForUnsupportedData(string.Empty, Guid.Empty, param);

                // Select is lazy, so the factory runs only when AddLayers enumerates the sequence,
                // and again on each further enumeration.
                var lyrs = param.Keys.Select(x => DatagramClassFactory<ILayer>.CreateBusinessObject(x));
                using (var mapDc = new LayerComponent(ServiceContainer))
                {
                    var addedLayer = await mapDc.AddLayers(userIds, lyrs);
                    // Each added business object is mapped back to its WCF form, and the result is
                    // materialized into an array for the response.
                    return new AddLayersResp { AddedLayers = addedLayer.Select(x => x.WcfObject).ToArray(), UnsupportedData = unsupportedData.ToArray() };
                }
            }, "AddLayers");
        }

        public async Task<UpdateLayerResp> UpdateLayer(UpdateLayerParams parameters)
        {
            return await ExecuteWithUserValidation<UpdateLayerParams, UpdateLayerResp>(parameters, () => async (param, userIds) =>
            {
                var unsupportedData = CheckForUnsupportedData(string.Empty, Guid.Empty, param);

                var lyr = DatagramClassFactory<ILayer>.CreateBusinessObject(param.Key);
                using (var mapDc = new LayerComponent(ServiceContainer))
                {
                    // The result of UpdateLayer is sent back as the response Id.
                    var id = await mapDc.UpdateLayer(userIds, lyr, false);
                    return new UpdateLayerResp { Id = id, UnsupportedData = unsupportedData.ToArray() };
                }
            }, "UpdateLayer");
        }

        public async Task<GetLayerResp> GetLayer(GetLayerParams parameters)
        {
            return await ExecuteWithUserValidation<GetLayerParams, GetLayerResp>(parameters, () => async (param, userIds) =>
            {
                var unsupportedData = CheckForUnsupportedData(string.Empty, Guid.Empty, param);

                using (var mapDc = new LayerComponent(ServiceContainer))
                {
                    // Only the key's Id is used for the lookup, and userIds is not passed here,
                    // unlike the other component calls.
                    var lyr = await mapDc.QueryLayerByLayerId(param.Key.Id);
                    // The cast uses as, so a WcfObject of another type yields a null Layer rather
                    // than an exception.
                    return new GetLayerResp { Layer = lyr?.WcfObject as MapLayerData, UnsupportedData = unsupportedData.ToArray() };
                }
            }, "GetLayer");
        }

        public async Task<GetLayersByMapResp> GetLayersByMap(GetLayersByMapParams parameters)
        {
            return await ExecuteWithUserValidation<GetLayersByMapParams, GetLayersByMapResp>(parameters, () => async (param, userIds) =>
            {
                using (var mapDc = new LayerComponent(ServiceContainer))
                {
                    // This path skips CheckForUnsupportedData, so the response carries only the
                    // layers, and the language from the parameters is passed through to the query.
                    var lyrs = await mapDc.QueryLayersByMapId(userIds, param.Key.Id, param.Language);
                    return new GetLayersByMapResp { Layers = lyrs.Select(x => x.WcfObject as MapLayerData).ToArray() };
                }
            }, "GetLayersByMap");
        }

        public async Task<DeleteLayerResp> DeleteLayer(DeleteLayerParams parameters)
        {
            return await ExecuteWithUserValidation<DeleteLayerParams, DeleteLayerResp>(parameters, () => async (param, userIds) =>
            {
                using (var mapDc = new LayerComponent(ServiceContainer))
                {
                    // The whole key is passed here, whereas GetLayer passes only its Id.
                    var id = await mapDc.DeleteLayerByLayerId(userIds, param.Key);
                    return new DeleteLayerResp { Id = id };
                }
            }, "DeleteLayer");
        }

        public async Task<DeleteLayersResp> DeleteLayers(DeleteLayersParams parameters)
        {
            return await ExecuteWithUserValidation<DeleteLayersParams, DeleteLayersResp>(parameters, () => async (param, userIds) =>
            {
                using (var mapDc = new LayerComponent(ServiceContainer))
                {
                    // The returned ids are copied into an array for the response.
                    var ids = await mapDc.DeleteLayersByLayerIds(userIds, param.Keys);
                    return new DeleteLayersResp { Ids = ids.ToArray() };
                }
            }, "DeleteLayers");
        }

        public async Task<ReorderLayersResp> ReorderLayers(ReorderLayersParams parameters)
        {
            return await ExecuteWithUserValidation<ReorderLayersParams, ReorderLayersResp>(parameters, () => async (param, userIds) =>
            {
                using (var mapDc = new LayerComponent(ServiceContainer))
                {
                    // Each key is wrapped in a BrowseLayer lazily. The response has no content, so
                    // success is signalled only by the call completing.
                    await mapDc.ReorderLayers(userIds, param.Keys.Select(x => new BrowseLayer(x)));
                    return new ReorderLayersResp();
                }
            }, "ReorderLayers");
        }
    }
}
