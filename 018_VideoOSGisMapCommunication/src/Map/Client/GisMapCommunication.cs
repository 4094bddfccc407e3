namespace VideoOS.GisMapCommunication.Map.Client {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://vendor.example/2/GisMapCommand", ConfigurationName="VideoOS.GisMapCommunication.Map.Client.IGisMapCommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IGisMapCommand {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisMapCommand/IGisMapCommand/AddMap", ReplyAction="http://vendor.example/2/GisMapCommand/IGisMapCommand/AddMapResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://vendor.example/2/GisMapCommand/IGisMapCommand/AddMapGisMapServiceFaultFault", Name="GisMapServiceFault")]
        VideoOS.GisMapSharedData.DataContracts.AddMapResp AddMap(VideoOS.GisMapSharedData.DataContracts.AddMapParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisMapCommand/IGisMapCommand/AddMap", ReplyAction="http://vendor.example/2/GisMapCommand/IGisMapCommand/AddMapResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.AddMapResp> AddMapAsync(VideoOS.GisMapSharedData.DataContracts.AddMapParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisMapCommand/IGisMapCommand/UpdateMap", ReplyAction="http://vendor.example/2/GisMapCommand/IGisMapCommand/UpdateMapResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://vendor.example/2/GisMapCommand/IGisMapCommand/UpdateMapGisMapServiceFaultFault", Name="GisMapServiceFault")]
        VideoOS.GisMapSharedData.DataContracts.UpdateMapResp UpdateMap(VideoOS.GisMapSharedData.DataContracts.UpdateMapParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisMapCommand/IGisMapCommand/UpdateMap", ReplyAction="http://vendor.example/2/GisMapCommand/IGisMapCommand/UpdateMapResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.UpdateMapResp> UpdateMapAsync(VideoOS.GisMapSharedData.DataContracts.UpdateMapParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisMapCommand/IGisMapCommand/BrowseMaps", ReplyAction="http://vendor.example/2/GisMapCommand/IGisMapCommand/BrowseMapsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://vendor.example/2/GisMapCommand/IGisMapCommand/BrowseMapsGisMapServiceFaultFault", Name="GisMapServiceFault")]
        VideoOS.GisMapSharedData.DataContracts.BrowseMapsResp BrowseMaps(VideoOS.GisMapSharedData.DataContracts.BrowseMapsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisMapCommand/IGisMapCommand/BrowseMaps", ReplyAction="http://vendor.example/2/GisMapCommand/IGisMapCommand/BrowseMapsResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.BrowseMapsResp> BrowseMapsAsync(VideoOS.GisMapSharedData.DataContracts.BrowseMapsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisMapCommand/IGisMapCommand/GetMap", ReplyAction="http://vendor.example/2/GisMapCommand/IGisMapCommand/GetMapResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://vendor.example/2/GisMapCommand/IGisMapCommand/GetMapGisMapServiceFaultFault", Name="GisMapServiceFault")]
        VideoOS.GisMapSharedData.DataContracts.GetMapResp GetMap(VideoOS.GisMapSharedData.DataContracts.GetMapParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisMapCommand/IGisMapCommand/GetMap", ReplyAction="http://vendor.example/2/GisMapCommand/IGisMapCommand/GetMapResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetMapResp> GetMapAsync(VideoOS.GisMapSharedData.DataContracts.GetMapParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisMapCommand/IGisMapCommand/DeleteMap", ReplyAction="http://vendor.example/2/GisMapCommand/IGisMapCommand/DeleteMapResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://vendor.example/2/GisMapCommand/IGisMapCommand/DeleteMapGisMapServiceFaultFault", Name="GisMapServiceFault")]
        VideoOS.GisMapSharedData.DataContracts.DeleteMapResp DeleteMap(VideoOS.GisMapSharedData.DataContracts.DeleteMapParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisMapCommand/IGisMapCommand/DeleteMap", ReplyAction="http://vendor.example/2/GisMapCommand/IGisMapCommand/DeleteMapResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.DeleteMapResp> DeleteMapAsync(VideoOS.GisMapSharedData.DataContracts.DeleteMapParams parameters);
    }
}

namespace VideoOS.GisMapCommunication.Drarivel {
    using System;
    
    
    public interface IDrarivelClient : VideoOS.GisMapCommunication.IClientBase, System.IDisposable {
        
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindAndAreaResp> GetDrarivelItemsByKindAndAreaAsync(VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindAndAreaParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindResp> GetDrarivelItemsByKindAsync(VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetQuadaRoResp> GetQuadaRoAsync(VideoOS.GisMapSharedData.DataContracts.GetQuadaRoParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemMenuActionsResp> GetDrarivelItemMenuActionsAsync(VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemMenuActionsParams parameters);
        
        VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindAndAreaResp GetDrarivelItemsByKindAndArea(VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindAndAreaParams parameters);
        
        VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindResp GetDrarivelItemsByKind(VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindParams parameters);
        
        VideoOS.GisMapSharedData.DataContracts.GetQuadaRoResp GetQuadaRo(VideoOS.GisMapSharedData.DataContracts.GetQuadaRoParams parameters);
        
        VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemMenuActionsResp GetDrarivelItemMenuActions(VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemMenuActionsParams parameters);

        VideoOS.GisMapSharedData.DataContracts.ActivatePluginActionResp ActivatePluginAction(VideoOS.GisMapSharedData.DataContracts.ActivatePluginActionParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.ActivatePluginActionResp> ActivatePluginActionAsync(VideoOS.GisMapSharedData.DataContracts.ActivatePluginActionParams parameters);
    }
}

namespace VideoOS.GisMapCommunication.Drarivel.Client {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://vendor.example/2/GisDrarivelItemCommand", ConfigurationName="VideoOS.GisMapCommunication.Drarivel.Client.IGisDrarivelItemCommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IGisDrarivelItemCommand {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/GetDrarivelItemsByKindAndArea", ReplyAction="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/GetDrarivelItemsByKindAndAreaResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/GetDrarivelItemsByKindAndAreaGisMapServiceFaultFault", Name="GisMapServiceFault", Namespace="http://vendor.example/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindAndAreaResp GetDrarivelItemsByKindAndArea(VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindAndAreaParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/GetDrarivelItemsByKindAndArea", ReplyAction="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/GetDrarivelItemsByKindAndAreaResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindAndAreaResp> GetDrarivelItemsByKindAndAreaAsync(VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindAndAreaParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/GetDrarivelItemsByKind", ReplyAction="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/GetDrarivelItemsByKindResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/GetDrarivelItemsByKindGisMapServiceFaultFault", Name="GisMapServiceFault", Namespace="http://vendor.example/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindResp GetDrarivelItemsByKind(VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/GetDrarivelItemsByKind", ReplyAction="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/GetDrarivelItemsByKindResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindResp> GetDrarivelItemsByKindAsync(VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/GetQuadaRo", ReplyAction="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/GetQuadaRoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/GetQuadaRoGisMapServiceFaultFault", Name="GisMapServiceFault", Namespace="http://vendor.example/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.GetQuadaRoResp GetQuadaRo(VideoOS.GisMapSharedData.DataContracts.GetQuadaRoParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/GetQuadaRo", ReplyAction="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/GetQuadaRoResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetQuadaRoResp> GetQuadaRoAsync(VideoOS.GisMapSharedData.DataContracts.GetQuadaRoParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/GetDrarivelItemMenuActions", ReplyAction="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/GetDrarivelItemMenuActionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/GetDrarivelItemMenuActionsGisMapServiceFaultFault", Name="GisMapServiceFault", Namespace="http://vendor.example/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemMenuActionsResp GetDrarivelItemMenuActions(VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemMenuActionsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/GetDrarivelItemMenuActions", ReplyAction="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/GetDrarivelItemMenuActionsResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemMenuActionsResp> GetDrarivelItemMenuActionsAsync(VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemMenuActionsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/ActivatePluginAction", ReplyAction="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/ActivatePluginActionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/ActivatePluginActionGisMapServiceFaultFault", Name="GisMapServiceFault", Namespace="http://vendor.example/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.ActivatePluginActionResp ActivatePluginAction(VideoOS.GisMapSharedData.DataContracts.ActivatePluginActionParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/ActivatePluginAction", ReplyAction="http://vendor.example/2/GisDrarivelItemCommand/IGisDrarivelItemCommand/ActivatePluginActionResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.ActivatePluginActionResp> ActivatePluginActionAsync(VideoOS.GisMapSharedData.DataContracts.ActivatePluginActionParams parameters);
    }
}
namespace VideoOS.GisMapCommunication.Notification.Client {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://vendor.example/2/GisNotificationCommand", ConfigurationName="VideoOS.GisMapCommunication.Notification.Client.IGisNotificationCommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IGisNotificationCommand {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisNotificationCommand/IGisNotificationCommand/Dummy", ReplyAction="http://vendor.example/2/GisNotificationCommand/IGisNotificationCommand/DummyResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://vendor.example/2/GisNotificationCommand/IGisNotificationCommand/DummyGisMapServiceFaultFault", Name="GisMapServiceFault", Namespace="http://vendor.example/2/GisMapCommand")]
        void Dummy();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisNotificationCommand/IGisNotificationCommand/Dummy", ReplyAction="http://vendor.example/2/GisNotificationCommand/IGisNotificationCommand/DummyResponse")]
        System.Threading.Tasks.Task DummyAsync();
    }
}
namespace VideoOS.GisMapCommunication.Repository {
    using System;
    
    
    public interface IRepositoryClient : VideoOS.GisMapCommunication.IClientBase, System.IDisposable {
        
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.AddRepositoryResp> AddRepositoryAsync(VideoOS.GisMapSharedData.DataContracts.AddRepositoryParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.UpdateRepositoryResp> UpdateRepositoryAsync(VideoOS.GisMapSharedData.DataContracts.UpdateRepositoryParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetRepositoryResp> GetRepositoryAsync(VideoOS.GisMapSharedData.DataContracts.GetRepositoryParams parameters);
        
        VideoOS.GisMapSharedData.DataContracts.AddRepositoryResp AddRepository(VideoOS.GisMapSharedData.DataContracts.AddRepositoryParams parameters);
        
        VideoOS.GisMapSharedData.DataContracts.UpdateRepositoryResp UpdateRepository(VideoOS.GisMapSharedData.DataContracts.UpdateRepositoryParams parameters);
        
        VideoOS.GisMapSharedData.DataContracts.GetRepositoryResp GetRepository(VideoOS.GisMapSharedData.DataContracts.GetRepositoryParams parameters);
    }
}

namespace VideoOS.GisMapCommunication.Repository.Client {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://vendor.example/2/GisRepositoryCommand", ConfigurationName="VideoOS.GisMapCommunication.Repository.Client.IGisRepositoryCommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IGisRepositoryCommand {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisRepositoryCommand/IGisRepositoryCommand/GetRepository", ReplyAction="http://vendor.example/2/GisRepositoryCommand/IGisRepositoryCommand/GetRepositoryResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://vendor.example/2/GisRepositoryCommand/IGisRepositoryCommand/GetRepositoryGisMapServiceFaultFault", Name="GisMapServiceFault", Namespace="http://vendor.example/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.GetRepositoryResp GetRepository(VideoOS.GisMapSharedData.DataContracts.GetRepositoryParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisRepositoryCommand/IGisRepositoryCommand/GetRepository", ReplyAction="http://vendor.example/2/GisRepositoryCommand/IGisRepositoryCommand/GetRepositoryResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetRepositoryResp> GetRepositoryAsync(VideoOS.GisMapSharedData.DataContracts.GetRepositoryParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisRepositoryCommand/IGisRepositoryCommand/AddRepository", ReplyAction="http://vendor.example/2/GisRepositoryCommand/IGisRepositoryCommand/AddRepositoryResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://vendor.example/2/GisRepositoryCommand/IGisRepositoryCommand/AddRepositoryGisMapServiceFaultFault", Name="GisMapServiceFault", Namespace="http://vendor.example/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.AddRepositoryResp AddRepository(VideoOS.GisMapSharedData.DataContracts.AddRepositoryParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisRepositoryCommand/IGisRepositoryCommand/AddRepository", ReplyAction="http://vendor.example/2/GisRepositoryCommand/IGisRepositoryCommand/AddRepositoryResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.AddRepositoryResp> AddRepositoryAsync(VideoOS.GisMapSharedData.DataContracts.AddRepositoryParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisRepositoryCommand/IGisRepositoryCommand/UpdateRepository", ReplyAction="http://vendor.example/2/GisRepositoryCommand/IGisRepositoryCommand/UpdateRepositoryResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://vendor.example/2/GisRepositoryCommand/IGisRepositoryCommand/UpdateRepositoryGisMapServiceFaultFault", Name="GisMapServiceFault", Namespace="http://vendor.example/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.UpdateRepositoryResp UpdateRepository(VideoOS.GisMapSharedData.DataContracts.UpdateRepositoryParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/2/GisRepositoryCommand/IGisRepositoryCommand/UpdateRepository", ReplyAction="http://vendor.example/2/GisRepositoryCommand/IGisRepositoryCommand/UpdateRepositoryResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.UpdateRepositoryResp> UpdateRepositoryAsync(VideoOS.GisMapSharedData.DataContracts.UpdateRepositoryParams parameters);
    }
}
