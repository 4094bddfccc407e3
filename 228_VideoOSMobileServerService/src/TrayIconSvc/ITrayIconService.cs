using System.ServiceModel;
using VideoOS.Mobile.TrayIconComm;
using VideoOS.Mobile.Utilities;
using static VideoOS.Mobile.TrayIconComm.TrayComm;

namespace VideoOS.Mobile.Server.Service.TrayIconSvc
{
    /// <summary>
    /// Interface defining the IPC methods exposed between the ISS Service and the global Tray Icon client.
    /// </summary>
    /// 
    [ServiceContract(Namespace = "http://TrayIconClient")]
    public interface ITrayIconService
    {
        /// <summary>
        /// Testing Service Communication.
        /// </summary>
        /// <returns>Constant "WorkString"</returns>
        [OperationContract]
        string DoWork();

        /// <summary>
        /// Retrieve mobile server version string
        /// </summary>
        /// <param name="separator">Separator char to format string.</param>
        /// <returns>String of format: MAJOR_VERSION + separator + MINOR_VERSION + separator + PATCH + separator + BUILD</returns>
        [OperationContract]
        string GetServerVersion(char separator);

        /// <summary>
        /// Retrieve daily Log File Name.
        /// </summary>
        /// <param name="logFileName">Full logging file name to use with batch log file.</param>
        /// <returns>Return Code</returns>
        [OperationContract]
        CommonReturnCode GetDailyLogFileName(out string logFileName);

        /// <summary>
        /// Retrieve daily log directory.
        /// </summary>
        /// <param name="logDirectory">Directory where logs are located.</param>
        /// <returns>Return Code</returns>
        [OperationContract]
        CommonReturnCode GetDailyLogDirectory(out string logDirectory);

        /// <summary>
        /// Gets the export directory.
        /// </summary>
        /// <returns>The export directory.</returns>
        [OperationContract]
        CommonReturnCode GetExportDirectory(out string expDirectory);

        /// <summary>
        /// Get the non-secure port MobileService is listening on.
        /// </summary>
        /// <returns>Port number MobileServer is listening on.</returns>
        [OperationContract]
        int GetCurrentPortNumber();

        /// <summary>
        /// Get the secure port MobileServer is listening on.
        /// </summary>
        /// <returns>Secure Port number MobileServer is listening on.</returns>
        [OperationContract]
        int GetCurrentSecuredPortNumber();

        /// <summary>
        /// Queries the server status.
        /// </summary>
        /// <returns>A string containing the current status of the Mobile Server.</returns>
        [OperationContract]
        VideoOS.Mobile.Portable.MetaChannel.CommEntries.ServerStatus GetServerStatus();

        /// <summary>
        /// Gets the MeltaLio Surveillance Server Addresses (Go To Client and Management Client) and Credentials to log into them.
        /// </summary>
        /// <param name="errorMessage">Error Message if credentials couldn't be retrieved.</param>
        [OperationContract]
        ServerCredentials GetSurveillanceServerCredentials(out string errorMessage);

        /// <summary>
        /// Retrieve web client URL
        /// </summary>
        /// <param name="webClientUrl">Web client URL.</param>
        /// <returns></returns>
        [OperationContract]
        CommonReturnCode GetWebClientUrl(out string webClientUrl);

        /// <summary>
        /// Queries communication with MeltaLio Surveillance Server.
        /// </summary>
        /// <param name="surveillanceName"></param>
        /// <returns>Result of the current connection attempt.</returns>
        [OperationContract]
        MobileServerState ServerConnectionState(out string surveillanceName);

        /// <summary>
        /// Verify given url, username and password
        /// </summary>
        /// <param name="serverURI"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        [OperationContract]
        ValidationResult CheckLogin(string serverURI, string username, string password);
    }
}
