/*
 * Outcome codes a server call can report, each pinned to a fixed integer value.
 */
namespace VideoOS.Shared.ServerAPI.Interface
{
    public enum ResultStatus
    {
        /// <summary>
        /// Zero, so an unassigned ResultStatus reads as Undefined.
        /// </summary>
        Undefined = 0,

        Success = 1,

        Failed = 2,

        PartlySuccess = 3, 


        MarkedDataNotFound = 4,

        FeatureNotLicensed = 5, 

        RecorderNotFound = 6,

        ManagementServerUnavailable = 7,

        Unauthorized = 8
    }
}
