/*
 * Declares the binding, throttling and metadata factories that ServerHostCreator uses. The default
 * size limit comes from the WebServiceUtils constant.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace VideoOS.ServiceHost.Common
{
    /// <summary>
    /// Used to create WS http bindings and service throttling, metadata behaviours.
    /// </summary>
    public interface IWebServiceUtils
    {
        /// <summary>
        /// The two overloads differ only in the third argument: message encoding here, and client
        /// credential type in the next one.
        /// </summary>
        WSHttpBinding CreateWSHttpBinding(SecurityMode securityMode, TimeSpan receiveTimeout, WSMessageEncoding encoding, int maxMessageSize = WebServiceUtils.DEFAULT_MAX_MESSAGE_SIZE);
        WSHttpBinding CreateWSHttpBinding(SecurityMode securityMode, TimeSpan receiveTimeout, MessageCredentialType messageCredentialType, int maxMessageSize = WebServiceUtils.DEFAULT_MAX_MESSAGE_SIZE);
        BasicHttpBinding CreateBasicHttpBinding(TimeSpan receiveTimeout, int maxMessageSize = WebServiceUtils.DEFAULT_MAX_MESSAGE_SIZE);
        ServiceThrottlingBehavior CreateServiceThrottlingBehavior();
        /// <summary>
        /// These overloads choose HTTP or HTTPS metadata get, either from a security mode or from a
        /// single https flag.
        /// </summary>
        ServiceMetadataBehavior CreateServiceMetadataBehavior(SecurityMode securityMode);
        ServiceMetadataBehavior CreateServiceMetadataBehavior(bool isHttpsBased);
    }
}
