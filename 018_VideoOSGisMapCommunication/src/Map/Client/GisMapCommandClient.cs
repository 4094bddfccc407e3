namespace VideoOS.GisMapCommunication.Map.Client
{
  using System.ServiceModel;
  using System.Threading.Tasks;
  using System.Diagnostics;
  using System.CodeDom.Compiler;

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GisMapCommandClient : ClientBase<VideoOS.GisMapCommunication.Map.Client.IGisMapCommand>, VideoOS.GisMapCommunication.Map.Client.IGisMapCommand {
        
        public GisMapCommandClient() {
        }
        
        public GisMapCommandClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public GisMapCommandClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public GisMapCommandClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public GisMapCommandClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public VideoOS.GisMapSharedData.DataContracts.AddMapResp AddMap(VideoOS.GisMapSharedData.DataContracts.AddMapParams parameters) {
            return base.Channel.AddMap(parameters);
        }
        
        public System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.AddMapResp> AddMapAsync(VideoOS.GisMapSharedData.DataContracts.AddMapParams parameters) {
            return base.Channel.AddMapAsync(parameters);
        }
        
        public VideoOS.GisMapSharedData.DataContracts.UpdateMapResp UpdateMap(VideoOS.GisMapSharedData.DataContracts.UpdateMapParams parameters) {
            return base.Channel.UpdateMap(parameters);
        }
        
        public System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.UpdateMapResp> UpdateMapAsync(VideoOS.GisMapSharedData.DataContracts.UpdateMapParams parameters) {
            return base.Channel.UpdateMapAsync(parameters);
        }
        
        public VideoOS.GisMapSharedData.DataContracts.BrowseMapsResp BrowseMaps(VideoOS.GisMapSharedData.DataContracts.BrowseMapsParams parameters) {
            return base.Channel.BrowseMaps(parameters);
        }
        
        public System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.BrowseMapsResp> BrowseMapsAsync(VideoOS.GisMapSharedData.DataContracts.BrowseMapsParams parameters) {
            return base.Channel.BrowseMapsAsync(parameters);
        }
        
        public VideoOS.GisMapSharedData.DataContracts.GetMapResp GetMap(VideoOS.GisMapSharedData.DataContracts.GetMapParams parameters) {
            return base.Channel.GetMap(parameters);
        }
        
        public System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetMapResp> GetMapAsync(VideoOS.GisMapSharedData.DataContracts.GetMapParams parameters) {
            return base.Channel.GetMapAsync(parameters);
        }
        
        public VideoOS.GisMapSharedData.DataContracts.DeleteMapResp DeleteMap(VideoOS.GisMapSharedData.DataContracts.DeleteMapParams parameters) {
            return base.Channel.DeleteMap(parameters);
        }
        
        public System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.DeleteMapResp> DeleteMapAsync(VideoOS.GisMapSharedData.DataContracts.DeleteMapParams parameters) {
            return base.Channel.DeleteMapAsync(parameters);
        }
    }
}
