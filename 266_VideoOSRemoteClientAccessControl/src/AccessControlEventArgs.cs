/*
 * Event argument types for access control notifications. Each constructor stores what it is given
 * in get-only properties, which are set once and never reassigned. Collections are kept as the
 * references passed in, not copied, so a caller that later changes such a collection changes what
 * every handler sees. The notifications about invalidation and rules carry the system manager that
 * raised them. The ones about changed states and cardholders carry only the changed data.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;
using VideoOS.Platform.AccessControl.Internal.Data.State;
using VideoOS.Platform.Data;

namespace VideoOS.RemoteClient.AccessControl
{
    /// <summary>
    /// Pairs one access control event with the system manager that raised it, so a handler can
    /// reach the system without looking it up.
    /// </summary>
    public class AccessControlEventOccurredEventArgs : EventArgs
    {
        public AccessControlEventOccurredEventArgs(AccessControlSystemManager accessControlSystem, AccessControlEvent accessControlEvent)
        {
            AccessControlSystem = accessControlSystem;
            AccessControlEvent = accessControlEvent;
        }

        public AccessControlSystemManager AccessControlSystem { get; }
        public AccessControlEvent AccessControlEvent { get; }
    }

    public class AccessControlStatesChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds only the state changes and no system manager, so a handler gets the system from
        /// the changes themselves if it needs it.
        /// </summary>
        public AccessControlStatesChangedEventArgs(IEnumerable<AccessControlStateChange> changedStates)
        {
            ChangedStates = changedStates;
        }

        public IEnumerable<AccessControlStateChange> ChangedStates { get; }
    }

    public class AccessControlStatesInvalidatedEventArgs : EventArgs
    {
        /// <summary>
        /// No invalidated instances means that every state of the system is invalid.
        /// </summary>
        public AccessControlStatesInvalidatedEventArgs(AccessControlSystemManager accessControlSystem, IEnumerable<AccessControlOperationableInstance> invalidatedOperationableInstances)
        {
            AccessControlSystem = accessControlSystem;
            InvalidatedOperationableInstances = invalidatedOperationableInstances;
        }

        public AccessControlSystemManager AccessControlSystem { get; }
        public IEnumerable<AccessControlOperationableInstance> InvalidatedOperationableInstances { get; }
    }

    public class AccessControlCredentialHoldersChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The keys are the same string cardholder ids that the invalidation arguments below carry,
        /// so the two notifications can be matched by id.
        /// </summary>
        public AccessControlCredentialHoldersChangedEventArgs(IDictionary<string, AccessControlCredentialHolder> changedCredentialHolders)
        {
            ChangedCredentialHolders = changedCredentialHolders;
        }

        /// <summary>
        /// The changed cardholders by their ids.
        /// </summary>
        public IDictionary<string, AccessControlCredentialHolder> ChangedCredentialHolders { get; }
    }

    public class AccessControlCredentialHoldersInvalidatedEventArgs : EventArgs
    {
        /// <summary>
        /// No invalidated ids means that every cardholder of the system is invalid.
        /// </summary>
        public AccessControlCredentialHoldersInvalidatedEventArgs(AccessControlSystemManager accessControlSystem, IEnumerable<string> invalidatedCredentialHolderIds)
        {
            AccessControlSystem = accessControlSystem;
            InvalidatedCredentialHolderIds = invalidatedCredentialHolderIds;
        }

        public AccessControlSystemManager AccessControlSystem { get; }
        public IEnumerable<string> InvalidatedCredentialHolderIds { get; }
    }

    public class AccessControlAccessRequestedEventArgs : EventArgs
    {
        /// <summary>
        /// The event is a plain BaseEvent rather than an AccessControlEvent, and it travels
        /// together with the AccessRequestRuleAction that was passed with it.
        /// </summary>
        public AccessControlAccessRequestedEventArgs(AccessControlSystemManager accessControlSystem, BaseEvent accessRequestEvent, AccessRequestRuleAction accessRequestRuleAction)
        {
            AccessControlSystem = accessControlSystem;
            Event = accessRequestEvent;
            AccessRequestRuleAction = accessRequestRuleAction;
        }

        public AccessControlSystemManager AccessControlSystem { get; }
        public BaseEvent Event { get; }
        public AccessRequestRuleAction AccessRequestRuleAction { get; }
    }

    public class AccessControlAssociatedCamerasChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Names only the system whose associated cameras changed, not which cameras changed.
        /// </summary>
        public AccessControlAssociatedCamerasChangedEventArgs(AccessControlSystemManager accessControlSystem)
        {
            AccessControlSystem = accessControlSystem;
        }

        public AccessControlSystemManager AccessControlSystem { get; }
    }
}
