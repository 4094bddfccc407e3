/*
 * Plugs custom SOAP headers into a WCF client. When the endpoint's client runtime is built,
 * ApplyClientBehavior registers a message inspector that runs the stored header factories before
 * every outgoing request. The validation, binding and dispatch hooks are left empty, so attaching
 * this behavior has no effect on the service side.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace VideoOS.EventServer.Shared.SessionHeader
{    
    public class CustomHeaderEndpointBehavior : IEndpointBehavior
    {
        private IEnumerable<MessageHeaderFactoryMethod> _factoryMethods; 

        /// <summary>
        /// The params array is kept as passed and shared with the inspector, so the factories run
        /// in the order given here.
        /// </summary>
        public CustomHeaderEndpointBehavior(params MessageHeaderFactoryMethod[] factoryMethods)
        {
            _factoryMethods = factoryMethods;
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            if (clientRuntime == null)
                throw new ArgumentException("clientRuntime was null");

            // On .NET Framework MessageInspectors is the collection ClientMessageInspectors gives;
            // Mono, which runs this net48 build here, implements only MessageInspectors.
            clientRuntime.MessageInspectors.Add(new CustomHeaderMessageInspector(_factoryMethods));
        }
    }
}
