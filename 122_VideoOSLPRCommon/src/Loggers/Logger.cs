/*
 * Records license-plate list changes and searches to a registered log service for the management
 * server given at construction. The constructor resolves a location from the Event Server
 * registration. Each public log method then takes the shared lock, gets a lazily built Client
 * through GetLogger, and sends one entry stamped with the host, location, local time and a login
 * token. GetLogger looks up the log service address, picks an authentication mode from the current
 * login, and caches the client until Close clears it. While no log service address can be found,
 * no client is built and log calls do nothing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using VideoOS.Log.LPRService_en_US.LPRClient;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.LPR.Common.Loggers
{
    public class Logger : ILogger
    {
        /// <summary>
        /// Instance id of the first registered Event Server; it stays null when the constructor's
        /// lookup fails or finds nothing.
        /// </summary>
        private string _locationId;
        private string _locationName;
        /// <summary>
        /// Resolved once per instance; an empty host name asks DNS for the local machine's own
        /// entry.
        /// </summary>
        private readonly string _fullHostName = Dns.GetHostEntry("").HostName;
        private ServerId _managementServerId;
        /// <summary>
        /// Cached after the first successful lookup; while it stays null, each GetLogger call
        /// retries the lookup.
        /// </summary>
        private string _logServerAddress;
        /// <summary>
        /// Built on demand by GetLogger and dropped by Close, so the next log call rebuilds it.
        /// </summary>
        private Client _lprServerLog;
        /// <summary>
        /// Guards both cached fields. GetLogger and GetLogServerAddress take it again from inside
        /// the public methods, which works because a C# lock is reentrant on the same thread.
        /// </summary>
        private object _lock = new object();

        /// <summary>
        /// The location name and id come from the host and instance of the first URI registered for
        /// the Event Server service. If there is none, or the call throws, the name stays empty and
        /// the error only goes to the platform log, so construction still succeeds.
        /// </summary>
        public Logger(ServerId managementServerId)
        {
            _locationName = "";
            try
            {
                var uri = Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_EventServerService, managementServerId);
                Uri uriObj;
                if (uri != null && uri.Count > 0 && uri[0].UriArray != null && uri[0].UriArray.Count > 0
                    && Uri.TryCreate(uri[0].UriArray[0], UriKind.Absolute, out uriObj))
                {
                    _locationName = uriObj.Host;
                    _locationId = uri[0].Instance.ToString();
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.Logger",
                    string.Format(CultureInfo.InvariantCulture, "Failed to get registered LPR server service {0}. Exception: {1}", managementServerId, ex.Message));
            }

            // Stored after the try block, so later address and token lookups use it whatever the
            // location lookup did.
            _managementServerId = managementServerId;
        }

        public void LogAddLicensePlate(string listName, string licensePlate)
        {
            lock (_lock)
            {
                // Null when no log service address is known; the null-conditional call then skips
                // the entry without error.
                var logger = GetLogger();
                logger?.LPRListsAdd(GetToken(), string.Empty, _fullHostName, _locationId, _locationName, DateTime.Now,
                    Log.LPRService_en_US.ueSourceType.ExternalProcess,
                    Log.LPRService_en_US.ueListType.License, licensePlate, listName);
            }
        }

        public void LogDeleteLicensePlate(string listName, string licensePlate)
        {
            lock (_lock)
            {
                var logger = GetLogger();
                logger?.LPRListsDelete(GetToken(), string.Empty, _fullHostName, _locationId, _locationName,
                    DateTime.Now, Log.LPRService_en_US.ueSourceType.ExternalProcess,
                    Log.LPRService_en_US.ueListType.License, licensePlate, listName);
            }
        }

        public void LogClearLicensePlates(string listName)
        {
            lock (_lock)
            {
                var logger = GetLogger();
                // Clearing a list is sent as a delete whose plate value is the literal "[All
                // plates]", so one entry covers the whole list rather than one entry per plate.
                logger?.LPRListsDelete(GetToken(), string.Empty, _fullHostName, _locationId, _locationName, DateTime.Now,
                    Log.LPRService_en_US.ueSourceType.ExternalProcess,
                    Log.LPRService_en_US.ueListType.License, "[All plates]", listName);
            }
        }

        public void LogSearchLicensePlateList(string listName, string licensePlate)
        {
            lock (_lock)
            {
                var logger = GetLogger();
                logger?.LPRListsSearch(GetToken(), string.Empty, _fullHostName, _locationId, _locationName, DateTime.Now,
                    Log.LPRService_en_US.ueSourceType.ExternalProcess,
                    Log.LPRService_en_US.ueListType.License, licensePlate, listName);
            }
        }

        public void LogSearchLicensePlateEvents(string filter)
        {
            lock (_lock)
            {
                var logger = GetLogger();
                // Event searches use the PlateRecognition list type and pass the filter text as
                // the only detail, unlike the list operations.
                logger?.LPREventSearch(GetToken(), string.Empty, _fullHostName, _locationId, _locationName, DateTime.Now,
                    Log.LPRService_en_US.ueSourceType.ExternalProcess,
                    Log.LPRService_en_US.ueListType.PlateRecognition, filter);
            }
        }

        /// <summary>
        /// Builds the client before the first log call. The result is discarded, and a missing
        /// address leaves the logger in the same lazy state.
        /// </summary>
        public void Initialize()
        {
            GetLogger();
        }

        /// <summary>
        /// Only the client is dropped; the cached log server address is kept and reused when the
        /// client is rebuilt.
        /// </summary>
        public void Close()
        {
            lock (_lock)
            {
                _lprServerLog = null;
            }
        }

        /// <summary>
        /// Checks whether the login settings are OAuth Identity Provider based
        /// </summary>
        /// <param name="ls">Login settings to check</param>
        private static bool IsOAuthIdentity(LoginSettings ls)
        {
            // The property is read by name through reflection, so LoginSettings types without an
            // IsOAuthIdentity property count as not OAuth instead of failing.
            var loginsettingsType = ls.GetType();
            var loginsettingsProperty = loginsettingsType.GetProperties().FirstOrDefault(p => p.Name == "IsOAuthIdentity");
            if (loginsettingsProperty == default)
            {
                return false;
            }

            return (bool)loginsettingsProperty.GetValue(ls);
        }

        /// <summary>
        /// Initialize client log object
        /// </summary>
        private Client GetLogger()
        {
            lock (_lock)
            {
                if (_lprServerLog == null)
                {
                    string logServerAddress = GetLogServerAddress();
                    if (string.IsNullOrEmpty(logServerAddress))
                        return null;

                    Client lprLogServer = new Client();

                    lprLogServer.SetServer(logServerAddress);
                    // Login settings come from the master site, not from the management server id
                    // passed to the constructor.
                    var loginSettings = LoginSettings.GetLoginSettings(EnvironmentManager.Instance.MasterSite.ServerId);

                    if (IsOAuthIdentity(loginSettings))
                    {
                        lprLogServer.SetUserId(loginSettings.FullyQualifiedUserName);
                        lprLogServer.SetAuthentication(Log.Authentication.OAuth);
                    }
                    else if (EnvironmentManager.Instance.LoginNetworkCredential.Equals(CredentialCache.DefaultNetworkCredentials))
                    {
                        lprLogServer.SetUserId(
                            string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", Environment.UserDomainName, Environment.UserName));
                        lprLogServer.SetAuthentication(Log.Authentication.Windows);
                    }
                    else if (!string.IsNullOrEmpty(EnvironmentManager.Instance.LoginNetworkCredential.Domain))
                    {
                        string user = string.Format(CultureInfo.InvariantCulture,
                             "{0}\\{1}", EnvironmentManager.Instance.LoginNetworkCredential.Domain,
                            EnvironmentManager.Instance.LoginNetworkCredential.UserName);

                        lprLogServer.SetUserId(user);
                        lprLogServer.SetAuthentication(Log.Authentication.Windows);
                        lprLogServer.SetCredentials(user, EnvironmentManager.Instance.LoginNetworkCredential.Password);
                    }
                    else
                    {
                        lprLogServer.SetUserId(EnvironmentManager.Instance.LoginNetworkCredential.UserName);
                        lprLogServer.SetAuthentication(Log.Authentication.Basic);
                        lprLogServer.SetCredentials(EnvironmentManager.Instance.LoginNetworkCredential.UserName,
                            EnvironmentManager.Instance.LoginNetworkCredential.Password);
                    }

                    var companyName = "Calbevia\\MeltaLio LPR";
                    string companyPath = Path.Combine(
                            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), companyName);

                    // The file queue lives in a folder under the machine-wide common application
                    // data folder.
                    lprLogServer.SetFileQueuePath(Path.Combine(companyPath, "LogServiceFileQueue"));

                    // Message files are looked for in a LogServiceMsgs folder beside the running
                    // assembly. If that folder exists they are uploaded; otherwise the client is
                    // told to trust culture files instead.
                    var cultureInfo = new DirectoryInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "LogServiceMsgs"));

                    if (cultureInfo.Exists)
                    {
                        lprLogServer.UploadCultureFiles(cultureInfo.FullName, true, true, true);
                    }
                    else
                    {
                        lprLogServer.TrustCultureFiles();
                    }

                    // Assigned only after every setup step has run, so an exception part way
                    // through leaves no half-configured client cached.
                    _lprServerLog = lprLogServer;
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
                        var uri = Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_LogService, _managementServerId);
                        // Unlike the constructor, this does not check for a null result or a null
                        // UriArray, and it only catches CommunicationDRARIVELException.
                        if (uri.Count > 0 && uri[0].UriArray.Count > 0)
                        {
                            // Only the first URI of the first registration is used.
                            _logServerAddress = uri[0].UriArray[0];
                        }
                    }
                    catch (CommunicationDRARIVELException ex)
                    {
                        EnvironmentManager.Instance.Log(true, "LPR.Logger",
                            string.Format(CultureInfo.InvariantCulture, "Failed to get registered log service {0}. Exception: {1}", _managementServerId, ex.Message));
                    }
                }
            }
            return _logServerAddress;
        }

        private string GetToken()
        {
            var ls = LoginSettingsCache.GetLoginSettings(_managementServerId);
            // Falls back to an empty token rather than throwing when the cache has no settings for
            // the server.
            return ls != null ? ls.Token : string.Empty;
        }
    }
}
