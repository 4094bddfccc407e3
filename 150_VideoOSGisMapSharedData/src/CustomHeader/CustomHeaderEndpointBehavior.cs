/*
 * Sets up a WCF client endpoint so that headers built by caller-supplied factory delegates are
 * added to outgoing requests. It does this by registering a message inspector. Validate,
 * AddBindingParameters and ApplyDispatchBehavior are empty, so the behavior only has an effect on
 * the client side.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace VideoOS.GisMapSharedData.CustomHeader
{
    /// <summary>
    /// CustomHeaderEndpointBehavior
    /// </summary>
    public class CustomHeaderEndpointBehavior : IEndpointBehavior
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="factoryMethods" />
        public CustomHeaderEndpointBehavior(params Func<MessageHeader>[] factoryMethods)
        {
            // The params array is stored as given. A call with no arguments yields an empty array,
            // which makes the inspector add no headers.
            _factoryMethods = factoryMethods;
        }

        /// <summary>
        /// Validate
        /// </summary>
        /// <param name="endpoint" />
        public void Validate(ServiceEndpoint endpoint)
        {
        }

        /// <summary>
        /// AddBindingParameters
        /// </summary>
        /// <param name="endpoint" />
        /// <param name="bindingParameters" />
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// ApplyDispatchBehavior
        /// </summary>
        /// <param name="endpoint" />
        /// <param name="endpointDispatcher" />
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        /// <summary>
        /// ApplyClientBehavior
        /// </summary>
        /// <param name="endpoint" />
        /// <param name="clientRuntime" />
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // WCF calls this while building the client runtime. A null runtime is rejected before
            // any inspector is registered.
            if (clientRuntime == null)
                throw new ArgumentNullException("clientRuntime");

            // The inspector receives the same factory sequence, and it invokes the factories on
            // each send rather than once here.
            clientRuntime.MessageInspectors.Add(new CustomHeaderMessageInspector(_factoryMethods));
        }
        #region Private members

        private IEnumerable<Func<MessageHeader>> _factoryMethods;
        #endregion
    }
}
