/*
 * Adds headers to outgoing WCF client messages: BeforeSendRequest calls every factory delegate it
 * was given and appends each non-null header it returns to the request. Replies pass through
 * untouched, and no correlation state links a request to its reply.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace VideoOS.EventServer.Shared.SessionHeader
{
    /// <summary>
    /// Delegate used when defining methods for creating a MessageHeader
    /// </summary>
    public delegate MessageHeader MessageHeaderFactoryMethod();

    internal class CustomHeaderMessageInspector : IClientMessageInspector
    {
        private IEnumerable<MessageHeaderFactoryMethod> _factoryMethods;

        public CustomHeaderMessageInspector(IEnumerable<MessageHeaderFactoryMethod> factoryMethods)
        {
            _factoryMethods = factoryMethods;
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            if(request == null)
                throw new ArgumentException("request was null");

            foreach (MessageHeaderFactoryMethod method in _factoryMethods)
            {
                // Factories run again for every request, so each send gets freshly built headers;
                // returning null skips adding a header for that message.
                MessageHeader header = method();
                if (header != null)
                    request.Headers.Add(header);
            }
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }
    }
}
