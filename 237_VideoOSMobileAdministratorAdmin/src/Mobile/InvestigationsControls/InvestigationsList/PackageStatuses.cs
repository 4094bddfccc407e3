/*
 * Preparation states of an investigation package, with fixed numeric values.
 */
namespace VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls.InvestigationsList
{
    public enum PackageStatuses
    {
        NotPrepared = 0,
        Error = 1,
        Queued = 2,
        Unknown = 3
    }
}
