/*
 * Nested classes that only hold settable properties, with no logic or checks; each ...Data class
 * wraps a sequence of ...Info records or holders, so one message can carry several state changes,
 * access requests or credential holders at once.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.AccessControl
{
    /// <summary>
    /// Container for the Access Control message data classes.
    /// </summary>
    public class Message
    {
        public class FetchConfigurationStatusChangedData
        {
            public Guid AccessControlSystemId { get; set; }
            public double Progress { get; set; }
            public string ProgressMessage { get; set; }
            public string SerializedACConfiguration { get; set; }
            public string ErrorMessage { get; set; }
        }

        public class CredentialHoldersChangedData
        {
            public IEnumerable<AccessControlCredentialHolder> AccessControlCredentialHolders { get; set; }
        }

        public class StatesChangedData
        {
            public IEnumerable<StateChangedInfo> StateChangedInfos { get; set; }
        }

        /// <summary>
        /// Pairs the new snapshot with the previous one; AccessControlState.Equals compares system,
        /// instance, state type ids, icon key and properties, so the two can be checked for a real
        /// change.
        /// </summary>
        public class StateChangedInfo
        {
            public AccessControlState NewAccessControlState { get; set; }
            public AccessControlState OldAccessControlState { get; set; }
        }

        public class AccessRequestedData
        {
            public IEnumerable<AccessRequestedInfo> AccessRequestedInfos { get; set; }
        }

        /// <summary>
        /// Links an event to an access control system id and a rule id.
        /// </summary>
        public class AccessRequestedInfo
        {
            public Guid AccessControlSystemId { get; set; }
            public Guid AccessControlRuleId { get; set; }
            public BaseEvent Event { get; set; }
        }
    }
}
