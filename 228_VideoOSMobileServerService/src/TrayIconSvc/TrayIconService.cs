using System;
using System.ServiceModel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.Export;
using VideoOS.Mobile.Server.Service.Logging;
using VideoOS.Mobile.Server.Service.MetaChannel;
using VideoOS.Mobile.TrayController.Common.Interfaces;
using VideoOS.Mobile.Utilities;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using static VideoOS.Mobile.Utilities.LoginCheck;
using Constants = VideoOS.Mobile.SDK.Portable.Version.Constants;

namespace VideoOS.Mobile.Server.Service.TrayIconSvc
{
    /// <summary>
    /// The server's side of the tray controller's service (ITrayIconServiceMobile, which the tray reaches at
    /// net.pipe://localhost/VideoOS/Mobile/&lt;service id&gt;/TrayIconService): every answer comes from the running
    /// server's configuration, logs, export work folder, sessions and VMS connection.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    internal class TrayIconService : ITrayIconServiceMobile
    {
        public const string BaseAddress = "net.pipe://localhost/VideoOS/Mobile/";
        public const string EndpointName = "TrayIconService";

        private readonly DateTime _upSince = DateTime.UtcNow;

        /// <summary>
        /// The server's connection to its management server; MainThread sets it as its VMS login goes.
        /// </summary>
        public MobileServerState ConnectionState { get; set; } = MobileServerState.Initializing;

        public string GetServerVersion(char separator)
        {
            return string.Join(separator.ToString(), Constants.ServerMajor, Constants.ServerMinor, Constants.ServerBuild, Constants.ServerRevision);
        }

        public CommonReturnCode GetDailyLogFileName(out string logFileName)
        {
            logFileName = SystemLog.Logger.DailyLogFileName;
            return SystemLog.Logger.IsRunning() ? CommonReturnCode.Ok : CommonReturnCode.LoggingDisabled;
        }

        public CommonReturnCode GetDailyLogDirectory(out string logDirectory)
        {
            logDirectory = SystemLog.Logger.DailyLogDirectory;
            if (!SystemLog.Logger.IsRunning())
                return CommonReturnCode.LoggingDisabled;
            return string.IsNullOrEmpty(logDirectory) ? CommonReturnCode.ErrorObtainingLogDir : CommonReturnCode.Ok;
        }

        public LoginCheckResult ValidateLoginToVMS(string serverUri)
        {
            var credentials = InternalConfig.Config.ManagementServer.Credentials;
            return credentials.AuthType == "Negotiate"
                ? CheckADLogin(serverUri, credentials.UserName, credentials.Password)
                : CheckBasicLogin(serverUri, credentials.UserName, credentials.Password);
        }

        public MobileServerState ServerConnectionState(out string surveillanceName)
        {
            surveillanceName = InternalConfig.Config.ManagementServer.Address.IP;
            return ConnectionState;
        }

        public CommonReturnCode GetExportDirectory(out string expDirectory)
        {
            expDirectory = ExportWorkFolder.Instance.ExportFolder;
            return CommonReturnCode.Ok;
        }

        /// <summary>
        /// Starts the move of the export work folder; the tray follows it with the two status calls below.
        /// </summary>
        public CommonReturnCode SetExportLocation(string exportLocation, OldFilesConfig oldFilesConfig)
        {
            if (ExportWorkFolder.Instance.IsActionInProgress)
                return CommonReturnCode.TemporaryNotSupported;
            ExportWorkFolder.Instance.SetExportFolder(exportLocation, ExportWorkFolder.Instance.ExportFolder, oldFilesConfig);
            return CommonReturnCode.Ok;
        }

        public CommonReturnCode GetExportOldExportsProcessingStatus(out string exportCurrentlyMoving)
        {
            exportCurrentlyMoving = ExportWorkFolder.Instance.IsActionInProgress ? "Yes" : "No";
            return CommonReturnCode.Ok;
        }

        /// <summary>
        /// The move's progress in percent while one runs, else 0 (nothing to follow).
        /// </summary>
        public CommonReturnCode GetInvestigationsMoveStatus(out int investigationsMoveStatus)
        {
            investigationsMoveStatus = ExportWorkFolder.Instance.IsActionInProgress ? ExportWorkFolder.Instance.ProgressTracker.Progress : 0;
            return CommonReturnCode.Ok;
        }

        public ServerStatus GetServerStatus()
        {
            return new ServerStatus
            {
                UpSince = _upSince,
                UsersCount = CommunicationManager.Instance.LoggedInSessionsCount,
                CpuUsagePercentage = CpuMeter.CpuMeterS?.CpuUsagePercentage ?? 0
            };
        }

        public CommonReturnCode GetWebClientUrl(out string webClientUrl)
        {
            webClientUrl = InternalConfigExt.Instance.GetWebClientURL();
            return CommonReturnCode.Ok;
        }

        /// <summary>
        /// A key change re-encrypts the exports and investigations, so none may start while their folder is busy.
        /// </summary>
        public CommonReturnCode IsChangePasswordAllowed()
        {
            return ExportWorkFolder.Instance.IsActionInProgress ? CommonReturnCode.PasswordBackupInProgress : CommonReturnCode.Ok;
        }
    }
}
