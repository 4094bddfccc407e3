namespace VideoOS.GisMapCommunication.Layer.Client {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/GisLayerCommand", ConfigurationName="VideoOS.GisMapCommunication.Layer.Client.IGisLayerCommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IGisLayerCommand {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/AddLayer", ReplyAction="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/AddLayerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/AddLayerGisMapServiceFaultFault" +
            "", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.AddLayerResp AddLayer(VideoOS.GisMapSharedData.DataContracts.AddLayerParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/AddLayer", ReplyAction="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/AddLayerResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.AddLayerResp> AddLayerAsync(VideoOS.GisMapSharedData.DataContracts.AddLayerParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/AddLayers", ReplyAction="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/AddLayersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/AddLayersGisMapServiceFaultFault" +
            "", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.AddLayersResp AddLayers(VideoOS.GisMapSharedData.DataContracts.AddLayersParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/AddLayers", ReplyAction="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/AddLayersResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.AddLayersResp> AddLayersAsync(VideoOS.GisMapSharedData.DataContracts.AddLayersParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/UpdateLayer", ReplyAction="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/UpdateLayerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/UpdateLayerGisMapServiceFaultFaul" +
            "t", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.UpdateLayerResp UpdateLayer(VideoOS.GisMapSharedData.DataContracts.UpdateLayerParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/UpdateLayer", ReplyAction="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/UpdateLayerResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.UpdateLayerResp> UpdateLayerAsync(VideoOS.GisMapSharedData.DataContracts.UpdateLayerParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/GetLayer", ReplyAction="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/GetLayerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/GetLayerGisMapServiceFaultFaul" +
            "t", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.GetLayerResp GetLayer(VideoOS.GisMapSharedData.DataContracts.GetLayerParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/GetLayer", ReplyAction="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/GetLayerResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetLayerResp> GetLayerAsync(VideoOS.GisMapSharedData.DataContracts.GetLayerParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/GetLayersByMap", ReplyAction="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/GetLayersByMapResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/GetLayersByMapGisMapServiceFaultFaul" +
            "t", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.GetLayersByMapResp GetLayersByMap(VideoOS.GisMapSharedData.DataContracts.GetLayersByMapParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/GetLayersByMap", ReplyAction="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/GetLayersByMapResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetLayersByMapResp> GetLayersByMapAsync(VideoOS.GisMapSharedData.DataContracts.GetLayersByMapParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/DeleteLayer", ReplyAction="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/DeleteLayerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/DeleteLayerGisMapServiceFaultFaul" +
            "t", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.DeleteLayerResp DeleteLayer(VideoOS.GisMapSharedData.DataContracts.DeleteLayerParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/DeleteLayer", ReplyAction="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/DeleteLayerResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.DeleteLayerResp> DeleteLayerAsync(VideoOS.GisMapSharedData.DataContracts.DeleteLayerParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/DeleteLayers", ReplyAction="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/DeleteLayersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/DeleteLayersGisMapServiceFaultFaul" +
            "t", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.DeleteLayersResp DeleteLayers(VideoOS.GisMapSharedData.DataContracts.DeleteLayersParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/DeleteLayers", ReplyAction="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/DeleteLayersResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.DeleteLayersResp> DeleteLayersAsync(VideoOS.GisMapSharedData.DataContracts.DeleteLayersParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/ReorderLayers", ReplyAction="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/ReorderLayersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.GisMapSharedData.DataContracts.GisMapServiceFault), Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/ReorderLayersGisMapServiceFaultFa" +
            "ult", Name="GisMapServiceFault", Namespace="http://videoos.net/2/GisMapCommand")]
        VideoOS.GisMapSharedData.DataContracts.ReorderLayersResp ReorderLayers(VideoOS.GisMapSharedData.DataContracts.ReorderLayersParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/ReorderLayers", ReplyAction="http://videoos.net/2/GisLayerCommand/IGisLayerCommand/ReorderLayersResponse")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.ReorderLayersResp> ReorderLayersAsync(VideoOS.GisMapSharedData.DataContracts.ReorderLayersParams parameters);
    }
}
