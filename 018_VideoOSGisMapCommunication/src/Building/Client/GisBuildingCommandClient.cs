using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using VideoOS.GisMapSharedData.DataContracts;

namespace VideoOS.GisMapCommunication.Building.Client
{
    /// <remarks />
    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class GisBuildingCommandClient : ClientBase<IGisBuildingCommand>, IGisBuildingCommand
    {
        /// <remarks />
        public GisBuildingCommandClient()
        {
        }

        /// <remarks />
        public GisBuildingCommandClient(string endpointConfigurationName) : base(endpointConfigurationName)
        {
        }

        /// <remarks />
        public GisBuildingCommandClient(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <remarks />
        public GisBuildingCommandClient(string endpointConfigurationName, EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <remarks />
        public GisBuildingCommandClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <remarks />
        public AddBuildingResp AddBuilding(AddBuildingParams parameters)
        {
            return Channel.AddBuilding(parameters);
        }

        /// <remarks />
        public Task<AddBuildingResp> AddBuildingAsync(AddBuildingParams parameters)
        {
            return Channel.AddBuildingAsync(parameters);
        }

        /// <remarks />
        public AddBuildingsResp AddBuildings(AddBuildingsParams parameters)
        {
            return Channel.AddBuildings(parameters);
        }

        /// <remarks />
        public Task<AddBuildingsResp> AddBuildingsAsync(AddBuildingsParams parameters)
        {
            return Channel.AddBuildingsAsync(parameters);
        }

        /// <remarks />
        public UpdateBuildingResp UpdateBuilding(UpdateBuildingParams parameters)
        {
            return Channel.UpdateBuilding(parameters);
        }

        /// <remarks />
        public Task<UpdateBuildingResp> UpdateBuildingAsync(UpdateBuildingParams parameters)
        {
            return Channel.UpdateBuildingAsync(parameters);
        }

        /// <remarks />
        public UpdateBuildingsResp UpdateBuildings(UpdateBuildingsParams parameters)
        {
            return Channel.UpdateBuildings(parameters);
        }

        /// <remarks />
        public Task<UpdateBuildingsResp> UpdateBuildingsAsync(UpdateBuildingsParams parameters)
        {
            return Channel.UpdateBuildingsAsync(parameters);
        }

        /// <remarks />
        public GetBuildingResp GetBuilding(GetBuildingParams parameters)
        {
            return Channel.GetBuilding(parameters);
        }

        /// <remarks />
        public Task<GetBuildingResp> GetBuildingAsync(GetBuildingParams parameters)
        {
            return Channel.GetBuildingAsync(parameters);
        }

        /// <remarks />
        public GetBuildingsByMapResp GetBuildingsByMap(GetBuildingsByMapParams parameters)
        {
            return Channel.GetBuildingsByMap(parameters);
        }

        /// <remarks />
        public Task<GetBuildingsByMapResp> GetBuildingsByMapAsync(GetBuildingsByMapParams parameters)
        {
            return Channel.GetBuildingsByMapAsync(parameters);
        }

        /// <remarks />
        public DeleteBuildingResp DeleteBuilding(DeleteBuildingParams parameters)
        {
            return Channel.DeleteBuilding(parameters);
        }

        /// <remarks />
        public Task<DeleteBuildingResp> DeleteBuildingAsync(DeleteBuildingParams parameters)
        {
            return Channel.DeleteBuildingAsync(parameters);
        }

        /// <remarks />
        public DeleteBuildingsResp DeleteBuildings(DeleteBuildingsParams parameters)
        {
            return Channel.DeleteBuildings(parameters);
        }

        /// <remarks />
        public Task<DeleteBuildingsResp> DeleteBuildingsAsync(DeleteBuildingsParams parameters)
        {
            return Channel.DeleteBuildingsAsync(parameters);
        }

        /// <remarks />
        public AddLevelResp AddLevel(AddLevelParams parameters)
        {
            return Channel.AddLevel(parameters);
        }

        /// <remarks />
        public Task<AddLevelResp> AddLevelAsync(AddLevelParams parameters)
        {
            return Channel.AddLevelAsync(parameters);
        }

        /// <remarks />
        public AddLevelsResp AddLevels(AddLevelsParams parameters)
        {
            return Channel.AddLevels(parameters);
        }

        /// <remarks />
        public Task<AddLevelsResp> AddLevelsAsync(AddLevelsParams parameters)
        {
            return Channel.AddLevelsAsync(parameters);
        }

        /// <remarks />
        public UpdateLevelResp UpdateLevel(UpdateLevelParams parameters)
        {
            return Channel.UpdateLevel(parameters);
        }

        /// <remarks />
        public Task<UpdateLevelResp> UpdateLevelAsync(UpdateLevelParams parameters)
        {
            return Channel.UpdateLevelAsync(parameters);
        }

        /// <remarks />
        public UpdateLevelsResp UpdateLevels(UpdateLevelsParams parameters)
        {
            return Channel.UpdateLevels(parameters);
        }

        /// <remarks />
        public Task<UpdateLevelsResp> UpdateLevelsAsync(UpdateLevelsParams parameters)
        {
            return Channel.UpdateLevelsAsync(parameters);
        }

        /// <remarks />
        public GetLevelsByBuildingResp GetLevelsByBuilding(GetLevelsByBuildingParams parameters)
        {
            return Channel.GetLevelsByBuilding(parameters);
        }

        /// <remarks />
        public Task<GetLevelsByBuildingResp> GetLevelsByBuildingAsync(GetLevelsByBuildingParams parameters)
        {
            return Channel.GetLevelsByBuildingAsync(parameters);
        }

        /// <remarks />
        public DeleteLevelResp DeleteLevel(DeleteLevelParams parameters)
        {
            return Channel.DeleteLevel(parameters);
        }

        /// <remarks />
        public Task<DeleteLevelResp> DeleteLevelAsync(DeleteLevelParams parameters)
        {
            return Channel.DeleteLevelAsync(parameters);
        }

        /// <remarks />
        public DeleteLevelsResp DeleteLevels(DeleteLevelsParams parameters)
        {
            return Channel.DeleteLevels(parameters);
        }

        /// <remarks />
        public Task<DeleteLevelsResp> DeleteLevelsAsync(DeleteLevelsParams parameters)
        {
            return Channel.DeleteLevelsAsync(parameters);
        }

        /// <remarks />
        public ReorderLevelsResp ReorderLevels(ReorderLevelsParams parameters)
        {
            return Channel.ReorderLevels(parameters);
        }

        /// <remarks />
        public Task<ReorderLevelsResp> ReorderLevelsAsync(ReorderLevelsParams parameters)
        {
            return Channel.ReorderLevelsAsync(parameters);
        }

        /// <remarks />
        public GetLayersByLevelResp GetLayersByLevel(GetLayersByLevelParams parameters)
        {
            return Channel.GetLayersByLevel(parameters);
        }

        /// <remarks />
        public Task<GetLayersByLevelResp> GetLayersByLevelAsync(GetLayersByLevelParams parameters)
        {
            return Channel.GetLayersByLevelAsync(parameters);
        }
    }
}
