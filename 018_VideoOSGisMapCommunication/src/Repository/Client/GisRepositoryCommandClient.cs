/*
 * WCF proxy for the IGisRepositoryCommand contract, offering the get, add and update repository
 * operations in blocking and Task forms. Each method passes its parameters object unchanged to
 * base.Channel, the channel ClientBase opens for the endpoint, and returns the reply. The
 * constructors take the endpoint from configuration by name or from a binding and address; the
 * clients in this program use the binding-and-address form. ct and sg alias the Tasks and
 * ServiceModel namespaces.
 */
using ct=System.Threading.Tasks;
using sg=System.ServiceModel;

namespace VideoOS.GisMapCommunication.Repository.Client
{
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GisRepositoryCommandClient : sg::ClientBase<IGisRepositoryCommand>, IGisRepositoryCommand
    {
        /// <remarks/>
        public GisRepositoryCommandClient()
        {
        }

        /// <remarks/>
        public GisRepositoryCommandClient(string endpointConfigurationName) : base(endpointConfigurationName)
        {
        }

        /// <remarks/>
        public GisRepositoryCommandClient(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <remarks/>
        public GisRepositoryCommandClient(string endpointConfigurationName, sg::EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <remarks/>
        public GisRepositoryCommandClient(sg::Channels.Binding binding, sg::EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <remarks/>
        public VideoOS.GisMapSharedData.DataContracts.GetRepositoryResp GetRepository(VideoOS.GisMapSharedData.DataContracts.GetRepositoryParams parameters)
        {
            // Blocks until the reply arrives; ClientBase opens the channel on first use if the
            // proxy was not opened before.
            return base.Channel.GetRepository(parameters);
        }

        /// <remarks/>
        public ct::Task<VideoOS.GisMapSharedData.DataContracts.GetRepositoryResp> GetRepositoryAsync(VideoOS.GisMapSharedData.DataContracts.GetRepositoryParams parameters)
        {
            // Returns the channel's task unawaited, so errors from the exchange surface where the
            // caller awaits it, inside CallWithRetryAsync.
            return base.Channel.GetRepositoryAsync(parameters);
        }

        /// <remarks/>
        public VideoOS.GisMapSharedData.DataContracts.AddRepositoryResp AddRepository(VideoOS.GisMapSharedData.DataContracts.AddRepositoryParams parameters)
        {
            // The add and update methods follow the same forwarding pattern as GetRepository, one
            // blocking and one Task form each.
            return base.Channel.AddRepository(parameters);
        }

        /// <remarks/>
        public ct::Task<VideoOS.GisMapSharedData.DataContracts.AddRepositoryResp> AddRepositoryAsync(VideoOS.GisMapSharedData.DataContracts.AddRepositoryParams parameters)
        {
            return base.Channel.AddRepositoryAsync(parameters);
        }

        /// <remarks/>
        public VideoOS.GisMapSharedData.DataContracts.UpdateRepositoryResp UpdateRepository(VideoOS.GisMapSharedData.DataContracts.UpdateRepositoryParams parameters)
        {
            return base.Channel.UpdateRepository(parameters);
        }

        /// <remarks/>
        public ct::Task<VideoOS.GisMapSharedData.DataContracts.UpdateRepositoryResp> UpdateRepositoryAsync(VideoOS.GisMapSharedData.DataContracts.UpdateRepositoryParams parameters)
        {
            return base.Channel.UpdateRepositoryAsync(parameters);
        }
    }
}
