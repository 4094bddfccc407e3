using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.Event.Server.Session;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils.Loggers;

namespace VideoOS.Event.Server.WebService
{
    /// <summary>
    /// Base class for all WebService command classes.
    /// </summary>
    public abstract class WebServiceCommandBase
    {
        /// <summary>
        /// Gets the IP address of the caller of the current web service method
        /// </summary>
        /// <returns>The IP address of the caller. The method will return null if no IP address is available.</returns>
        protected virtual string GetIPAddress()
        {
            OperationContext currentContext = OperationContext.Current;
            if (currentContext != null)
            {
                MessageProperties messageProperties = currentContext.IncomingMessageProperties;
                if (messageProperties != null &&
                    messageProperties.ContainsKey(RemoteEndpointMessageProperty.Name))
                {
                    RemoteEndpointMessageProperty endpointProperty =
                        messageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                    if (endpointProperty != null)
                        return endpointProperty.Address;
                }
            }

            return null;
        }
    }
}
