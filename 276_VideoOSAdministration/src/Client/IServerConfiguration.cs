using System;
using System.Data;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Holds information about a VMS configuration and an internal structure that tracks business information and logic based on that configuration.
    /// This interface provides access to an internal ConfigurationManager and internal instances of SecurityManager used to access and modify data.
    /// A VMS configuration is highly normalized and multiple tables needs to be combined to extract user friendly views. These views are named Managers.
    /// The ConfigurationManager is a generic term for repository of the entire (client role specific) VMS configuration as well as other operations on the VMS configuration.
    /// SecurityManager is a specialized view to provide higher level access and logic that deal with roles, users groups (role aspects) and discretionary rights such as security privileges (role to object relations including inherited privileges).
    /// </summary>
    public interface IServerConfiguration
    {
        /// <summary>
        /// The instance of a ConfigurationManager that hold all the raw data from loading the entire VMS configuration as well as utility functions to access the data or get computed data.
        /// Offline is in general refering to the information being held in this client application (memory). Making changes to this data can be done offline relative to the VMS running and data being persisted in the VMS configuration database.
        /// This internal ConfigurationManager will be used to save the VMS configuration when requested.
        /// </summary>
        ConfigurationManager OfflineConfigurationManager { get; }

        /// <summary>
        /// Event generated when data in the VMS configuration has been changed by another client.
        /// LoginAssistant.ServerData.ServerIP string parameter is used for UIEvent broadcasting from which Client instance the DataChanged event came from. This can be mapped to a connected ServerConfigurationHandler.
        /// </summary>
        event EventHandler<DataRowChangeEventArgs> DataChangedEvent;

        /// <summary>
        /// Event generated when unsaved changes has been saved when Administration application close.
        /// </summary>
        event EventHandler<System.EventArgs> DataSavedEvent;

        /// <summary>
        /// Gets a read only instance of SecurityManager containing data and logic for a specific role from a database snapshot of the VMS configuration.
        /// The Security Manager is generic, holding a snapshot of the inventory of objects within the VMS configuration but different on a per role basis.
        /// The snapshot reflects footprint of the system as appropriate for reading footprint on specified role.
        /// Read only snapshot is by default SQL Committed Snapshot versioned row as it has been upon calling this method.
        /// 
        /// This method is thread safe.
        /// </summary>
        /// <param name="roleId">The role identifier to query for data. The data returned will include the roles privileges.</param>
        /// <returns>A instance of the SecurityManager containing all roles within the VMS configuration or null on error.</returns>
        SecurityManager GetSecurityManagerByRole(Guid roleId);

        /// <summary>
        /// Gets the SecurityManager by tables.
        /// </summary>
        /// <param name="selectedTables">The selected tables.</param>
        SecurityManager GetSecurityManagerByTables(ServerManager.SecurityDataTables selectedTables);

        /// <summary>
        /// Updates all SecurityManager and notify about changes in the ConfigurationManager.
        /// </summary>
        /// <returns>True if no timeout or exception has occurred.</returns>
        bool UpdateAllSecurityManagers();

        /// <summary>
        /// Updates the security manager and notify about changes in the ConfigurationManager.
        /// </summary>
        /// <param name="securityManager">The security manager.</param>
        /// <returns>True if no timeout or exception has occurred.</returns>
        bool UpdateSecurityManager(SecurityManager securityManager);

        /// <summary>
        /// Releases resources used by SecurityManager and notify about changes in the ConfigurationManager.
        /// </summary>
        /// <param name="securityManager">The security manager.</param>
        /// <returns>True if no timeout or exception has occurred.</returns>
        bool ReleaseSecurityManager(SecurityManager securityManager);

        /// <summary>
        /// Determines whether the ConfigurationManager or any SecurityManager contains dirty data or modified context.
        /// </summary>
        /// <remarks>
        /// This method can not be used to indicate if data have been changed by another client while holding dirty data.
        /// </remarks>
        bool IsOfflineManagersDirty();

        /// <summary>
        /// Refreshes the ConfigurationManager and notify about changes in the ConfigurationManager.
        /// </summary>
        void RefreshOfflineManagers();
        
        /// <summary>
        /// Rejects all pending changes in items loaded from database snapshot when ConfigurationManager or any SecurityManager where loaded.
        /// Implies a rollback of loaded configuration data from the loose promise of being Committed Snapshot versioned read only, independent rows in the VMS configuration database.
        /// </summary>
        /// <remarks>DataChangedEvent is not fired when calling this method.</remarks>
        void RejectChanges();

        /// <summary>
        /// Query roles which has assigned the specified TimeProfile as the permissions DefaultTimeProfile.
        /// </summary>
        /// <param name="timeProfileId">Search for roles referring to this ID.</param>
        /// <returns>Returns an array of Id for roles which has assigned the specified TimeProfile to the permissions DefaultTimeProfile or an empty list.</returns>
        Guid[] QueryRolesForDefaultTimeProfile(Guid timeProfileId);

        /// <summary>
        /// Query roles which has assigned the specified TimeProfile to any of the permissions - time profile fields.
        /// </summary>
        /// <param name="timeProfileId">Search for roles referring to this ID.</param>
        /// <returns>Returns an array of Id for roles which has assigned the specified TimeProfile to any the permissions - time profile fields or an empty list.</returns>
        Guid[] QueryRolesForPermissionsWithTimeProfile(Guid timeProfileId);

        /// <summary>
        /// Query a list of all hosted hardware id that is not added to monitored servers
        /// </summary>
        int[] QueryHostedHardwareIdsNotAdded();

        /// <summary>
        /// Reads a server file in chunks: index is the offset to start from and count the number of
        /// units to return, so a large file can be fetched over several calls by advancing index by
        /// the amount already read. For example, index 0 with count 4096, then index 4096 with
        /// count 4096, reads the first two chunks in order. Both values are long, so offsets beyond
        /// the Int32 range can be addressed. The GetFileResult carries the outcome of each call,
        /// and a caller should check it rather than assume a full chunk came back. This member sits
        /// beside the configuration and security members of the same interface, so any code that
        /// connects through IServerConfiguration can read files as well.
        /// </summary>
        GetFileResult ReadFile(string fileName, long index, long count);
    }
}
