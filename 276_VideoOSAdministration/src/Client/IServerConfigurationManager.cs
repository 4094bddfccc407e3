using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
namespace VideoOS.Administration.Client
{
    /// <summary>
    /// This interface provides access to an internal ConfigurationManager that is used to save the ConfigurationManager that holds all the raw data from loading the entire VMS configuration as well as utility functions to access the data or get computed data.
    /// </summary>
    public interface IServerConfigurationManager
    {
        /// <summary>
        /// Reference to the in memory copy with loaded data from the VMS configuration. This reference can be used to load more data and perform lookups to information about data.
        /// It is also the mode ConfigurationManager and data can be deleted. Deleting data is an effective way of no longer having any references to these data in the client application and will be decleared deleted when save changes is called.
        /// The VMS configuration can not be changed until the save changes have been successfull or changes been rejected.
        /// </summary>
        ConfigurationManager ConfigurationManager { get; }
        
        /// <summary>
        /// Indicates if configuration manager contains changes not saved by SaveChanges or rejected by RejectChanges.
        /// </summary>
        bool IsDirty { get; }

        /// <summary>
        /// Deletes a configuration item.
        /// </summary>
        /// <param name="ids">The ids of the configuration items to delete.</param>
        /// <param name="tableTypeName">The table type to delete. Use VideoOS.Common.Integration.Configuration.ConfigurationDataSetNames. Other names are the names of the tables and data that can be added and deleted individual. If an older client try to delete objects with source names that is not supported by a newer recording server the client will return false and not delete any data.</param>
        /// <param name="userAcceptedToDeleteEvidenceLockedData">
        /// If true, Evidence Locked data warning is suppressed and data considered Evidence Locked should be deleted.
        /// If false the Evidence Locked data warning will be shown and data considered Evidence Locked must not be deleted</param>
        /// <returns>True if deletion is allowed.</returns>
        bool ExecuteDeleteConfigurationItem(Guid[] ids, string tableTypeName, bool userAcceptedToDeleteEvidenceLockedData);

        /// <summary>
        /// Deletes a configuration item.
        /// </summary>
        /// <param name="ids">The ids of the configuration items to delete.</param>
        /// <param name="tableTypeName">The table type to delete. Use VideoOS.Common.Integration.Configuration.ConfigurationDataSetNames. Other names are the names of the tables and data that can be added and deleted individual. If an older client try to delete objects with source names that is not supported by a newer recording server the client will return false and not delete any data.</param>
        /// <returns>True if deletion is allowed.</returns>
        bool ExecuteDeleteConfigurationItem(Guid[] ids, string tableTypeName);

        /// <summary>
        /// Deletes a configuration item.
        /// </summary>
        /// <param name="ids">The ids of the configuration items to delete.</param>
        /// <param name="tableTypeName">The table type to delete. Use VideoOS.Common.Integration.Configuration.ConfigurationDataSetNames. Other names are the names of the tables and data that can be added and deleted individual. If an older client try to delete objects with source names that is not supported by a newer recording server the client will return false and not delete any data.</param>
        /// <param name="secondaryIds">Optional secondary ids that some configuration items need additionally</param>
        /// <returns>True if deletion is allowed.</returns>
        bool ExecuteDeleteConfigurationItem(Guid[] ids, string tableTypeName, Guid[] secondaryIds);

        /// <summary>
        /// Sends all changes to the centralized VMS configuration. All modified, deleted and added data are sent.
        /// </summary>
        /// <param name="rollbackChangesOnError">Set to true to rollback changes in both VMS configuration and offline manager if any error occur.</param>
        /// <returns>True if saved successfull.</returns>
        bool SaveChanges(bool rollbackChangesOnError);
        
        /// <summary>
        /// Cancels changes done to the centralized VMS configuration and offline manager configuration.
        /// </summary>
        void RejectChanges();

        /// <summary>
        /// Create a ConfigurationManager that is blank/empty that is specific to perform import from an export illustrate a new item to work and build. 
        /// This is used when loading configuration data from file using read stream as backup.. Data from this Configuration Manager should
        /// not be mixed up, as it then can not be restored using set stream.
        /// </summary>
        void CreateNewTemporaryConfigurationManager();

        /// <summary>
        /// Restore original ConfigurationManager that was in place either at login but also at next change of recording server.
        /// </summary>
        void RestoreOriginalConfigurationManager();
    }
}
