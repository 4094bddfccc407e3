using System;
using System.Collections.Generic;

namespace VideoOS.Platform.AccessControl.Internal
{
    /// <summary>
    /// Messages IDs for Access Control events
    /// </summary>
    public class Message
    {
        /// <summary>
        /// Access Control system event related message constants
        /// </summary>
        public class AccessControl
        {
            /// <summary>
            /// This event fires StatesInvalidatedData when different states of access control items change compared to the state loaded when "staerts" up.
            /// </summary>
            public const string StatesChangedIndication = "AccessControl.StatesChangedIndication";

            /// <summary>
            /// This event fires StatesInvalidatedData when states of access control items are invalid.
            /// </summary>
            public const string StatesInvalidatedIndication = "AccessControl.StatesInvalidatedIndication";


            /// <summary>
            /// This event fires CredentialHoldersInvalidatedData when different credential holders (cardholdes) of access control items change compared to the state loaded when "staerts" up.
            /// </summary>
            public const string CredentialHoldersChangedIndication = "AccessControl.CredentialHoldersChangedIndication";

            /// <summary>
            /// This event fires CredentialHoldersInvalidatedData when credential holders (cardholdes) of access control items are invalid.
            /// </summary>
            public const string CredentialHoldersInvalidatedIndication = "AccessControl.CredentialHoldersInvalidatedIndication";


            /// <summary>
            /// This event fires FetchConfigurationStatusChangedData when system fetches a new access control confuration
            /// </summary>
            public const string FetchConfigurationStatusChangedIndication = "AccessControl.FetchConfigurationStatusChangedIndication";

            /// <summary>
            /// This event fires FetchPersonalizedConfigurationStatusChangedData when system fetches a personalized access control confuration (only relevant for personalized login)
            /// </summary>
            public const string FetchPersonalizedConfigurationStatusChangedIndication = "AccessControl.FetchPersonalizedConfigurationStatusChangedIndication";


            /// <summary>
            /// This event fires AccessRequestedData when an access request is shown on a management client, but without any details about the request. So the management client can respond with an AccessRequestApprove or AccessRequestDeny.
            /// </summary>
            public const string AccessRequestedIndication = "AccessControl.AccessRequestedIndication";

            /// <summary>
            /// This event fires PersonalizedConfigurationChangedData after login in personalized login scenario, so modifications to since static (not personalized login aware) configuration from the client can be shown
            /// </summary>
            public const string PersonalizedConfigurationChangedIndication = "AccessControl.PersonalizedConfigurationChangedIndication";


            /// <summary>
            /// This event fires UserCredentialsInvalidData when the login credentials are rejected by the external access control system (background login or personalized login)
            /// </summary>
            public const string UserCredentialsInvalidIndication = "AccessControl.UserCredentialsInvalidIndication";
        }

        /// <summary>
        /// Message data for the event fired for message id - AccessControl.CredentialHoldersInvalidatedIndication
        /// </summary>
        public class CredentialHoldersInvalidatedData
        {
            /// <summary>
            /// All updated info
            /// </summary>
            public IEnumerable<CredentialHoldersInvalidatedInfo> CredentialHoldersInvalidatedInfos { get; set; }
        }

        /// <summary>
        /// Message data for the event fired for message id - AccessControl.CredentialHoldersInvalidatedIndication
        /// </summary>
        public class CredentialHoldersInvalidatedInfo
        {
            /// <summary>
            /// Access Control System Id
            /// </summary>
            public Guid AccessControlSystemId { get; set; }
            /// <summary>
            /// Identifies all the credential holders that should be invalidated.
            /// </summary>
            public IEnumerable<string> AccessControlCredentialHolderIds { get; set; }
        }

        /// <summary>
        /// Message data for the event fired for message id - AccessControl.StatesInvalidatedIndication
        /// </summary>
        public class StatesInvalidatedData
        {
            /// <summary>
            /// All updated info
            /// </summary>
            public IEnumerable<StatesInvalidatedInfo> StatesInvalidatedInfos { get; set; }
        }

        /// <summary>
        /// Message data for the event fired for message id - AccessControl.StatesInvalidatedIndication
        /// </summary>
        public class StatesInvalidatedInfo
        {
            /// <summary>
            /// Access Control System Id
            /// </summary>
            public Guid AccessControlSystemId { get; set; }
            /// <summary>
            /// Identifies all the entities that should be invalidated.
            /// </summary>
            public IEnumerable<Guid> AccessControlOperationableInstanceIds { get; set; }
        }

