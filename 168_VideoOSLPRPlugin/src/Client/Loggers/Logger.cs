/*
 * Sends audit records of license plate list edits, list searches and event searches to a log
 * service. The constructor takes the host and instance id of the first registered event server and
 * uses them as the location in every record. GetLogger builds the log client on first use. It
 * resolves the log service address, chooses a user and authentication from the login, sets a file
 * queue path and culture message files, and then caches the client. Each log method takes the
 * shared lock, gets the client, and does nothing when no log service address is registered. After
 * Close clears the cached client, the next call builds a new one.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using VideoOS.Common.Services;
using VideoOS.Log;
using VideoOS.Log.LPRService_en_US;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using static VideoOS.Platform.Configuration;
using LogServiceClient = VideoOS.Log.LPRService_en_US.LPRClient.Client;

namespace VideoOS.LPR.Plugin.Client.Loggers
{
    public class Logger : ILogger
    {
        /// <summary>
        /// Set from the event server registration. It stays unset if that lookup finds nothing or
        /// throws.
        /// </summary>
        private string _locationId;
        private string _locationName;
        private ServerId _managementServerId;
        private string _logServerAddress;
        private LogServiceClient _lprServerLog;
        /// <summary>
        /// Guards the cached client and address. Monitor locks are re-entrant, so the nested locks
        /// in GetLogger and GetLogServerAddress do not block the thread that already holds this
        /// one.
        /// </summary>
        private object _lock = new object();
        /// <summary>
        /// Resolves the local machine's host name once, when the instance is created.
        /// </summary>
        private readonly string _fullHostName = Dns.GetHostEntry("").HostName;

        public Logger(ServerId managementServerId)
        {
            // An empty default, so the location name is a string even when the lookup below fails.
            _locationName = "";

            try
            {
                System.Collections.Generic.List<ServiceURIInfo> serviceUriInfos = Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_EventServerService, managementServerId);
                if (serviceUriInfos != null && serviceUriInfos.Count > 0 && serviceUriInfos[0].UriArray != null && serviceUriInfos[0].UriArray.Count > 0)
                {
                    if (Uri.TryCreate(serviceUriInfos[0].UriArray[0], UriKind.Absolute, out var uri))
                    {
                        _locationName = uri.Host;
                        _locationId = serviceUriInfos[0].Instance.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is written to the environment log and swallowed, so the logger is
                // still created with an empty location.
                EnvironmentManager.Instance.Log(true, "LPR.Logger", string.Format(CultureInfo.InvariantCulture, "Failed to get registered LPR server service {0}. Exception: {1}", managementServerId, ex.Message));
            }

            _managementServerId = managementServerId;
        }

        public void LogAddLicensePlate(string listName, string licensePlate)
        {
            lock (_lock)
            {
                var logger = GetLogger();
                // When no client is available, the call is skipped silently. The timestamp is
                // local time taken at the moment of the call.
                logger?.LPRListsAdd(GetToken(), string.Empty, _fullHostName, _locationId, _locationName, DateTime.Now, ueSourceType.LPRClient, ueListType.Edit_LPR_license_plate_list, licensePlate, listName);
            }
        }

        public void LogDeleteLicensePlate(string listName, string licensePlate)
        {
            lock (_lock)
            {
                var logger = GetLogger();
                logger?.LPRListsDelete(GetToken(), string.Empty, _fullHostName, _locationId, _locationName, DateTime.Now, ueSourceType.LPRClient, ueListType.Edit_LPR_license_plate_list, licensePlate, listName);
            }
        }

        public void LogClearLicensePlates(string listName)
        {
            lock (_lock)
            {
                var logger = GetLogger();
                // Clearing a list is recorded as a delete whose plate field is the literal "[All
                // plates]".
                logger?.LPRListsDelete(GetToken(), string.Empty, _fullHostName, _locationId, _locationName, DateTime.Now, ueSourceType.LPRClient, ueListType.Edit_LPR_license_plate_list, "[All plates]", listName);
            }
        }

        public void LogSearchLicensePlateList(string listName, string licensePlate)
        {
            lock (_lock)
            {
                var logger = GetLogger();
                logger?.LPRListsSearch(GetToken(), string.Empty, _fullHostName, _locationId, _locationName, DateTime.Now, ueSourceType.LPRClient, ueListType.Edit_LPR_license_plate_list, licensePlate, listName);
            }
        }

        public void LogSearchLicensePlateEvents(string filter)
        {
            lock (_lock)
            {
                var logger = GetLogger();
                // Event searches use the same list type value as list edits, with the filter text
                // as their only detail.
                logger?.LPREventSearch(GetToken(), string.Empty, _fullHostName, _locationId, _locationName, DateTime.Now, ueSourceType.LPRClient, ueListType.Edit_LPR_license_plate_list, filter);
            }
        }

        /// <summary>
        /// Builds and caches the client before the first log call. A missing log service is not
        /// reported here.
        /// </summary>
        public void Initialize()
        {
            GetLogger();
        }

        public void Close()
        {
            lock (this)
            {
                _lprServerLog = null;
            }
        }

        private static bool IsOAuthIdentity(LoginSettings ls)
        {
            // The property is looked up by name through reflection. If the LoginSettings type
            // lacks it, the login is treated as not OAuth.
            var prop = ls.GetType().GetProperties().FirstOrDefault(p => p.Name == "IsOAuthIdentity");
            if (prop == null)
                return false;
            return (bool)prop.GetValue(ls);
        }

        private LogServiceClient GetLogger()
        {
            lock (_lock)
            {
                if (_lprServerLog == null)
                {
                    var logServerAddress = GetLogServerAddress();

                    // A null address is not cached in GetLogServerAddress, so each call repeats
                    // the lookup until a log service is registered.
                    if (string.IsNullOrEmpty(logServerAddress))
                    {
                        // log server not in use
                        return null;
                    }

                    var logger = new LogServiceClient();
                    logger.SetServer(logServerAddress);

                    // The login settings here come from the master site, while GetToken uses the
                    // management server id given to the constructor.
                    var oLoginSettings = LoginSettingsCache.GetLoginSettings(EnvironmentManager.Instance.MasterSite.ServerId);
                    // For an OAuth login, only the user name is set and the client uses no
                    // authentication of its own.
                    if (IsOAuthIdentity(oLoginSettings))
                    {
                        logger.SetUserId(oLoginSettings.FullyQualifiedUserName);
                        logger.SetAuthentication(Authentication.NoAuthentication);
                    }
                    else
                    {
                        // If Windows User
                        if (EnvironmentManager.Instance.LoginNetworkCredential.Equals(CredentialCache.DefaultNetworkCredentials))
                        {
                            logger.SetUserId(string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", Environment.UserDomainName, Environment.UserName));
                            logger.SetAuthentication(Authentication.NTLMAuthentication);
                        }
                        else
                        {
                            // If basic user
                            if (!string.IsNullOrEmpty(EnvironmentManager.Instance.LoginNetworkCredential.Domain))
                            {
                                var basicUserName = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", EnvironmentManager.Instance.LoginNetworkCredential.Domain, EnvironmentManager.Instance.LoginNetworkCredential.UserName);
                                logger.SetUserId(basicUserName);
                                logger.SetAuthentication(Authentication.NTLMAuthentication);
                                logger.SetCredentials(basicUserName, EnvironmentManager.Instance.LoginNetworkCredential.Password);
                            }
                            else
                            {
                                logger.SetUserId(EnvironmentManager.Instance.LoginNetworkCredential.UserName);
                                logger.SetAuthentication(Authentication.BasicAuthentication);
                                logger.SetCredentials(EnvironmentManager.Instance.LoginNetworkCredential.UserName, EnvironmentManager.Instance.LoginNetworkCredential.Password);
                            }
                        }
                    }

                    var clientTopFolderName = @"Calbevia\MeltaLio LPR";
                    var commonAppData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), clientTopFolderName);
                    // Queued records are kept under a folder in CommonApplicationData.
                    logger.SetFileQueuePath(Path.Combine(commonAppData, "LogServiceFileQueue"));

                    // If a LogServiceMsgs folder sits next to this assembly, its culture files are
                    // uploaded. Otherwise the client trusts culture files that are already
                    // present.
                    var di = new DirectoryInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "LogServiceMsgs"));
                    if (di.Exists)
                    {
                        logger.UploadCultureFiles(di.FullName, true, true, true);
                    }
                    else
                    {
                        logger.TrustCultureFiles();
                    }

                    // The client is cached only after every setup step has succeeded. If a step
                    // throws, nothing is cached and the next call starts over.
                    _lprServerLog = logger;
                }
            }

            return _lprServerLog;
        }

        private string GetLogServerAddress()
        {
            lock (_lock)
            {
                if (_logServerAddress == null)
                {
                    try
                    {
                        System.Collections.Generic.List<ServiceURIInfo> serviceUriInfos = Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_LogService, _managementServerId);
                        // Only the first registered log service and its first URI are used.
                        if (serviceUriInfos.Count > 0)
                        {
                            if (serviceUriInfos[0].UriArray.Count > 0)
                            {
                                _logServerAddress = serviceUriInfos[0].UriArray[0];
                            }
                        }
                    }
                    catch (CommunicationDRARIVELException e)
                    {
                        // Only this exception type is caught and logged. Any other exception
                        // reaches the caller, and the address stays null.
                        EnvironmentManager.Instance.Log(true, "LPR.Logger", string.Format(CultureInfo.InvariantCulture, "Failed to get registered log service {0}. Exception: {1}", _managementServerId, e.Message));
                    }
                }
            }

            return _logServerAddress;
        }

        private string GetToken()
        {
            LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(_managementServerId);
            // When no login settings are cached for the management server, an empty token is sent.
            return loginSettings != null ? loginSettings.Token : "";
        }
    }
}
