/*
 * A WCF client for contract T over a named-pipe binding, at the address made of the base address,
 * a slash and the pipe name. Service exposes the client's channel.
 */
using System.ServiceModel;

namespace VideoOS.Mobile.TrayController.Common.Interfaces
{
    public class ServiceProxyBase<T> : ClientBase<T>
        where T : class, ITrayIconServiceBase
    {
        public ServiceProxyBase(string baseAddress, string namedPipeName) : base(new System.ServiceModel.Description.ServiceEndpoint(
            System.ServiceModel.Description.ContractDescription.GetContract(typeof(T)),
            new NetNamedPipeBinding(),
            new EndpointAddress(baseAddress + "/" + namedPipeName)))
        {
        }

        public T Service => Channel;
    }
}
