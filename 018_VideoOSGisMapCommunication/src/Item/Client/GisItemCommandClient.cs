namespace VideoOS.GisMapCommunication.Item.Client {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class GisItemCommandClient : System.ServiceModel.ClientBase<IGisItemCommand>, IGisItemCommand {
        
        public GisItemCommandClient() {
        }
        
        public GisItemCommandClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public GisItemCommandClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public GisItemCommandClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public GisItemCommandClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public VideoOS.GisMapSharedData.DataContracts.AddItemResp AddItem(VideoOS.GisMapSharedData.DataContracts.AddItemParams parameters) {
            return base.Channel.AddItem(parameters);
        }
        
        public System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.AddItemResp> AddItemAsync(VideoOS.GisMapSharedData.DataContracts.AddItemParams parameters) {
            return base.Channel.AddItemAsync(parameters);
        }
        
        public VideoOS.GisMapSharedData.DataContracts.AddItemsResp AddItems(VideoOS.GisMapSharedData.DataContracts.AddItemsParams parameters) {
            return base.Channel.AddItems(parameters);
        }
        
        public System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.AddItemsResp> AddItemsAsync(VideoOS.GisMapSharedData.DataContracts.AddItemsParams parameters) {
            return base.Channel.AddItemsAsync(parameters);
        }
        
        public VideoOS.GisMapSharedData.DataContracts.UpdateItemResp UpdateItem(VideoOS.GisMapSharedData.DataContracts.UpdateItemParams parameters) {
            return base.Channel.UpdateItem(parameters);
        }
        
        public System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.UpdateItemResp> UpdateItemAsync(VideoOS.GisMapSharedData.DataContracts.UpdateItemParams parameters) {
            return base.Channel.UpdateItemAsync(parameters);
        }
        
        public VideoOS.GisMapSharedData.DataContracts.UpdateItemsResp UpdateItems(VideoOS.GisMapSharedData.DataContracts.UpdateItemsParams parameters) {
            return base.Channel.UpdateItems(parameters);
        }
        
        public System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.UpdateItemsResp> UpdateItemsAsync(VideoOS.GisMapSharedData.DataContracts.UpdateItemsParams parameters) {
            return base.Channel.UpdateItemsAsync(parameters);
        }
        
        public VideoOS.GisMapSharedData.DataContracts.GetItemResp GetItem(VideoOS.GisMapSharedData.DataContracts.GetItemParams parameters) {
            return base.Channel.GetItem(parameters);
        }
        
        public System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetItemResp> GetItemAsync(VideoOS.GisMapSharedData.DataContracts.GetItemParams parameters) {
            return base.Channel.GetItemAsync(parameters);
        }
        
        public VideoOS.GisMapSharedData.DataContracts.GetItemsByLayerResp GetItemsByLayer(VideoOS.GisMapSharedData.DataContracts.GetItemsByLayerParams parameters) {
            return base.Channel.GetItemsByLayer(parameters);
        }
        
        public System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetItemsByLayerResp> GetItemsByLayerAsync(VideoOS.GisMapSharedData.DataContracts.GetItemsByLayerParams parameters) {
            return base.Channel.GetItemsByLayerAsync(parameters);
        }
        
        public VideoOS.GisMapSharedData.DataContracts.DeleteItemResp DeleteItem(VideoOS.GisMapSharedData.DataContracts.DeleteItemParams parameters) {
            return base.Channel.DeleteItem(parameters);
        }
        
        public System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.DeleteItemResp> DeleteItemAsync(VideoOS.GisMapSharedData.DataContracts.DeleteItemParams parameters) {
            return base.Channel.DeleteItemAsync(parameters);
        }
        
        public VideoOS.GisMapSharedData.DataContracts.DeleteItemsResp DeleteItems(VideoOS.GisMapSharedData.DataContracts.DeleteItemsParams parameters) {
            return base.Channel.DeleteItems(parameters);
        }
        
        public System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.DeleteItemsResp> DeleteItemsAsync(VideoOS.GisMapSharedData.DataContracts.DeleteItemsParams parameters) {
            return base.Channel.DeleteItemsAsync(parameters);
        }
    }
}
