/*
 * Decides whether a set of users may read or trigger an event, with parallel overloads for the
 * domain Event and the platform BaseEvent. Read access depends only on the permission manager's
 * read check of the event's source item. Trigger access needs read access, then a
 * trigger-permission check if the event is user-defined, then a type restriction check that looks
 * the type up through the event type provider. A true isServiceToken returns true from every
 * method before any argument is inspected.
 */
using System;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Events.Domain.Configuration.EventTypes;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.Domain.Mappers;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Domain.Authorization
{
    public sealed class EventAuthorization : IEventAuthorization
    {
        private readonly IPermissionManager _permissionManager;
        private readonly IEventTypeProvider _eventTypeProvider;
        private readonly IBaseEventToEventMapper _baseEventToEventMapper;

        public EventAuthorization(IPermissionManager permissionManager, IEventTypeProvider eventTypeProvider, IBaseEventToEventMapper baseEventToEventMapper)
        {
            _permissionManager = permissionManager ?? throw new ArgumentNullException(nameof(permissionManager));
            _eventTypeProvider = eventTypeProvider ?? throw new ArgumentNullException(nameof(eventTypeProvider));
            _baseEventToEventMapper = baseEventToEventMapper ?? throw new ArgumentNullException(nameof(baseEventToEventMapper));
        }

        /// <summary>
        /// The event type plays no part in read access. Null arguments throw only when
        /// isServiceToken is false.
        /// </summary>
        public bool CanRead(IUser[] users, Event eventToCheck, bool isServiceToken = false)
        {
            if (isServiceToken)
                return true;

            if (users == null)
                throw new ArgumentNullException(nameof(users));
            if (eventToCheck == null)
                throw new ArgumentNullException(nameof(eventToCheck));

            return HasReadAccessToItem(users, eventToCheck.EventSource);
        }

        public bool CanRead(IUser[] users, BaseEvent eventToCheck, bool isServiceToken = false)
        {
            if (isServiceToken)
                return true;

            if (users == null)
                throw new ArgumentNullException(nameof(users));
            if (eventToCheck == null)
                throw new ArgumentNullException(nameof(eventToCheck));

            // A null header, source or FQID gives a null item, which HasReadAccessToItem treats as
            // readable.
            return HasReadAccessToItem(users, eventToCheck.EventHeader?.Source?.FQID);
        }

        /// <summary>
        /// The checks run in order, and the first one that fails returns false. Example: a readable
        /// event of type External/Generic is not user-defined, so it skips the trigger-permission
        /// check, but IsRestrictedEventType then blocks it.
        /// </summary>
        public bool CanTrigger(IUser[] users, Event eventToCheck, bool isServiceToken = false)
        {
            if (isServiceToken)
                return true;

            // User needs to be able to read the event - regardless of Create permissions
            if (!CanRead(users, eventToCheck, isServiceToken))
                return false;

            // We have to check Create permissions for userdefined events, because the Trigger permission
            // check don't apply to it
            if (IsUserDefinedEvent(eventToCheck) && (eventToCheck.EventSource == null || _permissionManager.CheckTriggerPermission(users, eventToCheck.EventSource.ObjectId) != AuthorizationType.Permit))
            {
                return false;
            }

            if (IsRestrictedEventType(eventToCheck.EventType.Id))
                return false;

            return true;
        }

        /// <summary>
        /// Unlike the Event overload, this one decides user-defined from the header Type text. It
        /// gets the type for the restriction check by mapping the BaseEvent to an Event.
        /// </summary>
        public bool CanTrigger(IUser[] users, BaseEvent eventToCheck, bool isServiceToken = false)
        {
            if (isServiceToken)
                return true;

            // User needs to be able to read the event - regardless of Create permissions
            if (!CanRead(users, eventToCheck, isServiceToken))
                return false;

            // We have to check Create permissions for userdefined events, because the Trigger permission
            // check don't apply to it
            if (IsUserDefinedEvent(eventToCheck) && (eventToCheck.EventHeader.Source?.FQID == null || _permissionManager.CheckTriggerPermission(users, eventToCheck.EventHeader.Source.FQID.ObjectId) != AuthorizationType.Permit))
            {
                return false;
            }

            // If the mapper returns null, no type is known, so the event is allowed.
            var inputEvent = _baseEventToEventMapper.ToEvent(eventToCheck);
            if (inputEvent == null)
                return true;

            // A missing EventType gives a null id, which counts as unrestricted.
            if (IsRestrictedEventType(inputEvent.EventType?.Id))
                return false;

            return true;
        }

        /// <summary>
        /// The comparison ignores case, so "external" also counts as user-defined.
        /// </summary>
        private static bool IsUserDefinedEvent(BaseEvent eventToCheck)
        {
            // This is the correct way to verify the userdefined event for BaseEvent instances,
            // because the detailed type of the event is not available, only the base type
            return string.Equals(eventToCheck.EventHeader.Type, "EXTERNAL", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// An id the provider does not know gives false, so the trigger-permission check is
        /// skipped.
        /// </summary>
        private bool IsUserDefinedEvent(Event eventToCheck)
        {
            var eventType = _eventTypeProvider.GetEventType(eventToCheck.EventType.Id);
            return eventType != null && eventType.GeneratorType == "External" &&
                   eventType.GeneratorSubtype == "UserDefined";
        }

        /// <summary>
        /// Only an explicit Permit grants access. Any other result denies.
        /// </summary>
        private bool HasReadAccessToItem(IUser[] users, FQID item)
        {
            // The source could be null (the client allows sending null as source)
            if (item == null)
                return true;

            return _permissionManager.CheckReadPermission(users, item) == AuthorizationType.Permit;
        }

        /// <summary>
        /// Restricted is the default. A type can be triggered only when its id is null or unknown,
        /// its GeneratorType is DRARIVELDevice, or it is External with any subtype except Generic.
        /// Example: External/UserDefined is not restricted, while External/Generic is.
        /// </summary>
        private bool IsRestrictedEventType(Guid? id)
        {
            if (id == null)
                return false;

            var eventType = _eventTypeProvider.GetEventType(id.Value);
            if (eventType == null)
                return false;

            if (eventType.GeneratorType == "DRARIVELDevice")
                return false;
            if (eventType.GeneratorType == "External" && eventType.GeneratorSubtype != "Generic")
                return false;

            return true;
        }
    }
}
