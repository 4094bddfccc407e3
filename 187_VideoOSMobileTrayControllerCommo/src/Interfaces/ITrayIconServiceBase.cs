/*
 * WCF contract offering the server version with a chosen separator and the daily log file name and
 * directory through out parameters with a return code. It also offers a login check against a VMS
 * address and the connection state along with the surveillance name.
 */
using System.ServiceModel;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using static VideoOS.Mobile.Utilities.LoginCheck;

namespace VideoOS.Mobile.TrayController.Common.Interfaces
{
    [ServiceContract]
    public interface ITrayIconServiceBase
    {
        [OperationContract]
        string GetServerVersion(char separator);

        [OperationContract]
        CommonReturnCode GetDailyLogFileName(out string logFileName);

        [OperationContract]
        CommonReturnCode GetDailyLogDirectory(out string logDirectory);

        [OperationContract]
        LoginCheckResult ValidateLoginToVMS(string serverUri);

        [OperationContract]
        MobileServerState ServerConnectionState(out string surveillanceName);
    }
}
