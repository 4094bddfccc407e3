/*
 * Writes audit entries for license plate list edits and searches to the log service registered
 * with a management server. The constructor derives a location name and id from the registered
 * event server service. Each public log call takes the shared lock and gets the client from
 * GetLogger, which builds it once. GetLogger resolves the log server address and sets up
 * authentication from the platform login credentials. Each entry carries the login token, local
 * host name, location and current time. Close drops the client, so the next log call builds a new
 * one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;
using System.Reflection;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Common.Services;
using System.IO;

namespace VideoOS.LPR.Plugin
{
    using Log = VideoOS.Log.LPRService_en_US.LPRClient;
    using LogTypes = VideoOS.Log.LPRService_en_US;

    public class Logger : ILogger
    {
        #region Private variables
        /// <summary>
        /// Stays null when no usable event server URI is found; _locationName then stays empty.
        /// </summary>
        private string _locationId;
        private string _locationName;

        private ServerId _managementServerId;
        private string _logServerAddress;
        private Log.Client _lprServerLog;
        private readonly object _lock = new object();
        /// <summary>
        /// Resolved once per instance from the local machine's DNS entry and sent with every entry.
        /// </summary>
        private readonly string _fullHostName = System.Net.Dns.GetHostEntry("").HostName;
        #endregion

        #region Constructor
        public Logger(ServerId managementServerId)
        {
            _locationName = "";
            try
            {
                // Only the first registered instance and its first URI are used; the host part
                // becomes the location name. For example, an absolute URI with host "srv01" gives
                // the name "srv01".
                var serviceUriInfos = VideoOS.Platform.Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_EventServerService, managementServerId);
                if (serviceUriInfos != null && serviceUriInfos.Count > 0 && serviceUriInfos[0].UriArray != null && serviceUriInfos[0].UriArray.Count > 0)
                {
                    Uri uri;
                    if (Uri.TryCreate(serviceUriInfos[0].UriArray[0], UriKind.Absolute, out uri))
                    {
                        _locationName = uri.Host;
                        _locationId = serviceUriInfos[0].Instance.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
				// A lookup failure is only logged, so the logger is still created, with an empty
				// location name.
				EnvironmentManager.Instance.Log(true,"LPR.Logger", string.Format(CultureInfo.InvariantCulture, "Failed to get registered LPR server service {0}. Exception: {1}", managementServerId, ex.Message));
            }
            _managementServerId = managementServerId;
        }
        #endregion

        #region Public methods
        public void LogAddLicensePlate(string listName, string licensePlate)
        {
            // The lock is re-entered inside GetLogger; .NET monitors are reentrant, so the nested
            // lock on the same thread does not block.
            lock (_lock)
            {
                Log.Client logger = GetLogger();
                if (logger != null)
                {
                    logger.LPRListsAdd(GetToken(), "", _fullHostName, _locationId, _locationName, DateTime.Now, LogTypes.ueSourceType.LPRClient, LogTypes.ueListType.Edit_LPR_license_plate_list, licensePlate, listName);
                }
            }
        }

        public void LogDeleteLicensePlate(string listName, string licensePlate)
        {
            lock (_lock)
            {
                Log.Client logger = GetLogger();
                if (logger != null)
                {
                    logger.LPRListsDelete(GetToken(), "", _fullHostName, _locationId, _locationName, DateTime.Now, LogTypes.ueSourceType.LPRClient, LogTypes.ueListType.Edit_LPR_license_plate_list, licensePlate, listName);
                }
            }
        }

        public void LogClearLicensePlates(string listName)
        {
            lock (_lock)
            {
                Log.Client logger = GetLogger();
                if (logger != null)
                {
                    // Clearing a list is logged as one delete entry with a fixed marker in place
                    // of a plate number.
                    logger.LPRListsDelete(GetToken(), "", _fullHostName, _locationId, _locationName, DateTime.Now, LogTypes.ueSourceType.LPRClient, LogTypes.ueListType.Edit_LPR_license_plate_list, "[All plates]", listName);
                }
            }
        }

        public void LogSearchLicensePlateList(string listName, string licensePlate)
        {
            lock (_lock)
            {
                Log.Client logger = GetLogger();
                if (logger != null)
                {
                    logger.LPRListsSearch(GetToken(), "", _fullHostName, _locationId, _locationName, DateTime.Now, LogTypes.ueSourceType.LPRClient, LogTypes.ueListType.Edit_LPR_license_plate_list, licensePlate, listName);
                }
            }
        }

        public void LogSearchLicensePlateEvents(string filter)
        {
            lock (_lock)
            {
                Log.Client logger = GetLogger();
                if (logger != null)
                {
                    logger.LPREventSearch(GetToken(), "", _fullHostName, _locationId, _locationName, DateTime.Now, LogTypes.ueSourceType.LPRClient, LogTypes.ueListType.Search_LPR_events, filter);
                }
            }
        }

        /// <summary>
        /// Builds the client ahead of the first log call; the returned value is not needed.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveInusedLocals")]
        public void Initialize()
        {
            Log.Client lprServerLog = GetLogger();
        }

        public void Close()
        {
            lock (this)
            {
                _lprServerLog = null;
            }
        }
        #endregion

        #region Private methods
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        private Log.Client GetLogger()
        {
            lock (_lock)
            {
                // The client is built at most once and then cached until Close clears it.
                if (_lprServerLog == null)
                {
                    string lsAddress = GetLogServerAddress();
                    var lprServerLog = new Log.Client();
                    lprServerLog.SetServer(lsAddress);
                    // When the login uses the current Windows credentials, NTLM is used with the
                    // process user's domain and name, and no explicit credentials are set.
                    if (VideoOS.Platform.EnvironmentManager.Instance.LoginNetworkCredential.Equals(CredentialCache.DefaultNetworkCredentials))
                    {
                        lprServerLog.SetUserId(System.Environment.UserDomainName + "\\" + System.Environment.UserName);
                        lprServerLog.SetAuthentication(VideoOS.Log.Authentication.NTLMAuthentication);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(VideoOS.Platform.EnvironmentManager.Instance.LoginNetworkCredential.Domain))
                        {
                            string domainUserName = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", VideoOS.Platform.EnvironmentManager.Instance.LoginNetworkCredential.Domain, VideoOS.Platform.EnvironmentManager.Instance.LoginNetworkCredential.UserName);
                            lprServerLog.SetUserId(domainUserName);
                            lprServerLog.SetAuthentication(VideoOS.Log.Authentication.NTLMAuthentication);
                            lprServerLog.SetCredentials(domainUserName, VideoOS.Platform.EnvironmentManager.Instance.LoginNetworkCredential.Password);
                        }
                        else
                        {
                            lprServerLog.SetUserId(VideoOS.Platform.EnvironmentManager.Instance.LoginNetworkCredential.UserName);
                            lprServerLog.SetAuthentication(VideoOS.Log.Authentication.BasicAuthentication);
                            lprServerLog.SetCredentials(VideoOS.Platform.EnvironmentManager.Instance.LoginNetworkCredential.UserName, VideoOS.Platform.EnvironmentManager.Instance.LoginNetworkCredential.Password);
                        }
                    }
                    string here = "Calbevia\\MeltaLio LPR";
                    string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), here);

                    // Sets a file queue folder under the common application data folder, inside
                    // the fixed subfolder named above.
                    lprServerLog.SetFileQueuePath(Path.Combine(path, "LogServiceFileQueue"));

                    var dirInfo = new DirectoryInfo(
                        System.IO.Path.Combine(
                            System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                            "LogServiceMsgs"));

                    // Message culture files are uploaded from a LogServiceMsgs folder next to the
                    // executing assembly when it exists. Otherwise the culture files are trusted
                    // as they are.
                    if (dirInfo.Exists)
                    {
                        lprServerLog.UploadCultureFiles(dirInfo.FullName, true, true, true);
                    }
                    else
                    {
                        lprServerLog.TrustCultureFiles();
                    }

                    _lprServerLog = lprServerLog;
                }
            }
            return _lprServerLog;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        private string GetLogServerAddress()
        {
            lock (_lock)
            {
                // Resolved once; if the lookup fails or finds nothing, the field stays null and
                // the lookup runs again on the next call.
                if (_logServerAddress == null)
                {
                    try
                    {
                        // get the log server uri
                        var serviceUriInfos = VideoOS.Platform.Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_LogService, _managementServerId);
                        // Takes the first URI of the first registered log service instance.
                        if (serviceUriInfos.Count > 0 && serviceUriInfos[0].UriArray.Count > 0)
                        {
                            _logServerAddress = serviceUriInfos[0].UriArray[0];
                        }
                    }
                    catch (CommunicationDRARIVELException ex)
                    {
                        EnvironmentManager.Instance.Log(true, "LPR.Logger", string.Format(CultureInfo.InvariantCulture, "Failed to get registered log service {0}. Exception: {1}", _managementServerId, ex.Message));
                    }
                }
            }
            return _logServerAddress;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        private string GetToken()
        {
            //Find login settings
            LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(_managementServerId);
            if (loginSettings != null)
            {
                return loginSettings.Token;
            }
            return "";
        }
        #endregion
    }
}
