namespace VideoOS.GisMapCommunication.Item.Client {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/GisItemCommand", ConfigurationName="VideoOS.GisMapCommunication.Item.Client.IGisItemCommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IGisItemCommand {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/AddItem", ReplyAction="http://videoos.net/2/GisItemCommand/IGisItemCommand/AddItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/AddItemGisMapServiceFaultFault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.AddItemResp AddItem(VideoOS.GisMapSharedData.DataContracts.AddItemParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/AddItem", ReplyAction="http://videoos.net/2/GisItemCommand/IGisItemCommand/AddItemResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.AddItemResp> AddItemAsync(VideoOS.GisMapSharedData.DataContracts.AddItemParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/AddItems", ReplyAction="http://videoos.net/2/GisItemCommand/IGisItemCommand/AddItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/AddItemsGisMapServiceFaultFault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.AddItemsResp AddItems(VideoOS.GisMapSharedData.DataContracts.AddItemsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/AddItems", ReplyAction="http://videoos.net/2/GisItemCommand/IGisItemCommand/AddItemsResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.AddItemsResp> AddItemsAsync(VideoOS.GisMapSharedData.DataContracts.AddItemsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/UpdateItem", ReplyAction="http://videoos.net/2/GisItemCommand/IGisItemCommand/UpdateItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/UpdateItemGisMapServiceFaultFault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.UpdateItemResp UpdateItem(VideoOS.GisMapSharedData.DataContracts.UpdateItemParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/UpdateItem", ReplyAction="http://videoos.net/2/GisItemCommand/IGisItemCommand/UpdateItemResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.UpdateItemResp> UpdateItemAsync(VideoOS.GisMapSharedData.DataContracts.UpdateItemParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/UpdateItems", ReplyAction="http://videoos.net/2/GisItemCommand/IGisItemCommand/UpdateItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/UpdateItemsGisMapServiceFaultFault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.UpdateItemsResp UpdateItems(VideoOS.GisMapSharedData.DataContracts.UpdateItemsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/UpdateItems", ReplyAction="http://videoos.net/2/GisItemCommand/IGisItemCommand/UpdateItemsResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.UpdateItemsResp> UpdateItemsAsync(VideoOS.GisMapSharedData.DataContracts.UpdateItemsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/GetItem", ReplyAction="http://videoos.net/2/GisItemCommand/IGisItemCommand/GetItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/GetItemGisMapServiceFaultFault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.GetItemResp GetItem(VideoOS.GisMapSharedData.DataContracts.GetItemParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/GetItem", ReplyAction="http://videoos.net/2/GisItemCommand/IGisItemCommand/GetItemResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetItemResp> GetItemAsync(VideoOS.GisMapSharedData.DataContracts.GetItemParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/GetItemsByLayer", ReplyAction="http://videoos.net/2/GisItemCommand/IGisItemCommand/GetItemsByLayerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/GetItemsByLayerGisMapServiceFaultFault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.GetItemsByLayerResp GetItemsByLayer(VideoOS.GisMapSharedData.DataContracts.GetItemsByLayerParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/GetItemsByLayer", ReplyAction="http://videoos.net/2/GisItemCommand/IGisItemCommand/GetItemsByLayerResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetItemsByLayerResp> GetItemsByLayerAsync(VideoOS.GisMapSharedData.DataContracts.GetItemsByLayerParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/DeleteItem", ReplyAction="http://videoos.net/2/GisItemCommand/IGisItemCommand/DeleteItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/DeleteItemGisMapServiceFaultFault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.DeleteItemResp DeleteItem(VideoOS.GisMapSharedData.DataContracts.DeleteItemParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/DeleteItem", ReplyAction="http://videoos.net/2/GisItemCommand/IGisItemCommand/DeleteItemResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.DeleteItemResp> DeleteItemAsync(VideoOS.GisMapSharedData.DataContracts.DeleteItemParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/DeleteItems", ReplyAction="http://videoos.net/2/GisItemCommand/IGisItemCommand/DeleteItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/DeleteItemsGisMapServiceFaultFault", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.DeleteItemsResp DeleteItems(VideoOS.GisMapSharedData.DataContracts.DeleteItemsParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisItemCommand/IGisItemCommand/DeleteItems", ReplyAction="http://videoos.net/2/GisItemCommand/IGisItemCommand/DeleteItemsResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.DeleteItemsResp> DeleteItemsAsync(VideoOS.GisMapSharedData.DataContracts.DeleteItemsParams parameters);
    }
}
