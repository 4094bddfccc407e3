using System.Collections.Generic;

namespace VideoOS.Common.Integration.BackupRestore
{
    // ReSharper disable once CheckNamespace
    /// <summary>
    /// Component whose configuration can be restored.
    /// </summary>
    public interface IConfigRestore
    {
        /// <summary>
        /// Gets the name of the component.
        /// </summary>
        /// <value>
        /// The name of the component.
        /// </value>
        string ComponentName { get; }

        /// <summary>
        /// Validates if component can be restored from this backup.
        /// </summary>
        /// <param name="configData">The config data.</param>
        /// <param name="registeredServices">The registered services.</param>
        /// <param name="reportStatus">The report status.</param>
        /// <param name="abortRequested">The abort requested.</param>
        /// <returns>Information about if this component is compatible with the backup data. </returns>
        RestoreValidationResult ValidateForRestore(string configData, IList<RegisteredService> registeredServices, ReportComponentStatus reportStatus, AbortRequested abortRequested);

        /// <summary>
        /// Performs restore configuration.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="reportStatus">The report status.</param>
        /// <param name="abortRequested">The abort requested.</param>
        /// <returns>Information about the result of the restore</returns>
        RestoreComponentResult Restore(string path, ReportComponentStatus reportStatus, AbortRequested abortRequested);

        /// <summary>
        /// Stops the services.
        /// </summary>
        /// <param name="reportStatus">The report status.</param>
        bool StopServices(ReportComponentStatus reportStatus);

        /// <summary>
        /// Starts the services.
        /// </summary>
        /// <param name="reportStatus">The report status.</param>
        bool StartServices(ReportComponentStatus reportStatus);

        /// <summary>
        /// Get the service accounts used for the services 
        /// </summary>
        string[] GetServiceAccounts(IList<RegisteredService> registeredServices);
    }
}
