using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.GisMapSharedData.DataContracts;

namespace VideoOS.GisMapCommunication.Layer.Client
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(ConfigurationName = "IGisLayerCommand")]
    public interface IGisLayerCommand
    {
        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/AddLayer", ReplyAction = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/AddLayerResponse")]
        AddLayerResp AddLayer(AddLayerParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/AddLayer", ReplyAction = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/AddLayerResponse")]
        Task<AddLayerResp> AddLayerAsync(AddLayerParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/AddLayers", ReplyAction = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/AddLayersResponse")]
        AddLayersResp AddLayers(AddLayersParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/AddLayers", ReplyAction = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/AddLayersResponse")]
        Task<AddLayersResp> AddLayersAsync(AddLayersParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/UpdateLayer", ReplyAction = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/UpdateLayerResponse")]
        UpdateLayerResp UpdateLayer(UpdateLayerParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/UpdateLayer", ReplyAction = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/UpdateLayerResponse")]
        Task<UpdateLayerResp> UpdateLayerAsync(UpdateLayerParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/GetLayer", ReplyAction = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/GetLayerResponse")]
        GetLayerResp GetLayer(GetLayerParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/GetLayer", ReplyAction = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/GetLayerResponse")]
        Task<GetLayerResp> GetLayerAsync(GetLayerParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/GetLayersByMap", ReplyAction = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/GetLayersByMapResponse")]
        GetLayersByMapResp GetLayersByMap(GetLayersByMapParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/GetLayersByMap", ReplyAction = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/GetLayersByMapResponse")]
        Task<GetLayersByMapResp> GetLayersByMapAsync(GetLayersByMapParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/DeleteLayer", ReplyAction = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/DeleteLayerResponse")]
        DeleteLayerResp DeleteLayer(DeleteLayerParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/DeleteLayer", ReplyAction = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/DeleteLayerResponse")]
        Task<DeleteLayerResp> DeleteLayerAsync(DeleteLayerParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/DeleteLayers", ReplyAction = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/DeleteLayersResponse")]
        DeleteLayersResp DeleteLayers(DeleteLayersParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/DeleteLayers", ReplyAction = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/DeleteLayersResponse")]
        Task<DeleteLayersResp> DeleteLayersAsync(DeleteLayersParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/ReorderLayers", ReplyAction = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/ReorderLayersResponse")]
        ReorderLayersResp ReorderLayers(ReorderLayersParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/ReorderLayers", ReplyAction = "http://www.mapvendor.example/2024/05/Layer/IGisLayerCommand/ReorderLayersResponse")]
        Task<ReorderLayersResp> ReorderLayersAsync(ReorderLayersParams parameters);
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GisLayerCommandClient : System.ServiceModel.ClientBase<IGisLayerCommand>, IGisLayerCommand
    {
        public GisLayerCommandClient()
        {
        }

        public GisLayerCommandClient(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public GisLayerCommandClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public GisLayerCommandClient(string endpointConfigurationName, EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public GisLayerCommandClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public AddLayerResp AddLayer(AddLayerParams parameters)
        {
            return Channel.AddLayer(parameters);
        }

        public System.Threading.Tasks.Task<AddLayerResp> AddLayerAsync(AddLayerParams parameters)
        {
            return Channel.AddLayerAsync(parameters);
        }

        public AddLayersResp AddLayers(AddLayersParams parameters)
        {
            return Channel.AddLayers(parameters);
        }

        public System.Threading.Tasks.Task<AddLayersResp> AddLayersAsync(AddLayersParams parameters)
        {
            return Channel.AddLayersAsync(parameters);
        }

        public UpdateLayerResp UpdateLayer(UpdateLayerParams parameters)
        {
            return Channel.UpdateLayer(parameters);
        }

        public System.Threading.Tasks.Task<UpdateLayerResp> UpdateLayerAsync(UpdateLayerParams parameters)
        {
            return Channel.UpdateLayerAsync(parameters);
        }

        public GetLayerResp GetLayer(GetLayerParams parameters)
        {
            return Channel.GetLayer(parameters);
        }

        public System.Threading.Tasks.Task<GetLayerResp> GetLayerAsync(GetLayerParams parameters)
        {
            return Channel.GetLayerAsync(parameters);
        }

        public GetLayersByMapResp GetLayersByMap(GetLayersByMapParams parameters)
        {
            return Channel.GetLayersByMap(parameters);
        }

        public System.Threading.Tasks.Task<GetLayersByMapResp> GetLayersByMapAsync(GetLayersByMapParams parameters)
        {
            return Channel.GetLayersByMapAsync(parameters);
        }

        public DeleteLayerResp DeleteLayer(DeleteLayerParams parameters)
        {
            return Channel.DeleteLayer(parameters);
        }

        public System.Threading.Tasks.Task<DeleteLayerResp> DeleteLayerAsync(DeleteLayerParams parameters)
        {
            return Channel.DeleteLayerAsync(parameters);
        }

        public DeleteLayersResp DeleteLayers(DeleteLayersParams parameters)
        {
            return Channel.DeleteLayers(parameters);
        }

        public System.Threading.Tasks.Task<DeleteLayersResp> DeleteLayersAsync(DeleteLayersParams parameters)
        {
            return Channel.DeleteLayersAsync(parameters);
        }

        public ReorderLayersResp ReorderLayers(ReorderLayersParams parameters)
        {
            return Channel.ReorderLayers(parameters);
        }

        public System.Threading.Tasks.Task<ReorderLayersResp> ReorderLayersAsync(ReorderLayersParams parameters)
        {
            return Channel.ReorderLayersAsync(parameters);
        }
    }
}
