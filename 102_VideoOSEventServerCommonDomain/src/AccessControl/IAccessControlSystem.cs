using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Common.UserAuthentication;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.EventServer.AccessControl.Common
{
    /// <summary>
    /// Interface responsible for managing an access control systems object instance within a 
    /// <see cref="VideoOS.Platform.AccessControl.AccessControlPlugin"></see> instance.
    /// An instance of this interface is created when the 
    /// Event Server AccessControl plugin is initialized and remains available until the plugin is closed.
    /// </summary>
    public interface IAccessControlSystem
    {
        /// <summary>
        /// Starts a fetch of configuration data from the access control system.
        /// Results are provided back to the <see cref="VideoOS.Platform.AccessControl.AccessControlPlugin">AccessControlPlugin</see> by 
        /// call back functions implemented in the <see cref="VideoOS.Platform.AccessControl.AccessControlPlugin">AccessControlPlugin</see>.
        /// </summary>
        void StartFetchConfiguration();

        /// <summary>
        /// Closes/cancels a specific connection to an access control system. 
        /// </summary>
        void Close();

        /// <summary>
        /// Gets the access control system's internal admin user ID if 
        /// the driver supports an internal admin user at all
        /// </summary>
        /// <returns>The user</returns>
        IUser GetInternalAdminUserId();

        /// <summary>
        /// Search credential holder and returns a list
        /// of the users that contain the search expression in their name
        /// </summary>
        /// <param name="searchString">The string to search on (i.e. compare with the beginning of the users name)</param>
        /// <param name="searchLimit">Maximum number of credential holders to return</param>
        /// <returns>Credential holder search results - a list of Credential holders</returns>
        System.Tuple<bool, IEnumerable<AccessControlCredentialHolderSearchResult>> SearchCredentialHolders(string searchString, int searchLimit);

        /// <summary>
        /// Gets the credential holders specified by the credential holder ids
        /// </summary>
        /// <param name="credentialHolderIds">ids of the credential holders to retrieve details for</param>
        /// <returns>List of credential holder information</returns>
        IEnumerable<AccessControlCredentialHolder> GetCredentialHolders(IEnumerable<string> credentialHolderIds);

        /// <summary>
        /// Gets the access control manager for this driver. This method is expected to return the same instance every time it 
        /// is called but will not have been called until needed by the event server.
        /// </summary>
        /// <returns>The manager</returns>
        AccessControlSystemManager GetAccessControlSystemManager();

        /// <summary>
        /// Notify driver client of new configuration, and perform updates as necessary
        /// </summary>
        /// <param name="serializedConfiguration">New configuration (and possibly updated - unmodified if there are no updates)</param>
        /// <returns>The result of the update</returns>
        AccessControlSystemManager.UpdateResult SetAccessControlSystemConfiguration(ref string serializedConfiguration);

        /// <summary>
        /// Called to indicate that one or more cameras has been deleted/disabled/enabled which meant that they are no longer to be updated.
        /// </summary>
        /// <param name="updateResultChangedOperationableInstances">List of item id/enabled state for changed operationable instances</param>
        void OperationableInstanceEnabledStateChanged(IEnumerable<Tuple<string, bool>> updateResultChangedOperationableInstances);

        /// <summary>
        /// Called to indicate that one or more event types has been deleted/disabled/enabled which meant that they are no longer to be updated.
        /// </summary>
        /// <param name="updateResultChangedEventTypes">List of event type/enabled state for changed event types</param>
        void EventTypeEnabledStateChanged(IEnumerable<Tuple<string, bool>> updateResultChangedEventTypes);

        /// <summary>
        /// Called to cancel a fetch configuration. When cancel action is issued this function can be called.
        /// </summary>
        void CancelFetchConfiguration();

        /// <summary>
        /// Called to set/update the image of a credential holder. Is called when a credential holder is created or changed from the client.
        /// The raw data is sent as parameter. This raw data needs to be saved by the access control driver in other representations preferable in base64 encoded form.
        /// </summary>
        /// <param name="credentialHolderId">Credential holder id of the credential holder</param>
        /// <param name="pictureData">The raw image data</param>
        void SetCredentialHolderImage(string credentialHolderId, byte[] pictureData);

        /// <summary>
        /// Get states of provided access control operationable instances
        /// </summary>
        /// <param name="accessControlOperationableInstanceIds">A list of access control operationable instance id to get the state of</param>
        /// <returns>A list of the corresponding access control states. Note: This collection can be shorter than the request list 
        /// if some instances have no states. There is no guarantee that the states will be returned in the same order of the 
        /// input list.</returns>
        IEnumerable<AccessControlState> GetStates(IEnumerable<Guid> accessControlOperationableInstanceIds);

        /// <summary>
        /// Executes the command on the access control operationable instance using the user ids for security/audit logging.
        /// </summary>
        /// <param name="userIds">The users that the command shall be performed with</param>
        /// <param name="accessControlOperationableInstanceId">The operationable instance to perform the command on</param>
        /// <param name="accessControlCommandTypeId">The command to perform</param>
        /// <param name="culture">The culture of the client (see CultureInfo doc)</param>
        /// <returns>A result containing the outcome of the command</returns>
        AccessControlCommandResult ExecuteCommand(IUser[] userIds, Guid accessControlOperationableInstanceId, Guid accessControlCommandTypeId, CultureInfo culture);

        /// <summary>
        /// Executes a command in the server's culture.
        /// </summary>
        AccessControlCommandResult ExecuteCommand(IUser[] userIds, Guid accessControlOperationableInstanceId, Guid accessControlCommandTypeId);

        /// <summary>
        /// The alarm repository of the system's plug-in, if it has one.
        /// </summary>
        VideoOS.Platform.AccessControl.Alarms.IACAlarmRepository AlarmRepository { get; }

        /// <summary>
        /// Validates the user credentials on an access control system for a user the personalized configuration
        /// is to be fetched for with Alarm Manager.
        /// </summary>
        /// <param name="username">Username of the user account on the access control system</param>
        /// <param name="password">Password matching the user account</param>
        /// <returns>a <see cref="ACUserCredentialsValidationResult"/> reflecting whether the username/password were valid</returns>
        ACUserCredentialsValidationResult ValidateUserCredentials(string username, string password);

        /// <summary>
        /// Invalidates the states of all operationable instances in the access control system.
        /// States are invalidated when the license for an access control system changes, forcing 
        /// a recheck of the states of all operationable instances for which the license is valid.
        /// </summary>
        void InvalidateStatesDueToLicenseChange();

        /// <summary>
        /// Event triggered when a state of one or more operationable instances is changed in an access control system
        /// </summary>
        event EventHandler<StatesChangedEventArgs> StatesChanged;

        /// <summary>
        /// Event triggered when states for one or more operationable instances are invalidated in an access control system
        /// </summary>
        event EventHandler<StatesInvalidatedEventArgs> StatesInvalidated;

        /// <summary>
        /// Event triggered when one or more event occur in an access control system
        /// </summary>
        event EventHandler<EventsOccurredEventArgs> EventsOccurred;

        /// <summary>
        /// Event triggered when one or more credential holders are changed 
        /// </summary>
        event EventHandler<CredentialHoldersChangedEventArgs> CredentialHoldersChanged;

        /// <summary>
        /// Event triggered when one or more credential holders are added 
        /// </summary>
        event EventHandler<CredentialHoldersChangedEventArgs> CredentialHoldersAdded;

        /// <summary>
        /// Event triggered when one or more credential holders are deleted 
        /// </summary>
        event EventHandler<CredentialHoldersInvalidatedEventArgs> CredentialHoldersInvalidated;

        /// <summary>
        /// Event triggered when fetch configuration status changes 
        /// </summary>
        event EventHandler<FetchConfigurationStatusChangedEventArgs> FetchConfigurationStatusChanged;

        /// <summary>
        /// Event triggered when fetch personalized configuration status changes 
        /// </summary>
        event EventHandler<FetchPersonalizedConfigurationStatusChangedEventArgs> FetchPersonalizedConfigurationStatusChanged;

        /// <summary>
        /// Event triggered when connection state of a driver changes 
        /// </summary>
        event EventHandler<SystemConnectionStateChangedEventArgs> SystemConnectionStateChanged;

        /// <summary>
        /// Event triggered when a personalized configuration has changed
        /// </summary>
        event EventHandler<PersonalizedConfigurationChangedEventArgs> PersonalizedConfigurationChanged;

        /// <summary>
        /// Event triggered when system has been updated
        /// </summary>
        event EventHandler<EventArgs> SystemUpdated;

        /// <summary>
        /// Starts a fetch of personalized configuration data from the access control system.
        /// The intended use case is for Alarm Manager to get a certain user's personalized configuration performed.
        /// Results are provided back to the <see cref="VideoOS.Platform.AccessControl.AccessControlPlugin">AccessControlPlugin</see> by
        /// calling call back functions implemented in the <see cref="VideoOS.Platform.AccessControl.AccessControlPlugin">AccessControlPlugin</see>.
        /// </summary>
        /// <param name="userUsername">Username of the user account the fetch is to be performed for</param>
        /// <param name="userPassword">Password of the user account the fetch is to be performed for</param>
        /// <param name="configVersion">Identifier of the current version of the personalized configuration of the user</param>
        /// <returns>a bool, true if the fetch was initiated without any problems, false otherwise</returns>
        bool StartFetchPersonalizedConfiguration(string userUsername, string userPassword, string configVersion);

        /// <summary>
        /// Cancels a fetching a personalized configuration for a username
        /// </summary>
        /// <param name="userUsername">Username of the user account the fetch cancellation is to be performed for</param>
        void CancelFetchPersonalizedConfiguration(string userUsername);

        /// <summary>
        /// Gets a value of whether the access control system supports the personalized login.
        /// The personalized login is a login where each connected user can log in with their individual credentials
        /// which also means that having a user login and being able to personalize the configuration is supported
        /// only in this mode.
        /// </summary>
        bool PersonalizedLoginSupported { get; }

        /// <summary>
        /// Gets a value of whether the access control system has personalized login enabled.
        /// The personalized login is a login where each connected user can log in with their individual credentials
        /// which also means that having a user login and being able to personalize the configuration is supported
        /// only in this mode.
        /// </summary>
        bool PersonalizedLoginEnabled { get; }

        /// <summary>
        /// Gets a value of whether the access control system supports search credential holders
        /// </summary>
        bool CredentialHolderSearchSupported { get; }

        /// <summary>
        /// Gets a value of whether the image override for credential holders is enabled
        /// </summary>
        bool CredentialHolderImageOverrideEnabled { get; }

        /// <summary>
        /// Gets a list of all external commands available to the driver for this access control system
        /// </summary>
        IEnumerable<AccessControlExternalCommand> ExternalCommands { get; }
    }
}
