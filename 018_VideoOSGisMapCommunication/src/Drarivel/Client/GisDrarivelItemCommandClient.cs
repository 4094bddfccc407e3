namespace VideoOS.GisMapCommunication.Drarivel.Client
{
  using System.ServiceModel;
  using System.Threading.Tasks;
  using System.Diagnostics;
  using System.CodeDom.Compiler;

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GisDrarivelItemCommandClient : ClientBase<VideoOS.GisMapCommunication.Drarivel.Client.IGisDrarivelItemCommand>, VideoOS.GisMapCommunication.Drarivel.Client.IGisDrarivelItemCommand {
        
        public GisDrarivelItemCommandClient() {
        }
        
        public GisDrarivelItemCommandClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public GisDrarivelItemCommandClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public GisDrarivelItemCommandClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public GisDrarivelItemCommandClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindAndAreaResp GetDrarivelItemsByKindAndArea(VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindAndAreaParams parameters) {
            return base.Channel.GetDrarivelItemsByKindAndArea(parameters);
        }
        
        public System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindAndAreaResp> GetDrarivelItemsByKindAndAreaAsync(VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindAndAreaParams parameters) {
            return base.Channel.GetDrarivelItemsByKindAndAreaAsync(parameters);
        }
        
        public VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindResp GetDrarivelItemsByKind(VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindParams parameters) {
            return base.Channel.GetDrarivelItemsByKind(parameters);
        }
        
        public System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindResp> GetDrarivelItemsByKindAsync(VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemsByKindParams parameters) {
            return base.Channel.GetDrarivelItemsByKindAsync(parameters);
        }
        
        public VideoOS.GisMapSharedData.DataContracts.GetQuadaRoResp GetQuadaRo(VideoOS.GisMapSharedData.DataContracts.GetQuadaRoParams parameters) {
            return base.Channel.GetQuadaRo(parameters);
        }
        
        public System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetQuadaRoResp> GetQuadaRoAsync(VideoOS.GisMapSharedData.DataContracts.GetQuadaRoParams parameters) {
            return base.Channel.GetQuadaRoAsync(parameters);
        }
        
        public VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemMenuActionsResp GetDrarivelItemMenuActions(VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemMenuActionsParams parameters) {
            return base.Channel.GetDrarivelItemMenuActions(parameters);
        }
        
        public System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemMenuActionsResp> GetDrarivelItemMenuActionsAsync(VideoOS.GisMapSharedData.DataContracts.GetDrarivelItemMenuActionsParams parameters) {
            return base.Channel.GetDrarivelItemMenuActionsAsync(parameters);
        }
        
        public VideoOS.GisMapSharedData.DataContracts.ActivatePluginActionResp ActivatePluginAction(VideoOS.GisMapSharedData.DataContracts.ActivatePluginActionParams parameters) {
            return base.Channel.ActivatePluginAction(parameters);
        }
        
        public System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.ActivatePluginActionResp> ActivatePluginActionAsync(VideoOS.GisMapSharedData.DataContracts.ActivatePluginActionParams parameters) {
            return base.Channel.ActivatePluginActionAsync(parameters);
        }
    }
}
