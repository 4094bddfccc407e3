/*
 * WCF contract for creating, reading, updating, deleting and reordering buildings and levels, and
 * for reading layers per level. SessionMode.NotAllowed means no session state carries over between
 * calls, so each request must hold everything it needs. Every operation takes a single Params
 * object and returns a Task of the matching Resp type. Failures reach clients as typed SOAP faults
 * carrying GisMapServiceFault.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.GisMapSharedData.DataContracts;

namespace VideoOS.EventServer.GisMap.WebService
{
    /// <summary>
    /// Interface for Building Commands
    /// </summary>
    [ServiceContract(Name = "IGisBuildingCommand",
        Namespace = "http://videoos.net/2/GisBuildingCommand",
        SessionMode = SessionMode.NotAllowed)]
    public interface IGisBuildingCommand
    {
        /// <summary>
        /// Single and batch operations come in pairs, such as AddBuilding and AddBuildings, each
        /// with its own Params and Resp types.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<AddBuildingResp> AddBuilding(AddBuildingParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<AddBuildingsResp> AddBuildings(AddBuildingsParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<UpdateBuildingResp> UpdateBuilding(UpdateBuildingParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<UpdateBuildingsResp> UpdateBuildings(UpdateBuildingsParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<GetBuildingResp> GetBuilding(GetBuildingParams parameters);

        /// <summary>
        /// Lists buildings by map, mirroring the component query by map id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<GetBuildingsByMapResp> GetBuildingsByMap(GetBuildingsByMapParams parameters);

        /// <summary>
        /// Delete operations also have batch forms below.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<DeleteBuildingResp> DeleteBuilding(DeleteBuildingParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<DeleteBuildingsResp> DeleteBuildings(DeleteBuildingsParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<AddLevelResp> AddLevel(AddLevelParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<AddLevelsResp> AddLevels(AddLevelsParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<UpdateLevelResp> UpdateLevel(UpdateLevelParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<UpdateLevelsResp> UpdateLevels(UpdateLevelsParams parameters);

        /// <summary>
        /// Reads the levels that belong to one building.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<GetLevelsByBuildingResp> GetLevelsByBuilding(GetLevelsByBuildingParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<DeleteLevelResp> DeleteLevel(DeleteLevelParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<DeleteLevelsResp> DeleteLevels(DeleteLevelsParams parameters);

        /// <summary>
        /// Reordering is its own operation rather than part of a level update.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<ReorderLevelsResp> ReorderLevels(ReorderLevelsParams parameters);

        /// <summary>
        /// Reads the layers that belong to one level.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<GetLayersByLevelResp> GetLayersByLevel(GetLayersByLevelParams parameters);
    }
}
