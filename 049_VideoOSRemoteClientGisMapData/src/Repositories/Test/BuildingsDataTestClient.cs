/*
 * Implements IBuildingClient with no server by answering building queries from the static
 * Constants._buildingData collection, which is keyed by map Id and holds lists of buildings. Add
 * calls return empty responses, and the bulk update and delete calls echo back the requested ids
 * without storing anything. Single update and delete, every level operation and the layer queries
 * throw NotImplementedException. The async variants that work wrap their synchronous counterparts
 * and finish synchronously.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;

using VideoOS.GisMapCommunication.Building;
using VideoOS.GisMapSharedData.DataContracts;


namespace VideoOS.RemoteClient.GisMapData.Repositories.Test
{
    [ExcludeFromCodeCoverage]
    public class BuildingsDataTestClient : IBuildingClient
    {
        public void Dispose() { /* not in use */ }

        /// <summary>
        /// Not supported here.
        /// </summary>
        public Task<GetLayersByLevelResp> GetLayersByLevelAsync(GetLayersByLevelParams parameters) => throw new NotImplementedException();

        public AddBuildingResp AddBuilding(AddBuildingParams parameters)
        {
            return new AddBuildingResp();
        }
        public async Task<AddBuildingResp> AddBuildingAsync(AddBuildingParams parameters)
        {
            // Delay(0) completes at once; it only makes the method awaitable around the
            // synchronous call.
            await Task.Delay(0);
            return AddBuilding(parameters);
        }

        public AddBuildingsResp AddBuildings(AddBuildingsParams parameters)
        {
            return new AddBuildingsResp();
        }
        public async Task<AddBuildingsResp> AddBuildingsAsync(AddBuildingsParams parameters)
        {
            await Task.Delay(0);
            return AddBuildings(parameters);
        }

        public UpdateBuildingResp UpdateBuilding(UpdateBuildingParams parameters) => throw new NotImplementedException();
        public Task<UpdateBuildingResp> UpdateBuildingAsync(UpdateBuildingParams parameters) => throw new NotImplementedException();
        /// <summary>
        /// Echoes the Id of each key so callers see every requested update as done, while the data
        /// stays unchanged.
        /// </summary>
        public UpdateBuildingsResp UpdateBuildings(UpdateBuildingsParams parameters) => new UpdateBuildingsResp { Ids = parameters.Keys.Select(i => i.Id).ToArray() };
        public Task<UpdateBuildingsResp> UpdateBuildingsAsync(UpdateBuildingsParams parameters) => throw new NotImplementedException();

        public GetBuildingResp GetBuilding(GetBuildingParams parameters)
        {
            // Scans each map's building list for the first building whose Id matches and takes the
            // first non-null hit, so with duplicate Ids across maps the enumeration order decides
            // the result; no match leaves Building null.
            var val = Constants._buildingData.Values.Select(item => item.FirstOrDefault(x => x.Id == parameters.Key))
                .FirstOrDefault(found => found != null);

            return new GetBuildingResp
            {
                Building = val
            };
        }
        public async Task<GetBuildingResp> GetBuildingAsync(GetBuildingParams parameters)
        {
            // FromResult wraps a value that is already computed, so the lookup runs synchronously
            // on the caller's thread.
            var response = await Task.FromResult(GetBuilding(parameters));
            return response;
        }

        public GetBuildingsByMapResp GetBuildingsByMap(GetBuildingsByMapParams parameters)
        {
            // The key's Id selects the map entry directly, with no check that the map is present.
            return new GetBuildingsByMapResp
            {
                Buildings = Constants._buildingData[parameters.Key.Id]
            };
        }
        public async Task<GetBuildingsByMapResp> GetBuildingsByMapAsync(GetBuildingsByMapParams parameters)
        {
            var response = await Task.FromResult(GetBuildingsByMap(parameters));
            return response;
        }

        public Task<DeleteBuildingResp> DeleteBuildingAsync(DeleteBuildingParams parameters) => throw new NotImplementedException();
        /// <summary>
        /// The bulk delete works through the synchronous version, while the single delete throws.
        /// </summary>
        public Task<DeleteBuildingsResp> DeleteBuildingsAsync(DeleteBuildingsParams parameters)
        {
            return Task.FromResult(DeleteBuildings(parameters));
        }
        public DeleteBuildingResp DeleteBuilding(DeleteBuildingParams parameters) => throw new NotImplementedException();
        /// <summary>
        /// The requested keys are returned as the deleted ids.
        /// </summary>
        public DeleteBuildingsResp DeleteBuildings(DeleteBuildingsParams parameters) => new DeleteBuildingsResp { Ids = parameters.Keys };


        /// <summary>
        /// Level operations are not supported by this client, in either form.
        /// </summary>
        public Task<AddLevelResp> AddLevelAsync(AddLevelParams parameters) => throw new NotImplementedException();
        public Task<AddLevelsResp> AddLevelsAsync(AddLevelsParams parameters) => throw new NotImplementedException();
        public AddLevelResp AddLevel(AddLevelParams parameters) => throw new NotImplementedException();
        public AddLevelsResp AddLevels(AddLevelsParams parameters) => throw new NotImplementedException();

        public Task<GetLevelsByBuildingResp> GetLevelsByBuildingAsync(GetLevelsByBuildingParams parameters) => throw new NotImplementedException();
        public GetLevelsByBuildingResp GetLevelsByBuilding(GetLevelsByBuildingParams parameters) => throw new NotImplementedException();

        public Task<UpdateLevelResp> UpdateLevelAsync(UpdateLevelParams parameters) => throw new NotImplementedException();
        public Task<UpdateLevelsResp> UpdateLevelsAsync(UpdateLevelsParams parameters) => throw new NotImplementedException();
        public Task<DeleteLevelResp> DeleteLevelAsync(DeleteLevelParams parameters) => throw new NotImplementedException();
        public Task<DeleteLevelsResp> DeleteLevelsAsync(DeleteLevelsParams parameters) => throw new NotImplementedException();
        public Task<ReorderLevelsResp> ReorderLevelsAsync(ReorderLevelsParams parameters) => throw new NotImplementedException();

        public UpdateLevelResp UpdateLevel(UpdateLevelParams parameters) => throw new NotImplementedException();
        public UpdateLevelsResp UpdateLevels(UpdateLevelsParams parameters) => throw new NotImplementedException();
        public DeleteLevelResp DeleteLevel(DeleteLevelParams parameters) => throw new NotImplementedException();
        public DeleteLevelsResp DeleteLevels(DeleteLevelsParams parameters) => throw new NotImplementedException();
        public ReorderLevelsResp ReorderLevels(ReorderLevelsParams parameters) => throw new NotImplementedException();

        public GetLayersByLevelResp GetLayersByLevel(GetLayersByLevelParams parameters) => throw new NotImplementedException();
    }
}
