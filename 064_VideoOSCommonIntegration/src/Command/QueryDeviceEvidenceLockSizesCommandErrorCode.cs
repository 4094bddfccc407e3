/*
 * Reasons a query for device evidence-lock sizes can fail; EvidenceLockNotFound, at 0, is the
 * default.
 */
namespace VideoOS.Common.Integration.Command
{

    public enum QueryDeviceEvidenceLockSizesCommandErrorCode
    {
        EvidenceLockNotFound,
        DatabaseCommunicationError,
        SetEvidenceLocksNotCalled,
        MediaDbRepairInProgress,
    }
}
