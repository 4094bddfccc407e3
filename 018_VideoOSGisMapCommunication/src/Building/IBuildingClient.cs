using System;
using System.Threading.Tasks;
using VideoOS.GisMapSharedData.DataContracts;

namespace VideoOS.GisMapCommunication.Building
{
    /// <summary>
    /// Interface of the building client
    /// </summary>
    public interface IBuildingClient : IClientBase, IDisposable
    {
        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        Task<AddBuildingResp> AddBuildingAsync(AddBuildingParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        Task<AddBuildingsResp> AddBuildingsAsync(AddBuildingsParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        Task<UpdateBuildingResp> UpdateBuildingAsync(UpdateBuildingParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        Task<UpdateBuildingsResp> UpdateBuildingsAsync(UpdateBuildingsParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        Task<GetBuildingResp> GetBuildingAsync(GetBuildingParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        Task<GetBuildingsByMapResp> GetBuildingsByMapAsync(GetBuildingsByMapParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        Task<DeleteBuildingResp> DeleteBuildingAsync(DeleteBuildingParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        Task<DeleteBuildingsResp> DeleteBuildingsAsync(DeleteBuildingsParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        Task<AddLevelResp> AddLevelAsync(AddLevelParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        Task<AddLevelsResp> AddLevelsAsync(AddLevelsParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        Task<UpdateLevelResp> UpdateLevelAsync(UpdateLevelParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        Task<UpdateLevelsResp> UpdateLevelsAsync(UpdateLevelsParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        Task<GetLevelsByBuildingResp> GetLevelsByBuildingAsync(GetLevelsByBuildingParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        Task<DeleteLevelResp> DeleteLevelAsync(DeleteLevelParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        Task<DeleteLevelsResp> DeleteLevelsAsync(DeleteLevelsParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        Task<ReorderLevelsResp> ReorderLevelsAsync(ReorderLevelsParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        Task<GetLayersByLevelResp> GetLayersByLevelAsync(GetLayersByLevelParams parameters);


        /// <summary>
        /// Interface method
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        AddBuildingResp AddBuilding(AddBuildingParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        AddBuildingsResp AddBuildings(AddBuildingsParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        UpdateBuildingResp UpdateBuilding(UpdateBuildingParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        UpdateBuildingsResp UpdateBuildings(UpdateBuildingsParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        GetBuildingResp GetBuilding(GetBuildingParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        GetBuildingsByMapResp GetBuildingsByMap(GetBuildingsByMapParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        DeleteBuildingResp DeleteBuilding(DeleteBuildingParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        DeleteBuildingsResp DeleteBuildings(DeleteBuildingsParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        AddLevelResp AddLevel(AddLevelParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        AddLevelsResp AddLevels(AddLevelsParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        UpdateLevelResp UpdateLevel(UpdateLevelParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        UpdateLevelsResp UpdateLevels(UpdateLevelsParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        GetLevelsByBuildingResp GetLevelsByBuilding(GetLevelsByBuildingParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        DeleteLevelResp DeleteLevel(DeleteLevelParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        DeleteLevelsResp DeleteLevels(DeleteLevelsParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        ReorderLevelsResp ReorderLevels(ReorderLevelsParams parameters);

        /// <summary>
        /// Interface method 
        /// </summary>
        /// <param name="parameters">Parameter object</param>
        GetLayersByLevelResp GetLayersByLevel(GetLayersByLevelParams parameters);

    }
}
