/*
 * Hosts the web service that receives event notifications, exposing one message-secured endpoint
 * through the base class's host creation and its open, close and dispose handling.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.Event.Server.UserValidation;
using VmoAdminUserValidation = VideoOS.EventServer.Common.Domain.UserValidation.VmoAdminUserValidation;
using EventNotification = VideoOS.EventServer.WebService.EventNotification;

namespace VideoOS.Event.Server.WebService
{
    using ServiceHost = System.ServiceModel.ServiceHost;
    public sealed class EventNotificationWebService : EventServerService
    {
        /// <summary>
        /// The command object is built from the admin credential validation and the event id list
        /// and hosted as a single instance at /Central/EventNotificationService on this machine's
        /// name and configured port, with the service principal name
        /// CentralServerEventNotificationCommand and metadata over HTTP GET left off.
        /// </summary>
        public EventNotificationWebService(VmoAdminUserValidation vmoCredentialValidation, VideoOS.EventServer.Common.Cache.IEventIdList eventIdList)
        {
            EventNotification.IEventNotificationCommandCredentials receiveEventCommandCredentialsInstance = new EventNotification.EventNotificationCommandCredentials(vmoCredentialValidation, eventIdList);
            _receiveEventServiceHostCredentials = CreateServiceWithCredentials<EventNotification.IEventNotificationCommandCredentials>("http://{0}:{1}/Central/EventNotificationService", "CentralServerEventNotificationCommand", receiveEventCommandCredentialsInstance, false);
        }

        protected override string LogSuccessMessage { get { return "Receive event web service started"; } }
        /// <summary>
        /// The exception is not used here; the base class appends its message after this text.
        /// </summary>
        protected override string GetLogErrorMessage(Exception exception)
        {
            return "Error starting receive event web service: ";
        }

        protected override IEnumerable<ServiceHost> Hosts
        {
            // A new list is returned on each call, always holding the single host created in the
            // constructor.
            get { return new List<ServiceHost>() { _receiveEventServiceHostCredentials }; }
        }

        private readonly ServiceHost _receiveEventServiceHostCredentials;
    }
}
