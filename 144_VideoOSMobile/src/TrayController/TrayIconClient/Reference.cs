#pragma warning disable 1591

namespace VideoOS.Mobile.TrayController.TrayIconClient {
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.ServiceModel;
    using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
    using VideoOS.Mobile.TrayIconComm.TrayComm;
    using VideoOS.Mobile.Utilities;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://TrayIconClient", ConfigurationName="TrayIconClient.ITrayIconService")]
    public interface ITrayIconService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://TrayIconClient/ITrayIconService/DoWork", ReplyAction="http://TrayIconClient/ITrayIconService/DoWorkResponse")]
        string DoWork();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://TrayIconClient/ITrayIconService/GetServerVersion", ReplyAction="http://TrayIconClient/ITrayIconService/GetServerVersionResponse")]
        string GetServerVersion(char separator);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://TrayIconClient/ITrayIconService/GetDailyLogFileName", ReplyAction="http://TrayIconClient/ITrayIconService/GetDailyLogFileNameResponse")]
        CommonReturnCode GetDailyLogFileName(out string logFileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://TrayIconClient/ITrayIconService/GetDailyLogDirectory", ReplyAction="http://TrayIconClient/ITrayIconService/GetDailyLogDirectoryResponse")]
        CommonReturnCode GetDailyLogDirectory(out string logDirectory);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://TrayIconClient/ITrayIconService/GetExportDirectory", ReplyAction="http://TrayIconClient/ITrayIconService/GetExportDirectoryResponse")]
        CommonReturnCode GetExportDirectory(out string expDirectory);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://TrayIconClient/ITrayIconService/GetCurrentPortNumber", ReplyAction="http://TrayIconClient/ITrayIconService/GetCurrentPortNumberResponse")]
        int GetCurrentPortNumber();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://TrayIconClient/ITrayIconService/GetCurrentSecuredPortNumber", ReplyAction="http://TrayIconClient/ITrayIconService/GetCurrentSecuredPortNumberResponse")]
        int GetCurrentSecuredPortNumber();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://TrayIconClient/ITrayIconService/GetServerStatus", ReplyAction="http://TrayIconClient/ITrayIconService/GetServerStatusResponse")]
        ServerStatus GetServerStatus();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://TrayIconClient/ITrayIconService/GetSurveillanceServerCredentials", ReplyAction="http://TrayIconClient/ITrayIconService/GetSurveillanceServerCredentialsResponse")]
        ServerCredentials GetSurveillanceServerCredentials(out string errorMessage);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://TrayIconClient/ITrayIconService/GetWebClientUrl", ReplyAction="http://TrayIconClient/ITrayIconService/GetWebClientUrlResponse")]
        CommonReturnCode GetWebClientUrl(out string webClientUrl);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://TrayIconClient/ITrayIconService/ServerConnectionState", ReplyAction="http://TrayIconClient/ITrayIconService/ServerConnectionStateResponse")]
        MobileServerState ServerConnectionState(out string surveillanceName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://TrayIconClient/ITrayIconService/CheckLogin", ReplyAction="http://TrayIconClient/ITrayIconService/CheckLoginResponse")]
        ValidationResult CheckLogin(string serverURI, string username, string password);
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class TrayIconServiceClient : System.ServiceModel.ClientBase<ITrayIconService>, ITrayIconService {
        
        public TrayIconServiceClient() {
        }
        
        public TrayIconServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public TrayIconServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TrayIconServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TrayIconServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string DoWork() {
            return base.Channel.DoWork();
        }
        
        public string GetServerVersion(char separator) {
            return base.Channel.GetServerVersion(separator);
        }
        
        public CommonReturnCode GetDailyLogFileName(out string logFileName) {
            return base.Channel.GetDailyLogFileName(out logFileName);
        }
        
        public CommonReturnCode GetDailyLogDirectory(out string logDirectory) {
            return base.Channel.GetDailyLogDirectory(out logDirectory);
        }
        
        public CommonReturnCode GetExportDirectory(out string expDirectory) {
            return base.Channel.GetExportDirectory(out expDirectory);
        }
        
        public int GetCurrentPortNumber() {
            return base.Channel.GetCurrentPortNumber();
        }
        
        public int GetCurrentSecuredPortNumber() {
            return base.Channel.GetCurrentSecuredPortNumber();
        }
        
        public ServerStatus GetServerStatus() {
            return base.Channel.GetServerStatus();
        }
        
        public ServerCredentials GetSurveillanceServerCredentials(out string errorMessage) {
            return base.Channel.GetSurveillanceServerCredentials(out errorMessage);
        }
        
        public CommonReturnCode GetWebClientUrl(out string webClientUrl) {
            return base.Channel.GetWebClientUrl(out webClientUrl);
        }
        
        public MobileServerState ServerConnectionState(out string surveillanceName) {
            return base.Channel.ServerConnectionState(out surveillanceName);
        }
        
        public ValidationResult CheckLogin(string serverURI, string username, string password) {
            return base.Channel.CheckLogin(serverURI, username, password);
        }
    }
}
#pragma warning restore 1591
