/*
 * Turns SOAP fault replies on a client endpoint into thrown FaultException<string> objects. Once
 * added as an endpoint behavior, it registers itself as a message inspector in
 * ApplyClientBehavior. AfterReceiveReply then converts each fault reply through
 * FaultDetailSerializer and throws the result, while non-fault replies pass through unchanged.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace VideoOS.PriteTia.Communication.Clients
{
	/// <summary>
	/// Maps ONVIF SOAP faults to FaultException<string>.
	/// Implemented with ObjectModel Inspector.
	/// </summary>
	public class FaultDetailBehavior : IEndpointBehavior, IClientMessageInspector
	{
		// IEndpointBehavior implementation
		public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
		{
		}

		public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
		{
			clientRuntime.MessageInspectors.Add(this);
		}

		public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
		{
		}

		public void Validate(ServiceEndpoint endpoint)
		{
		}

		// IClientMessageInspector implementation
		public void AfterReceiveReply(ref Message reply, object correlationState)
		{
			if (reply.IsFault)
			{
				// The exception is thrown inside the reply pipeline, so the caller receives it
				// instead of a normal response.
				throw reply.GetBody<FaultException<string>>(new FaultDetailSerializer());
			}
		}

		public object BeforeSendRequest(ref Message request, IClientChannel channel)
		{
			// No correlation state is needed, so AfterReceiveReply receives null.
			return null;
		}
	}
}
