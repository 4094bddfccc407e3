namespace VideoOS.GisMapCommunication.Building.Client {
    using VideoOS.GisMapSharedData.DataContracts;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/GisBuildingCommand", ConfigurationName="VideoOS.GisMapCommunication.Building.Client.IGisBuildingCommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IGisBuildingCommand {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/AddBuilding", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/AddBuildingResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/AddBuildingGisMapServiceFaultF" +
            "ault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.AddBuildingResp AddBuilding(VideoOS.GisMapSharedData.DataContracts.AddBuildingParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/AddBuilding", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/AddBuildingResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.AddBuildingResp> AddBuildingAsync(VideoOS.GisMapSharedData.DataContracts.AddBuildingParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/AddBuildings", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/AddBuildingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/AddBuildingsGisMapServiceFaultF" +
            "ault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.AddBuildingsResp AddBuildings(VideoOS.GisMapSharedData.DataContracts.AddBuildingsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/AddBuildings", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/AddBuildingsResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.AddBuildingsResp> AddBuildingsAsync(VideoOS.GisMapSharedData.DataContracts.AddBuildingsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/UpdateBuilding", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/UpdateBuildingResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/UpdateBuildingGisMapServiceFau" +
            "ltFault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.UpdateBuildingResp UpdateBuilding(VideoOS.GisMapSharedData.DataContracts.UpdateBuildingParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/UpdateBuilding", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/UpdateBuildingResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.UpdateBuildingResp> UpdateBuildingAsync(VideoOS.GisMapSharedData.DataContracts.UpdateBuildingParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/UpdateBuildings", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/UpdateBuildingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/UpdateBuildingsGisMapService" +
            "FaultFault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.UpdateBuildingsResp UpdateBuildings(VideoOS.GisMapSharedData.DataContracts.UpdateBuildingsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/UpdateBuildings", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/UpdateBuildingsResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.UpdateBuildingsResp> UpdateBuildingsAsync(VideoOS.GisMapSharedData.DataContracts.UpdateBuildingsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/GetBuilding", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/GetBuildingResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/GetBuildingGisMapServiceFault" +
            "Fault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.GetBuildingResp GetBuilding(VideoOS.GisMapSharedData.DataContracts.GetBuildingParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/GetBuilding", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/GetBuildingResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetBuildingResp> GetBuildingAsync(VideoOS.GisMapSharedData.DataContracts.GetBuildingParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/GetBuildingsByMap", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/GetBuildingsByMapResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/GetBuildingsByMapGisMapServ" +
            "iceFaultFault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.GetBuildingsByMapResp GetBuildingsByMap(VideoOS.GisMapSharedData.DataContracts.GetBuildingsByMapParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/GetBuildingsByMap", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/GetBuildingsByMapResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetBuildingsByMapResp> GetBuildingsByMapAsync(VideoOS.GisMapSharedData.DataContracts.GetBuildingsByMapParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/DeleteBuilding", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/DeleteBuildingResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/DeleteBuildingGisMapServiceFau" +
            "ltFault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.DeleteBuildingResp DeleteBuilding(VideoOS.GisMapSharedData.DataContracts.DeleteBuildingParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/DeleteBuilding", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/DeleteBuildingResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.DeleteBuildingResp> DeleteBuildingAsync(VideoOS.GisMapSharedData.DataContracts.DeleteBuildingParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/DeleteBuildings", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/DeleteBuildingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/DeleteBuildingsGisMapServi" +
            "ceFaultFault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.DeleteBuildingsResp DeleteBuildings(VideoOS.GisMapSharedData.DataContracts.DeleteBuildingsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/DeleteBuildings", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/DeleteBuildingsResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.DeleteBuildingsResp> DeleteBuildingsAsync(VideoOS.GisMapSharedData.DataContracts.DeleteBuildingsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/AddLevel", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/AddLevelResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/AddLevelGisMapServiceFaultFau" +
            "lt", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.AddLevelResp AddLevel(VideoOS.GisMapSharedData.DataContracts.AddLevelParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/AddLevel", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/AddLevelResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.AddLevelResp> AddLevelAsync(VideoOS.GisMapSharedData.DataContracts.AddLevelParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/AddLevels", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/AddLevelsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/AddLevelsGisMapServiceFault" +
            "Fault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.AddLevelsResp AddLevels(VideoOS.GisMapSharedData.DataContracts.AddLevelsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/AddLevels", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/AddLevelsResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.AddLevelsResp> AddLevelsAsync(VideoOS.GisMapSharedData.DataContracts.AddLevelsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/UpdateLevel", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/UpdateLevelResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/UpdateLevelGisMapServiceFau" +
            "ltFault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.UpdateLevelResp UpdateLevel(VideoOS.GisMapSharedData.DataContracts.UpdateLevelParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/UpdateLevel", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/UpdateLevelResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.UpdateLevelResp> UpdateLevelAsync(VideoOS.GisMapSharedData.DataContracts.UpdateLevelParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/UpdateLevels", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/UpdateLevelsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/UpdateLevelsGisMapServiceF" +
            "aultFault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.UpdateLevelsResp UpdateLevels(VideoOS.GisMapSharedData.DataContracts.UpdateLevelsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/UpdateLevels", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/UpdateLevelsResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.UpdateLevelsResp> UpdateLevelsAsync(VideoOS.GisMapSharedData.DataContracts.UpdateLevelsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/GetLevelsByBuilding", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/GetLevelsByBuildingResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/GetLevelsByBuildingGisMapServic" +
            "eFaultFault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.GetLevelsByBuildingResp GetLevelsByBuilding(VideoOS.GisMapSharedData.DataContracts.GetLevelsByBuildingParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/GetLevelsByBuilding", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/GetLevelsByBuildingResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetLevelsByBuildingResp> GetLevelsByBuildingAsync(VideoOS.GisMapSharedData.DataContracts.GetLevelsByBuildingParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/DeleteLevel", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/DeleteLevelResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/DeleteLevelGisMapServiceFaul" +
            "tFault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.DeleteLevelResp DeleteLevel(VideoOS.GisMapSharedData.DataContracts.DeleteLevelParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/DeleteLevel", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/DeleteLevelResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.DeleteLevelResp> DeleteLevelAsync(VideoOS.GisMapSharedData.DataContracts.DeleteLevelParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/DeleteLevels", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/DeleteLevelsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/DeleteLevelsGisMapServiceF" +
            "aultFault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.DeleteLevelsResp DeleteLevels(VideoOS.GisMapSharedData.DataContracts.DeleteLevelsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/DeleteLevels", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/DeleteLevelsResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.DeleteLevelsResp> DeleteLevelsAsync(VideoOS.GisMapSharedData.DataContracts.DeleteLevelsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/ReorderLevels", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/ReorderLevelsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/ReorderLevelsGisMapServiceFau" +
            "ltFault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.ReorderLevelsResp ReorderLevels(VideoOS.GisMapSharedData.DataContracts.ReorderLevelsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/ReorderLevels", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/ReorderLevelsResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.ReorderLevelsResp> ReorderLevelsAsync(VideoOS.GisMapSharedData.DataContracts.ReorderLevelsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/GetLayersByLevel", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/GetLayersByLevelResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/GetLayersByLevelGisMapServiceF" +
            "aultFault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.GetLayersByLevelResp GetLayersByLevel(VideoOS.GisMapSharedData.DataContracts.GetLayersByLevelParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/GetLayersByLevel", ReplyAction="http://videoos.net/2/GisBuildingCommand/IGisBuildingCommand/GetLayersByLevelResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetLayersByLevelResp> GetLayersByLevelAsync(VideoOS.GisMapSharedData.DataContracts.GetLayersByLevelParams parameters);
    }
}
