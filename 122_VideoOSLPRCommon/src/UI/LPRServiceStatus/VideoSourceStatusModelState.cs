/*
 * Three-level status for a video source: Ok, Warning or Error.
 */
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Common.UI.LPRServiceStatus
{
    public enum VideoSourceStatusModelState
    {
        Ok,
        Warning,
        Error
    }
}
