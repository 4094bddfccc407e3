/*
 * Extends the base WCF contract with export folder operations: reading the directory, setting a
 * new location with old-files handling, and checking move progress. It adds investigation move
 * status, overall server status, the web client URL and whether password changes are allowed. Six
 * of the seven operations return a CommonReturnCode, four of them with the value in an out
 * parameter.
 */
using System.ServiceModel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using static VideoOS.Mobile.Utilities.LoginCheck;

namespace VideoOS.Mobile.TrayController.Common.Interfaces
{
    [ServiceContract]
    public interface ITrayIconServiceMobile : ITrayIconServiceBase
    {
        [OperationContract]
        CommonReturnCode GetExportDirectory(out string expDirectory);

        [OperationContract]
        CommonReturnCode SetExportLocation(string exportLocation, OldFilesConfig oldFilesConfig);

        [OperationContract]
        CommonReturnCode GetExportOldExportsProcessingStatus(out string exportCurrentlyMoving);

        [OperationContract]
        CommonReturnCode GetInvestigationsMoveStatus(out int investigationsMoveStatus);

        [OperationContract]
        ServerStatus GetServerStatus();

        [OperationContract]
        CommonReturnCode GetWebClientUrl(out string webClientUrl);

        [OperationContract]
        CommonReturnCode IsChangePasswordAllowed();
    }
}
