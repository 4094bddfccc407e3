namespace VideoOS.LPR.Common.WCF.Client
{
    using System.Diagnostics;
    using System.Threading.Tasks;
    using VideoOS.LPR.Common.WCF.DataContracts;

    [DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ServerCommandClient : System.ServiceModel.ClientBase<IServerCommand>, IServerCommand
    {
        public ServerCommandClient()
        {
        }

        public ServerCommandClient(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public ServerCommandClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public ServerCommandClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public ServerCommandClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public GetVersionResp GetVersion(string token, GetVersionParams parameters)
        {
            return base.Channel.GetVersion(token, parameters);
        }

        public System.Threading.Tasks.Task<GetVersionResp> GetVersionAsync(string token, GetVersionParams parameters)
        {
            return base.Channel.GetVersionAsync(token, parameters);
        }

        public GetStatusResp GetStatus(string token, GetStatusParams parameters)
        {
            return base.Channel.GetStatus(token, parameters);
        }

        public System.Threading.Tasks.Task<GetStatusResp> GetStatusAsync(string token, GetStatusParams parameters)
        {
            return base.Channel.GetStatusAsync(token, parameters);
        }

        public GetIntradaCountryModulesResp GetIntradaCountryModules(string token, GetIntradaCountryModulesParams parameters)
        {
            return base.Channel.GetIntradaCountryModules(token, parameters);
        }

        public System.Threading.Tasks.Task<GetIntradaCountryModulesResp> GetIntradaCountryModulesAsync(string token, GetIntradaCountryModulesParams parameters)
        {
            return base.Channel.GetIntradaCountryModulesAsync(token, parameters);
        }

        public GetDetectedLicensePlatesResp GetDetectedLicensePlates(string token, GetDetectedLicensePlatesParams parameters)
        {
            return base.Channel.GetDetectedLicensePlates(token, parameters);
        }

        public System.Threading.Tasks.Task<GetDetectedLicensePlatesResp> GetDetectedLicensePlatesAsync(string token, GetDetectedLicensePlatesParams parameters)
        {
            return base.Channel.GetDetectedLicensePlatesAsync(token, parameters);
        }

        public SystemConfigurationHasChangedResp SystemConfigurationHasChanged(string token, SystemConfigurationHasChangedParams parameters)
        {
            return base.Channel.SystemConfigurationHasChanged(token, parameters);
        }

        public System.Threading.Tasks.Task<SystemConfigurationHasChangedResp> SystemConfigurationHasChangedAsync(string token, SystemConfigurationHasChangedParams parameters)
        {
            return base.Channel.SystemConfigurationHasChangedAsync(token, parameters);
        }

        public TestPreviewStartResp TestPreviewStart(string token, TestPreviewStartParams parameters)
        {
            return base.Channel.TestPreviewStart(token, parameters);
        }

        public TestPreviewStopResp TestPreviewStop(string token, TestPreviewStopParams parameters)
        {
            return base.Channel.TestPreviewStop(token, parameters);
        }

        public TestPreviewGetStatusResp TestPreviewGetStatus(string token, TestPreviewGetStatusParams parameters)
        {
            return base.Channel.TestPreviewGetStatus(token, parameters);
        }

        public TestPreviewGetDetectedLicensePlatesResp TestPreviewGetDetectedLicensePlates(string token, TestPreviewGetDetectedLicensePlatesParams parameters)
        {
            return base.Channel.TestPreviewGetDetectedLicensePlates(token, parameters);
        }

        public Task<AnalyzeJpegResp> AnalyzeJpegAsync(string token, AnalyzeJpegParams parameters)
        {
            return base.Channel.AnalyzeJpegAsync(token, parameters);
        }

        public AnalyzeJpegResp AnalyzeJpeg(string token, AnalyzeJpegParams parameters)
        {
            return base.Channel.AnalyzeJpeg(token, parameters);
        }
    }
}
