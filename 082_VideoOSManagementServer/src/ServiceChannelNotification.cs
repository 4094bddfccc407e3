using System;
using System.Linq;
using System.ServiceModel;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The service channel message of an event, as the server service (059) writes its configuration change
    /// messages: the event type as the message type, "ConfigID" and "ConfigChange" (Added, Updated, Deleted), then
    /// the event's data. Sent to the service channel's message creator service at /ManagementServer (the address
    /// that the server service uses; app setting "ServiceChannelAddress"), which keeps it for the channel's watchers.
    /// </summary>
    internal class ServiceChannelNotification
    {
        private readonly SCHmessage _message;

        public ServiceChannelNotification(EventObject eventObject)
        {
            var dataItems = new[]
            {
                new SCHmessageDataItem { Key = "ConfigID", Value = eventObject.EventObjectId },
                new SCHmessageDataItem { Key = "ConfigChange", Value = eventObject.Action.ToString() },
            };
            _message = new SCHmessage
            {
                MsgTypeName = eventObject.EventTypeName,
                Created = DateTime.UtcNow,
                DataItems = dataItems.Concat(eventObject._eventData.Select(d => new SCHmessageDataItem { Key = d.Key, Value = d.Value })).ToArray(),
            };
        }

        /// <summary>
        /// Nothing is kept here before sending: the message creator service stores the messages.
        /// </summary>
        public static void Save()
        {
        }

        public void Send(object state)
        {
            var address = Config.Instance.GetAppSetting("ServiceChannelAddress", "http://localhost/ManagementServer/SCHMessageCreatorManager.1.svc");
            var binding = new WSHttpBinding { MaxReceivedMessageSize = int.MaxValue };
            binding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
            var client = new SCHMessageCreatorManagerClient(binding, new EndpointAddress(address));
            try
            {
                client.CreateMessages(new[] { _message });
                client.Close();
            }
            catch
            {
                client.Abort();
                throw;
            }
        }
    }
}