        /// <summary>
        /// Message data for the event fired for message id FetchPersonalizedConfigurationStatusChangedData
        /// </summary>
        public class FetchPersonalizedConfigurationStatusChangedData
        {
            /// <summary>
            /// Access Control System Id
            /// </summary>
            public Guid AccessControlSystemId { get; set; }

            /// <summary>
            /// Progress 0..1
            /// </summary>
            public double Progress { get; set; }

            /// <summary>
            /// Optional progress update message
            /// </summary>
            public string ProgressMessage { get; set; }

            /// <summary>
            /// Error message if anything goes wrong - only given in the last call to the plugin
            /// </summary>
            public string ErrorMessage { get; set; }

            /// <summary>
            /// Windows login of the user
            /// </summary>
            public string Username { get; set; }

            /// <summary>
            /// Is the fetch finished (true) or is further updates comming (false)
            /// </summary>
            public bool Finished { get; set; }
        }

        /// <summary>
        /// Message data for the event fired for message id - AccessControl.PersonalizedConfigurationChangedIndication
        /// </summary>
        public class PersonalizedConfigurationChangedData
        {
            /// <summary>
            /// Access Control System Id
            /// </summary>
            public Guid AccessControlSystemId { get; set; }

            /// <summary>
            /// Windows login of the user
            /// </summary>
            public string Username { get; set; }
        }

        /// <summary>
        /// Message data for the event fired for message id - AccessControl.UserCredentialsInvalidIndication
        /// </summary>
        public class UserCredentialsInvalidData
        {
            /// <summary>
            /// Access Control System Id
            /// </summary>
            public Guid AccessControlSystemId { get; set; }

            /// <summary>
            /// Windows login of the user
            /// </summary>
            public string Username { get; set; }

            /// <summary>
            /// Error message if anything goes wrong - only given in the last call to the plugin
            /// </summary>
            public string ErrorMessage { get; set; }

            /// <summary>
            /// Error code 1: InvalidBackgroundLogin - 2: UsernameNotDefinedInSystem - 3: InvalidPersonalizedLogin
            /// </summary>
            public int ErrorCode { get; set; }
        }

        /// <summary>
        /// Message data describing changes to the configuration of an access control system
        /// </summary>
        public class AccessControlSystemConfigurationChangedData
        {
            /// <summary>
            /// Identifies if this access control system has been enabled, this is both for new and already existing ones.
            /// Use the AccessControlSystemId publicly available field to query the ACS in the corresponding Environment.
            /// </summary>
            public bool Enabled { get; set; }

            /// <summary>
            /// Identifies if this access control system has been disabled, this is both for new and already existing ones.
            /// Use the AccessControlSystemId publicly available field to query the ACS in the corresponding Environment.
            /// </summary>
            public bool Disabled { get; set; }

            /// <summary>
            /// Disables user notification when enabled is disabled
            /// </summary>
            public bool DoNotNotify { get; set; }

            /// <summary>
            /// Access control system name change
            /// </summary>
            public bool NameChanged { get; set; }

            /// <summary>
            /// Access control system description change
            /// </summary>
            public bool DescriptionChanged { get; set; }

            /// <summary>
            /// Access control system personalized login enabled change
            /// </summary>
            public bool PersonalizedLoginEnabledChanged { get; set; }

            /// <summary>
            /// Change in ac system's properties
            /// </summary>
            public bool PropertiesChanged { get; set; }

            /// <summary>
            /// Change in ac system's override configuration
            /// </summary>
            public bool SystemConfigurationChanged { get; set; }

            /// <summary>
            /// Override mapping of built in categories - can happen due to a removal of a source filter associated with an ac plugin in plugin configuration
            /// </summary>
            public bool CategoryMappingChanged { get; set; }

            /// <summary>
            /// Reconfiguration of the camera mapping of the ac system
            /// </summary>
            public bool CameraMappingChanged { get; set; }

            /// <summary>
            /// Reconfiguration of enable doors of the ac system
            /// </summary>
            public bool EnabledDoorsChanged { get; set; }

            /// <summary>
            /// Reconfiguration of the rule configuration of the ac system
            /// </summary>
            public bool RuleConfigurationChanged { get; set; }

            /// <summary>
            /// Reconfiguration of the user defined categories of the ac system
            /// </summary>
            public bool UserDefinedCategoriesChanged { get; set; }
        }
    }
}
