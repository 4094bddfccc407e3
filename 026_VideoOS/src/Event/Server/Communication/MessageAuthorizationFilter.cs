using System;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Events.Domain.Authorization;
using VideoOS.EventServer.Messages.Domain.AuthorizationFilters;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.Event.Server.Communication
{
    /// <summary>
    /// Lets a user have a message of the message communication when the user may read what it is about:
    /// an event by the read rights on its source (the event authorization), an alarm by the read rights on
    /// its source, any other message by the read rights on its related item. A message about nothing is
    /// let through. The message is handed on as it is.
    /// </summary>
    public class MessageAuthorizationFilter : IMessageAuthorizationFilter
    {
        private readonly IEventAuthorization _eventAuthorization;
        private readonly IPermissionManager _permissionManager;
        // The alarm authorization reads the alarms domain's alarms; the messages carry the platform's, whose
        // source is checked here as an event's is.
        private readonly IAlarmAuthorization _alarmAuthorization;

        public MessageAuthorizationFilter(IEventAuthorization eventAuthorization, IPermissionManager permissionManager, IAlarmAuthorization alarmAuthorization)
        {
            _eventAuthorization = eventAuthorization ?? throw new ArgumentNullException(nameof(eventAuthorization));
            _permissionManager = permissionManager ?? throw new ArgumentNullException(nameof(permissionManager));
            _alarmAuthorization = alarmAuthorization;
        }

        public bool IsAuthorized(ExternalMessage message, IUser user, out ExternalMessage filteredMessage)
        {
            filteredMessage = message;
            IUser[] users = { user };
            switch (message.Data)
            {
                case BaseEvent baseEvent:
                    return _eventAuthorization.CanRead(users, baseEvent);
                case VideoOS.Platform.Data.Alarm alarm:
                    return CanRead(users, alarm.EventHeader?.Source?.FQID);
                default:
                    return message.RelatedFQID == null || CanRead(users, message.RelatedFQID);
            }
        }

        private bool CanRead(IUser[] users, FQID fqid)
        {
            return fqid != null && _permissionManager.CheckReadPermission(users, fqid.Kind, fqid.ObjectId.ToString()) == AuthorizationType.Allowed;
        }
    }
}
