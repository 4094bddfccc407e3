using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.GisMapSharedData.DataContracts;

namespace VideoOS.GisMapCommunication.Map.Client
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(ConfigurationName = "IGisMapCommand")]
    public interface IGisMapCommand
    {
        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Map/IGisMapCommand/AddMap", ReplyAction = "http://www.mapvendor.example/2024/05/Map/IGisMapCommand/AddMapResponse")]
        AddMapResp AddMap(AddMapParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Map/IGisMapCommand/AddMap", ReplyAction = "http://www.mapvendor.example/2024/05/Map/IGisMapCommand/AddMapResponse")]
        Task<AddMapResp> AddMapAsync(AddMapParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Map/IGisMapCommand/UpdateMap", ReplyAction = "http://www.mapvendor.example/2024/05/Map/IGisMapCommand/UpdateMapResponse")]
        UpdateMapResp UpdateMap(UpdateMapParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Map/IGisMapCommand/UpdateMap", ReplyAction = "http://www.mapvendor.example/2024/05/Map/IGisMapCommand/UpdateMapResponse")]
        Task<UpdateMapResp> UpdateMapAsync(UpdateMapParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Map/IGisMapCommand/BrowseMaps", ReplyAction = "http://www.mapvendor.example/2024/05/Map/IGisMapCommand/BrowseMapsResponse")]
        BrowseMapsResp BrowseMaps(BrowseMapsParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Map/IGisMapCommand/BrowseMaps", ReplyAction = "http://www.mapvendor.example/2024/05/Map/IGisMapCommand/BrowseMapsResponse")]
        Task<BrowseMapsResp> BrowseMapsAsync(BrowseMapsParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Map/IGisMapCommand/GetMap", ReplyAction = "http://www.mapvendor.example/2024/05/Map/IGisMapCommand/GetMapResponse")]
        GetMapResp GetMap(GetMapParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Map/IGisMapCommand/GetMap", ReplyAction = "http://www.mapvendor.example/2024/05/Map/IGisMapCommand/GetMapResponse")]
        Task<GetMapResp> GetMapAsync(GetMapParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Map/IGisMapCommand/DeleteMap", ReplyAction = "http://www.mapvendor.example/2024/05/Map/IGisMapCommand/DeleteMapResponse")]
        DeleteMapResp DeleteMap(DeleteMapParams parameters);

        [OperationContract(Action = "http://www.mapvendor.example/2024/05/Map/IGisMapCommand/DeleteMap", ReplyAction = "http://www.mapvendor.example/2024/05/Map/IGisMapCommand/DeleteMapResponse")]
        Task<DeleteMapResp> DeleteMapAsync(DeleteMapParams parameters);
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GisMapCommandClient : System.ServiceModel.ClientBase<IGisMapCommand>, IGisMapCommand
    {
        public GisMapCommandClient()
        {
        }

        public GisMapCommandClient(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public GisMapCommandClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public GisMapCommandClient(string endpointConfigurationName, EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public GisMapCommandClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public AddMapResp AddMap(AddMapParams parameters)
        {
            return Channel.AddMap(parameters);
        }

        public System.Threading.Tasks.Task<AddMapResp> AddMapAsync(AddMapParams parameters)
        {
            return Channel.AddMapAsync(parameters);
        }

        public UpdateMapResp UpdateMap(UpdateMapParams parameters)
        {
            return Channel.UpdateMap(parameters);
        }

        public System.Threading.Tasks.Task<UpdateMapResp> UpdateMapAsync(UpdateMapParams parameters)
        {
            return Channel.UpdateMapAsync(parameters);
        }

        public BrowseMapsResp BrowseMaps(BrowseMapsParams parameters)
        {
            return Channel.BrowseMaps(parameters);
        }

        public System.Threading.Tasks.Task<BrowseMapsResp> BrowseMapsAsync(BrowseMapsParams parameters)
        {
            return Channel.BrowseMapsAsync(parameters);
        }

        public GetMapResp GetMap(GetMapParams parameters)
        {
            return Channel.GetMap(parameters);
        }

        public System.Threading.Tasks.Task<GetMapResp> GetMapAsync(GetMapParams parameters)
        {
            return Channel.GetMapAsync(parameters);
        }

        public DeleteMapResp DeleteMap(DeleteMapParams parameters)
        {
            return Channel.DeleteMap(parameters);
        }

        public System.Threading.Tasks.Task<DeleteMapResp> DeleteMapAsync(DeleteMapParams parameters)
        {
            return Channel.DeleteMapAsync(parameters);
        }
    }
}
