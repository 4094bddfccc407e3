using System.Collections.Generic;

namespace VideoOS.Vms.BackupRestore
{
    /// <summary>
    /// Each component is called in order for validation, restore, stop and start; a false or failed
    /// result stops the sequence.
    /// </summary>
    public interface IConfigRestore
    {
        // name of component
        string ComponentName { get; }

        // check for any preconditions that must be fulfilled before starting restore
        RestoreValidationResult ValidateForRestore(string configData, IList<RegisteredService> registeredServices, ReportComponentStatus reportStatus, AbortRequested abortRequested);

        // restore the entire component
        RestoreComponentResult Restore(string path, ReportComponentStatus reportStatus, AbortRequested abortRequested);

        // stop services after restore is ok..
        bool StopServices(ReportComponentStatus reportStatus);

        // (re)start services
        bool StartServices(ReportComponentStatus reportStatus);

        /// <summary>
        /// May return null when the component has no service accounts.
        /// </summary>
        string[] GetServiceAccounts(IList<RegisteredService> registeredServices);
    }
}
