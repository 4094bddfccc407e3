using System.Diagnostics;
using System.ServiceModel;
using System.CodeDom.Compiler;

[GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[DebuggerStepThroughAttribute()]
public class TransactWebServiceClient : System.ServiceModel.ClientBase<ITransactWebService>, ITransactWebService {
    
    public TransactWebServiceClient() {
    }
    
    public TransactWebServiceClient(string endpointConfigurationName) : 
            base(endpointConfigurationName) {
    }
    
    public TransactWebServiceClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public TransactWebServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public TransactWebServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }
    
    public string GetTestMsg() {
        return base.Channel.GetTestMsg();
    }
    
    public VideoOS.Platform.SDK.Proxy.Transact.WSTransactSource[] GetSources(string token) {
        return base.Channel.GetSources(token);
    }
    
    public VideoOS.Platform.SDK.Proxy.Transact.WSTransactSourceState GetSourceState(string token, System.Guid sourceId) {
        return base.Channel.GetSourceState(token, sourceId);
    }
    
    public VideoOS.Platform.SDK.Proxy.Transact.WSTransactLine[] GetLiveLines(string token, System.Guid sourceId, int maxLines) {
        return base.Channel.GetLiveLines(token, sourceId, maxLines);
    }
    
    public VideoOS.Platform.SDK.Proxy.Transact.WSTransactLine[] GetLinesBeforeTime(string token, System.Guid sourceId, System.DateTime baseTime, int maxLines) {
        return base.Channel.GetLinesBeforeTime(token, sourceId, baseTime, maxLines);
    }
    
    public VideoOS.Platform.SDK.Proxy.Transact.WSTransactLine[] GetLinesAfterTime(string token, System.Guid sourceId, System.DateTime baseTime, int maxLines) {
        return base.Channel.GetLinesAfterTime(token, sourceId, baseTime, maxLines);
    }
    
    public VideoOS.Platform.SDK.Proxy.Transact.WSTransactLine[] GetLinesBeforeID(string token, System.Guid sourceId, int lineId, int maxLines) {
        return base.Channel.GetLinesBeforeID(token, sourceId, lineId, maxLines);
    }
    
    public VideoOS.Platform.SDK.Proxy.Transact.WSTransactLine[] GetLinesAfterID(string token, System.Guid sourceId, int lineId, int maxLines) {
        return base.Channel.GetLinesAfterID(token, sourceId, lineId, maxLines);
    }
    
    public string GetData(string token, string query, int maxLines) {
        return base.Channel.GetData(token, query, maxLines);
    }
}
