/*
 * Supplies an IBuildingClient that reports no buildings. GetBuilding answers with a null Building,
 * GetBuildingsByMap answers with an empty array, and their async forms wrap those same answers in
 * completed tasks. Adding or updating buildings throws InvalidOperationException, so callers must
 * not write through this client. CommunicationFacade.GetBuildingClient hands out the shared
 * NoBuildingsClientStub instance whenever the model's ServerCapabilities.HasCapability(Buildings,
 * 1) returns false. Because of that, one object can serve every server and caller.
 */
using System;
using System.Threading.Tasks;
using VideoOS.GisMapCommunication.Building;
using VideoOS.GisMapSharedData.Constants;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Building;
using VideoOS.GisMapSharedData.DataContracts.Level;
using VideoOS.Platform;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;

namespace VideoOS.RemoteClient.GisMapData.Communication
{
    /// <summary>
    /// This can be used to support existing clients when building data shouldn't be loaded
    /// </summary>
    class BuildingClientStub : IBuildingClient
    {
        /// <summary>
        /// The class holds no fields, so one shared instance can serve every caller.
        /// CommunicationFacade.GetBuildingClient returns this object whenever the Buildings
        /// capability check fails.
        /// </summary>
        internal static BuildingClientStub NoBuildingsClientStub = new BuildingClientStub();

        public Task<GetLayersByLevelResp> GetLayersByLevelAsync(GetLayersByLevelParams parameters)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes are rejected with an exception rather than ignored, so a caller that tries to add
        /// a building without the capability finds out at once.
        /// </summary>
        public AddBuildingResp AddBuilding(AddBuildingParams parameters)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// This method is not async, so the exception is thrown at the call itself rather than
        /// stored in a returned task. Code that only keeps the task, without awaiting it, still
        /// gets the exception at the call site.
        /// </summary>
        public Task<AddBuildingResp> AddBuildingAsync(AddBuildingParams parameters)
        {
            throw new InvalidOperationException();
        }

        public AddBuildingsResp AddBuildings(AddBuildingsParams parameters)
        {
            throw new InvalidOperationException();
        }

        public Task<AddBuildingsResp> AddBuildingsAsync(AddBuildingsParams parameters)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Updates are rejected in the same way as adds, for both the single and the batch forms
        /// and for both the synchronous and async forms.
        /// </summary>
        public UpdateBuildingResp UpdateBuilding(UpdateBuildingParams parameters)
        {
            throw new InvalidOperationException();
        }

        public Task<UpdateBuildingResp> UpdateBuildingAsync(UpdateBuildingParams parameters)
        {
            throw new InvalidOperationException();
        }

        public UpdateBuildingsResp UpdateBuildings(UpdateBuildingsParams parameters)
        {
            throw new InvalidOperationException();
        }

        public Task<UpdateBuildingsResp> UpdateBuildingsAsync(UpdateBuildingsParams parameters)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// A null Building is the "nothing found" answer, so every caller of GetBuilding must
        /// handle a null Building even when the call succeeds.
        /// </summary>
        public GetBuildingResp GetBuilding(GetBuildingParams parameters)
        {
            return new GetBuildingResp { Building = null };
        }

        public Task<GetBuildingResp> GetBuildingAsync(GetBuildingParams parameters)
        {
            // Task.FromResult gives an already completed task, so awaiting it finishes at once,
            // with no thread switch and no network call.
            return Task.FromResult(GetBuilding(parameters));
        }

        public GetBuildingsByMapResp GetBuildingsByMap(GetBuildingsByMapParams parameters)
        {
            GetBuildingsByMapResp resp = new GetBuildingsByMapResp();
            // An empty array rather than null lets callers loop over Buildings without first
            // checking it for null.
            resp.Buildings = new MapBuildingData[]{};
            return resp;
        }

        public Task<GetBuildingsByMapResp> GetBuildingsByMapAsync(GetBuildingsByMapParams parameters)
        {
            return Task.FromResult(GetBuildingsByMap(parameters));
        }

        public Task<DeleteBuildingResp> DeleteBuildingAsync(DeleteBuildingParams parameters)
        {
            throw new NotImplementedException();
        }

        public Task<DeleteBuildingsResp> DeleteBuildingsAsync(DeleteBuildingsParams parameters)
        {
            throw new NotImplementedException();
        }

        public DeleteBuildingResp DeleteBuilding(DeleteBuildingParams parameters)
        {
            throw new NotImplementedException();
        }

        public DeleteBuildingsResp DeleteBuildings(DeleteBuildingsParams parameters)
        {
            throw new NotImplementedException();
        }

        public Task<AddLevelResp> AddLevelAsync(AddLevelParams parameters)
        {
            throw new NotImplementedException();
        }

        public Task<AddLevelsResp> AddLevelsAsync(AddLevelsParams parameters)
        {
            throw new NotImplementedException();
        }

        public AddLevelResp AddLevel(AddLevelParams parameters)
        {
            throw new NotImplementedException();
        }

        public AddLevelsResp AddLevels(AddLevelsParams parameters)
        {
            throw new NotImplementedException();
        }

        public Task<GetLevelsByBuildingResp> GetLevelsByBuildingAsync(GetLevelsByBuildingParams parameters)
        {
            throw new NotImplementedException();
        }

        public GetLevelsByBuildingResp GetLevelsByBuilding(GetLevelsByBuildingParams parameters)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// There is nothing to release. Disposing the shared instance therefore leaves it usable
        /// for every later caller that gets it from the facade.
        /// </summary>
        public void Dispose()
        { }

        public Task<UpdateLevelResp> UpdateLevelAsync(UpdateLevelParams parameters)
        {
            throw new NotImplementedException();
        }

        public Task<UpdateLevelsResp> UpdateLevelsAsync(UpdateLevelsParams parameters)
        {
            throw new NotImplementedException();
        }

        public Task<DeleteLevelResp> DeleteLevelAsync(DeleteLevelParams parameters)
        {
            throw new NotImplementedException();
        }

        public Task<DeleteLevelsResp> DeleteLevelsAsync(DeleteLevelsParams parameters)
        {
            throw new NotImplementedException();
        }

        public Task<ReorderLevelsResp> ReorderLevelsAsync(ReorderLevelsParams parameters)
        {
            throw new NotImplementedException();
        }

        public UpdateLevelResp UpdateLevel(UpdateLevelParams parameters)
        {
            throw new NotImplementedException();
        }

        public UpdateLevelsResp UpdateLevels(UpdateLevelsParams parameters)
        {
            throw new NotImplementedException();
        }

        public DeleteLevelResp DeleteLevel(DeleteLevelParams parameters)
        {
            throw new NotImplementedException();
        }

        public DeleteLevelsResp DeleteLevels(DeleteLevelsParams parameters)
        {
            throw new NotImplementedException();
        }

        public ReorderLevelsResp ReorderLevels(ReorderLevelsParams parameters)
        {
            throw new NotImplementedException();
        }

        public GetLayersByLevelResp GetLayersByLevel(GetLayersByLevelParams parameters)
        {
            throw new NotImplementedException();
        }
    }
}
