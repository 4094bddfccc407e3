#pragma warning disable CS1591

namespace VideoOS.LPR.Common.WCF.Client
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/LPRCommand", ConfigurationName="VideoOS.LPR.Common.WCF.Client.IServerCommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IServerCommand
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IServerCommand/GetVersion", ReplyAction="http://videoos.net/2/LPRCommand/IServerCommand/GetVersionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IServerCommand/GetVersionServiceFaultFault", Name="ServiceFault")]
        Common.WCF.DataContracts.GetVersionResp GetVersion(string token, Common.WCF.DataContracts.GetVersionParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IServerCommand/GetVersion", ReplyAction="http://videoos.net/2/LPRCommand/IServerCommand/GetVersionResponse")]
        System.Threading.Tasks.Task<Common.WCF.DataContracts.GetVersionResp> GetVersionAsync(string token, Common.WCF.DataContracts.GetVersionParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IServerCommand/GetStatus", ReplyAction="http://videoos.net/2/LPRCommand/IServerCommand/GetStatusResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IServerCommand/GetStatusServiceFaultFault", Name="ServiceFault")]
        Common.WCF.DataContracts.GetStatusResp GetStatus(string token, Common.WCF.DataContracts.GetStatusParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IServerCommand/GetStatus", ReplyAction="http://videoos.net/2/LPRCommand/IServerCommand/GetStatusResponse")]
        System.Threading.Tasks.Task<Common.WCF.DataContracts.GetStatusResp> GetStatusAsync(string token, Common.WCF.DataContracts.GetStatusParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IServerCommand/GetIntradaCountryModules", ReplyAction="http://videoos.net/2/LPRCommand/IServerCommand/GetIntradaCountryModulesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IServerCommand/GetIntradaCountryModulesServiceFaultFa" +
            "ult", Name="ServiceFault")]
        Common.WCF.DataContracts.GetIntradaCountryModulesResp GetIntradaCountryModules(string token, Common.WCF.DataContracts.GetIntradaCountryModulesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IServerCommand/GetIntradaCountryModules", ReplyAction="http://videoos.net/2/LPRCommand/IServerCommand/GetIntradaCountryModulesResponse")]
        System.Threading.Tasks.Task<Common.WCF.DataContracts.GetIntradaCountryModulesResp> GetIntradaCountryModulesAsync(string token, Common.WCF.DataContracts.GetIntradaCountryModulesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IServerCommand/GetDetectedLicensePlates", ReplyAction="http://videoos.net/2/LPRCommand/IServerCommand/GetDetectedLicensePlatesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IServerCommand/GetDetectedLicensePlatesServiceFaultFault" +
            "", Name="ServiceFault")]
        Common.WCF.DataContracts.GetDetectedLicensePlatesResp GetDetectedLicensePlates(string token, Common.WCF.DataContracts.GetDetectedLicensePlatesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IServerCommand/GetDetectedLicensePlates", ReplyAction="http://videoos.net/2/LPRCommand/IServerCommand/GetDetectedLicensePlatesResponse")]
        System.Threading.Tasks.Task<Common.WCF.DataContracts.GetDetectedLicensePlatesResp> GetDetectedLicensePlatesAsync(string token, Common.WCF.DataContracts.GetDetectedLicensePlatesParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IServerCommand/SystemConfigurationHasChanged", ReplyAction="http://videoos.net/2/LPRCommand/IServerCommand/SystemConfigurationHasChangedResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IServerCommand/SystemConfigurationHasChangedServic" +
            "eFaultFault", Name="ServiceFault")]
        Common.WCF.DataContracts.SystemConfigurationHasChangedResp SystemConfigurationHasChanged(string token, Common.WCF.DataContracts.SystemConfigurationHasChangedParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IServerCommand/SystemConfigurationHasChanged", ReplyAction="http://videoos.net/2/LPRCommand/IServerCommand/SystemConfigurationHasChangedResponse" +
            "")]
        System.Threading.Tasks.Task<Common.WCF.DataContracts.SystemConfigurationHasChangedResp> SystemConfigurationHasChangedAsync(string token, Common.WCF.DataContracts.SystemConfigurationHasChangedParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IServerCommand/AnalyzeJpeg", ReplyAction="http://videoos.net/2/LPRCommand/IServerCommand/AnalyzeJpegResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IServerCommand/AnalyzeJpegServiceFaultFault", Name="ServiceFault")]
        Common.WCF.DataContracts.AnalyzeJpegResp AnalyzeJpeg(string token, Common.WCF.DataContracts.AnalyzeJpegParams parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IServerCommand/AnalyzeJpeg", ReplyAction="http://videoos.net/2/LPRCommand/IServerCommand/AnalyzeJpegResponse")]
        System.Threading.Tasks.Task<Common.WCF.DataContracts.AnalyzeJpegResp> AnalyzeJpegAsync(string token, Common.WCF.DataContracts.AnalyzeJpegParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IServerCommand/TestPreviewStart", ReplyAction="http://videoos.net/2/LPRCommand/IServerCommand/TestPreviewStartResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IServerCommand/TestPreviewStartServiceFaultFault", Name="ServiceFault")]
        Common.WCF.DataContracts.TestPreviewStartResp TestPreviewStart(string token, Common.WCF.DataContracts.TestPreviewStartParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IServerCommand/TestPreviewStop", ReplyAction="http://videoos.net/2/LPRCommand/IServerCommand/TestPreviewStopResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IServerCommand/TestPreviewStopServiceFaultFault", Name="ServiceFault")]
        Common.WCF.DataContracts.TestPreviewStopResp TestPreviewStop(string token, Common.WCF.DataContracts.TestPreviewStopParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IServerCommand/TestPreviewGetStatus", ReplyAction="http://videoos.net/2/LPRCommand/IServerCommand/TestPreviewGetStatusResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IServerCommand/TestPreviewGetStatusServiceFaultFault", Name="ServiceFault")]
        Common.WCF.DataContracts.TestPreviewGetStatusResp TestPreviewGetStatus(string token, Common.WCF.DataContracts.TestPreviewGetStatusParams parameters);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/LPRCommand/IServerCommand/TestPreviewGetDetectedLicensePlates", ReplyAction="http://videoos.net/2/LPRCommand/IServerCommand/TestPreviewGetDetectedLicensePlatesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Common.WCF.DataContracts.ServiceFault), Action="http://videoos.net/2/LPRCommand/IServerCommand/TestPreviewGetDetectedLicensePlatesServiceFaultFault", Name="ServiceFault")]
        Common.WCF.DataContracts.TestPreviewGetDetectedLicensePlatesResp TestPreviewGetDetectedLicensePlates(string token, Common.WCF.DataContracts.TestPreviewGetDetectedLicensePlatesParams parameters);
    }
}
#pragma warning restore CS1591
