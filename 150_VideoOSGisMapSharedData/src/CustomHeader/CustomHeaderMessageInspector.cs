/*
 * Before each request is sent, this inspector calls every factory delegate in sequence order and
 * adds each non-null header it returns. Replies pass through untouched.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace VideoOS.GisMapSharedData.CustomHeader
{
    /// <summary>
    /// CustomHeaderMessageInspector
    /// </summary>
    public class CustomHeaderMessageInspector : IClientMessageInspector
    {
        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="factoryMethods" />
        public CustomHeaderMessageInspector(IEnumerable<Func<MessageHeader>> factoryMethods)
        {
            _factoryMethods = factoryMethods;
        }

        /// <summary>
        /// AfterReceiveReply
        /// </summary>
        /// <param name="reply" />
        /// <param name="correlationState" />
        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        /// <summary>
        /// BeforeSendRequest
        /// </summary>
        /// <param name="request" />
        /// <param name="channel" />
        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            Message requestMessage = request;
            if (requestMessage == null)
            {
                // Only a null request is rejected; a request with existing headers just gets more
                // added.
                throw new ArgumentNullException("request");
            }

            foreach (Func<MessageHeader> factoryMethod in _factoryMethods)
            {
                // The factory runs again for every request, so a header can carry a per-call
                // value.
                MessageHeader customHeader = factoryMethod();
                // A null return skips the header for this request only.
                if (customHeader != null)
                    requestMessage.Headers.Add(customHeader);
            }
            // No correlation state is needed because AfterReceiveReply does nothing.
            return null;
        }
        #region Private members

        private IEnumerable<Func<MessageHeader>> _factoryMethods;
        #endregion
    }
}
