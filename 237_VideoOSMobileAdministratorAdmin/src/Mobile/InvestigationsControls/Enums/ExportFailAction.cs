/*
 * Chooses whether data already exported is kept or deleted.
 */
namespace VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls.Enums
{
    public enum ExportFailAction
    {
        KeepAlreadyExportedData = 0,
        DeleteAlreadyExportedData = 1,
    }
}
