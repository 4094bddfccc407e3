/*
 * Startup, license-check and shutdown logic for the server service, kept as one part of the
 * partial `Server` class. During startup, three blocking wait loops run: one for the SQL database,
 * one for the management (VMO) server, and one for the authorization (IdP) server. Each retries a
 * fixed number of times with a sleep between tries, and throws once the retries run out. The VMO
 * wait also publishes this machine's internal HTTP and HTTPS addresses, using the failover-cluster
 * virtual IP when it is bound locally. A one-shot timer reschedules itself to re-verify the
 * license daily or just after expiry, and shares a lock on `LicenseManager` with the verification.
 * `Close` cancels the shared shutdown token first, which ends any pending IdP wait, then stops and
 * disposes components in sequence, with logging torn down last.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using Microsoft.Extensions.Logging;
using System.Reflection;
using System.Runtime.Versioning;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.Threading;
using System.Transactions;
using System.ServiceModel.Configuration;
using System.Xml.Serialization;
using Microsoft.Win32;
using VideoOS.EventServer;
using VideoOS.EventServer.Adapters;
using VideoOS.EventServer.Common;
using VideoOS.EventServer.Common.RestApi.Client;
using VideoOS.Management.Common;
using VideoOS.Management.Configuration;
using VideoOS.Management.Data;
using VideoOS.Management.Database;
using VideoOS.Management.Diagnostics;
using VideoOS.Management.Extension;
using VideoOS.Management.Health;
using VideoOS.Management.Interfaces;
using VideoOS.Management.License;
using VideoOS.Management.ServerCommand;
using VideoOS.Management.ServerLog;
using VideoOS.Management.VmoClient;
using VideoOS.Management.VmoClient.WebService;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;
using VideoOS.Server.SystemMonitoringSNMP;
using VideoOS.StatusService;
using VideoOS.Vms.BackupRestore;
using VideoOS.Vms.Logic;
using VideoOS.Vms.Types;
using VideoOS.Vms.Utilities;
using VideoOS.WebService.Common;
using VideoOS.LogServer.Communication;
using VideoOS.Management.Utilities;
using VideoOS.Common.Crypto;
using VideoOS.Common.Telemetry;
using VideoOS.Common.Integration.AlarmEngine.Services;
using VideoOS.Common.Integration.AlarmEngine.Services.Local;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Common.Integration.RemoteManagement;
using VideoOS.Common.Integration.RemoteManagementFileTransfer;
using VideoOS.Server.Configuration;
using VideoOS.Server.ConfigurationAPI;
using VideoOS.Server.CommandHandler;
using VideoOS.Server.SystemMonitoringSNMP.System.Snmp.Security;
using VideoOS.Server.IntegrationLogic;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Interfaces;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Common.Interfaces.SystemInformation;
using VideoOS.Server.Integration;
using VideoOS.Common.Integration.Exceptions;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Properties;
using VideoOS.IdentityServer.Common.Abstractions;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Model.Requests;
using VideoOS.IdentityServer.Common.Model.Responses;
using VideoOS.IdentityServer.Common.Responses;
using VideoOS.Server.BackupRestoreComponent;
using VideoOS.Common.Integration.Information;
using VideoOS.Common.Integration.Adapters;
using VideoOS.Common.Integration.Communications.MediaOpenChannel;
using VideoOS.Plugin;
using VideoOS.Server.Configuration.Integration.Data.Interfaces;
using VideoOS.Server.Configuration.Integration.Data.WhatsNew;
using static VideoOS.Server.DeviceDataDistribution;
using VideoOS.Server.IntegrationLogic.FileIndexing;
using VideoOS.Server.DataCollector;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Interfaces.Security;
using VideoOS.Common.Integration.Transaction;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Security.Services;
using VideoOS.Common.Integration.FileStorageNotification;
using VideoOS.Server.Configuration.Integration.Data.LocalOnly;
using VideoOS.Server.IntegrationLogic.EvidenceLocks;
using VideoOS.Server.Configuration.Integration.Data.DRARIVELSearch;
using VideoOS.Utilities.Database;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Server
{
    // This is the implementation of the server service
    internal sealed partial class Server : IServerServiceSupport
    {
        #region FO properties, constants and functions

        /// <summary>
        /// Finds a file in `directory` whose extension equals `fileExtension`, which is given
        /// without the dot. On success it returns true with the full path in `fileName`; otherwise
        /// it returns false with `fileName` set to the empty string. A missing directory makes
        /// `GetFiles` throw instead of returning false.
        /// </summary>
        private static bool FindFirstFile(string directory, string fileExtension, out string fileName)
        {
            fileName = string.Empty;

            var directoryInfo = new DirectoryInfo(directory);
            // The wildcard search can also return files whose extension only begins with the
            // requested one. For example, a three-letter pattern like "*.lic" may match a longer
            // extension such as ".licx" on Windows, so the exact comparison below is still
            // required.
            var files = directoryInfo.GetFiles("*." + fileExtension);
            if (files.Length > 0)
            {
                // Takes the first exact, case-insensitive extension match, in whatever order
                // `GetFiles` returned the files, so with several candidates the chosen one is not
                // fixed by name.
                var match = files.FirstOrDefault(f =>
                    string.Equals(f.Extension, "." + fileExtension, StringComparison.OrdinalIgnoreCase));
                if (match != null)
                {
                    fileName = match.FullName;
                    return true;
                }
            }
            return false;
        }

        private static string GetClusterIp(string machineFqdn)
        {
            if (!ServerConfig.Instance.IsFailoverClusterMember)
            {
                // machineFqdn is the default
                return machineFqdn;
            }

            IPAddress ip;
            if (!IPAddress.TryParse(ServerConfig.Instance.VirtualAddress, out ip))
            {
                // Invalid address entered => ignore virtual address
                return machineFqdn;
            }

            // Scans every unicast address on every local interface. This includes interfaces that
            // are down, because no operational-status filter is applied.
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var n in nics)
            {
                foreach (var addr in n.GetIPProperties().UnicastAddresses)
                {
                    if (addr.Address.Equals(ip))
                    {
                        // In there, return this IP
                        return ip.ToString();
                    }
                }
            }

            // Virtual address not found so use default
            return machineFqdn;
        }

        #endregion

        #region Initialization support producing status messages

        /// <summary>
        /// Blocks until the management (VMO) server accepts a connection, then registers this
        /// server's internal addresses and name with it. On failure it throws after logging the
        /// last error. It makes up to 200 attempts spaced 5 seconds apart, about 16.7 minutes in
        /// total, and the plain `Thread.Sleep` is not interrupted by the shutdown token. The
        /// connection and the client are both disposed in the `finally` block whether the method
        /// succeeds or throws.
        /// </summary>
        private void WaitForVMOServerConnection(bool shouldRefreshLicenseCache)
        {
            int result = -1;
            // `result` turns 0 only after connect, refresh, optional license-cache refresh and
            // security cache initialization have all succeeded within the same attempt.
            int retry = 200;

            Exception lastError = null;
            ServerConnection connection = null;
            VmoClient vmoClient = null;

            try
            {
                connection = new ServerConnection(ServerConfig.Instance.VmoCommunicationConfiguration.ServerName);
                connection.ServerPort = ServerConfig.Instance.VmoCommunicationConfiguration.Port;
                vmoClient = new VmoClient(connection);

                // Each pass repeats the whole connect sequence, so a failure in any step, such as
                // `SecurityNamespaceCache.Initialize`, retries from `Connect` onward.
                while (result != 0 && retry > 0)
                {
                    retry--;
                    try
                    {
                        OnStatusMessage(Properties.Resources.StatusStartVmoClient);
                        vmoClient.ServerConnection.Connect();
                        vmoClient.ManagementServer.Refresh();
                        if (shouldRefreshLicenseCache)
                        {
                            vmoClient.ManagementServer.RefreshLicenseCache();
                        }
                        // The security namespace cache is built from this same connection, which
                        // is disposed when the method ends.
                        SecurityNamespaceCache.Initialize(connection);
                        result = 0;
                    }
                    catch (OutOfMemoryException)
                    {
                        // An out-of-memory condition is rethrown at once instead of being counted
                        // as a retryable failure. The same pattern recurs in every catch block in
                        // this class.
                        throw;
                    }
                    catch (Exception e)
                    {
                        OnStatusMessage(LogEntryId.InitializeVmoClientFailed, new string[] { e.Message });
                        lastError = e;
                        // Only the last exception is kept. It becomes the message of the event-log
                        // and system-log entries if all 200 attempts fail.
                        Thread.Sleep(5000);
                    }
                }

                if (result == 0)
                {
                    logger.LogInformation("Connected to VMO. Management Server version {ServerVersion}", vmoClient.ServerConnection.ServerVersion);

                    // 1) Identify machine DNS full name for publishing to Network > Addresses
                    string domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;   // Local domain name. Can be empty if not part of a domain.
                    // Builds the FQDN for the published addresses. For example, host "srv1" with
                    // domain "corp.local" gives "srv1.corp.local". When the host name already
                    // contains the domain text, or there is no domain, the bare host name is used.
                    string hostName = Dns.GetHostName();                 // Local host name, not guaranteed to resolve in the network. Is the prefix only

                    string machineFqdn = "";
                    if (!string.IsNullOrEmpty(domainName) && !hostName.Contains(domainName))
                    {
                        machineFqdn = hostName + "." + domainName;
                    }
                    else
                    {
                        machineFqdn = hostName;
                    }

                    // In a failover cluster this may swap the name for the virtual IP, so the URLs
                    // and the intercom comparison below use the cluster address.
                    machineFqdn = GetClusterIp(machineFqdn);
                    var internalUriHttp = UriHandling.CreateHttpUri(machineFqdn, ServerConfig.Instance.VmoCommunicationConfiguration.Port);
                    var internalUriHttps = UriHandling.CreateHttpsUri(machineFqdn, ServerConfig.Instance.VmoCommunicationConfiguration.HttpsPort);

                    var vmoMgmtServerAddressHttp = new VideoOS.Management.VmoClient.Address(internalUriHttp, AddressType.Internal);
                    // The HTTP URL is registered as an Internal address and the HTTPS URL as an
                    // Intercom address, both built on the same host but on different configured
                    // ports.
                    var vmoMgmtServerAddressHttps = new VideoOS.Management.VmoClient.Address(internalUriHttps, AddressType.Intercom);

                    // check for changed server name or port and update accordingly
                    List<VideoOS.Management.VmoClient.Address> addressToRemove = new List<VideoOS.Management.VmoClient.Address>();

                    // Set when an existing Intercom address already uses HTTPS on the configured
                    // HTTPS port and the same host, compared case-insensitively. In that case no
                    // second HTTPS address is added.
                    bool hasIntercomAddress = false;
                    foreach (VideoOS.Management.VmoClient.Address item in vmoClient.ManagementServer.Addresses)
                    {
                        // Every Internal address is dropped, and so is any other address whose URL
                        // equals the new HTTP URL ignoring case. This lets a changed host name or
                        // port replace the old entry instead of adding beside it.
                        if (item.AddressType == AddressType.Internal)
                        {
                            addressToRemove.Add(item);
                        }
                        else if (item.ServerUrl.ToString().ToUpperInvariant() == internalUriHttp.ToString().ToUpperInvariant())
                        {
                            addressToRemove.Add(item);
                        }

                        // remote management proxy uses the first available https address for an intercom-typed address to connect to the ms
                        if (item.AddressType == AddressType.Intercom
                            && item.ServerUrl.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase)
                            && item.ServerUrl.Port == ServerConfig.Instance.VmoCommunicationConfiguration.HttpsPort
                            && item.ServerUrl.Host.Equals(machineFqdn, StringComparison.OrdinalIgnoreCase))
                        {
                            hasIntercomAddress = true;
                        }
                    }

                    // Removal happens after the scan, because changing `Addresses` while it is
                    // being enumerated would invalidate the foreach.
                    foreach (VideoOS.Management.VmoClient.Address item in addressToRemove)
                    {
                        vmoClient.ManagementServer.Addresses.Remove(item);
                    }

                    // Exactly one Internal address remains after this point, because all earlier
                    // Internal entries were removed above.
                    vmoClient.ManagementServer.Addresses.Add(vmoMgmtServerAddressHttp);
                    if (!hasIntercomAddress)
                    {
                        vmoClient.ManagementServer.Addresses.Add(vmoMgmtServerAddressHttps);
                    }

                    // An empty name is replaced with the local computer name. A name that is
                    // already set is kept as it is.
                    if (vmoClient.ManagementServer.Name.Length == 0)
                        vmoClient.ManagementServer.Name = Environment.MachineName; // change the default name, to this computer name

                    // The address and name changes are local to the client object until `Update`
                    // sends them to the management server.
                    vmoClient.ManagementServer.Update();

                    // A full site synchronization runs after every successful connect, not only
                    // when addresses changed.
                    vmoClient.ManagementServer.FullSiteSynchronization();

                    // The client disconnects explicitly before the `finally` block disposes it,
                    // and only when the connection is still open.
                    if (vmoClient.ServerConnection.IsOpen)
                        vmoClient.ServerConnection.Disconnect();
                }
                else
                {
                    // `lastError` can be null only if no attempt ran at all, in which case only
                    // the timeout exception is raised.
                    if (lastError != null)
                    {
                        ServerLogManager.AddEventLogEntry(LogEntryId.InitializeVmoClientFailed, EventLogEntryType.Error, new string[] { lastError.Message });
                        AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeVmoClientFailed, Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.InitializeVmoClientFailed, lastError.Message);
                    }
                    throw new Exception("Timeout waiting for VMO Server.");
                }
            }
            finally
            {
                // The connection is disposed before the client that wraps it. Both checks are
                // needed because either constructor may have thrown.
                if (connection != null)
                {
                    connection.Dispose();
                }

                if (vmoClient != null)
                {
                    vmoClient.Dispose();
                }
            }
        }

        /// <summary>
        /// Blocks until the authorization server issues tokens for both the server and the
        /// management server and its discovery document loads. It makes up to 200 attempts. Retries
        /// happen only on HTTP 503 from the IdP or on `HttpRequestException`, and each retry waits
        /// 5 seconds on the shutdown token. Cancellation ends the method without an exception and
        /// sets `_closing`. Any other failure is logged and rethrown.
        /// </summary>
        private void WaitForIdp()
        {
            int result = -1;
            // The retry counter drops on every pass, so at most 200 attempts are made before the
            // timeout exception below.
            int retry = 200;
            while (result != 0 && retry > 0)
            {
                retry--;
                try
                {
                    OnStatusMessage(Properties.Resources.StatusStartIdp);

                    // The async token refresh is waited on synchronously. Both caches must refresh
                    // within the same attempt for it to count as success.
                    ServerTokenCache.RefreshToken(_shutdownCts.Token).ConfigureAwait(false).GetAwaiter().GetResult();
                    ManagementServerTokenCache.RefreshToken(_shutdownCts.Token).ConfigureAwait(false).GetAwaiter().GetResult();

                    // A discovery failure is raised as `HttpRequestException`, so it falls into
                    // the retry branch below, just as an unreachable server does.
                    CheckIdpDiscoveryEndpoint(_shutdownCts.Token);

                    result = 0;
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (IdpException e)
                {
                    // Only 503 counts as temporary unavailability. Any other IdP status code is
                    // treated as a registration error and aborts startup.
                    if (e.StatusCode == 503)
                    {
                        OnStatusMessage(Properties.Resources.StatusWaitForIdpServer);
                        // Waiting on the token's wait handle instead of sleeping lets a shutdown
                        // request end the wait at once.
                        _shutdownCts.Token.WaitHandle.WaitOne(5000);
                        if (_shutdownCts.IsCancellationRequested)
                        {
                            // Cancellation during startup is not an error. Setting `_closing` and
                            // returning without a result is the only sign the wait was abandoned.
                            _closing = true;
                            return;
                        }
                    }
                    else
                    {
                        // The failure is written to the event log before it is rethrown, so the
                        // cause is recorded even if the caller does not log it.
                        ServerLogManager.AddEventLogEntry(Properties.Resources.StatusErrorRegistrationIdpServer,
                            EventLogEntryType.Error, e.Message);
                        OnStatusMessage(Properties.Resources.StatusErrorRegistrationIdpServer);
                        throw;
                    }
                }
                catch (HttpRequestException)
                {
                    // This covers network failures and failed discovery documents, handled exactly
                    // like a 503.
                    OnStatusMessage(Properties.Resources.StatusWaitForIdpServer);
                    _shutdownCts.Token.WaitHandle.WaitOne(5000);
                    if (_shutdownCts.IsCancellationRequested)
                    {
                        _closing = true;
                        return;
                    }
                }
                catch (OperationCanceledException)
                {
                    // Raised when the shutdown token cancels an in-flight token refresh or
                    // discovery request. It is treated the same as a cancellation seen during a
                    // wait.
                    _closing = true;
                    return;
                }
                catch(Exception e)
                {
                    OnStatusMessage(Properties.Resources.StatusErrorRegistrationIdpServer);
                    ServerLogManager.AddEventLogEntry(Properties.Resources.StatusErrorRegistrationIdpServer,
                        EventLogEntryType.Error, e.Message);
                    throw;
                }

            }
            // `result` is still nonzero here only when all 200 attempts ended in a retryable
            // failure, since cancellation and other errors leave the method earlier.
            if (result == 0)
            {
                logger.LogInformation("Connected to Authorization Server");
            }
            else
            {
                throw new Exception("Timeout waiting for Authorization Server.");
            }
        }

        /// <summary>
        /// Fetches the discovery document from the configured authorization server URI and turns
        /// any error response into `HttpRequestException`. That lets `WaitForIdp` retry it as a
        /// transient failure. The client is disposed after the single request.
        /// </summary>
        private static void CheckIdpDiscoveryEndpoint(CancellationToken cancellationToken = default)
        {
            var idpAuthorityBaseUri = new Uri[] {ServerConfig.Instance.WebApiConfig.AuthorizationServerUri};
            using (var client = new DiscoveryClient(idpAuthorityBaseUri, null))
            {
                var response = client.GetAsync(cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
                if (response.IsError)
                    throw new HttpRequestException(response.Error);
            }
        }
        #endregion

         #region License check

         /// <summary>
         /// Timer callback for the license check. Any verification failure is swallowed, because
         /// `CheckLicenseWithLogging` has already logged it, so the timer is always re-armed
         /// through `ScheduleLicenseCheck` unless memory runs out.
         /// </summary>
         private void LicenseCheckTimerCallback(Object state)
         {
            try
            {
                CheckLicenseWithLogging();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
            }

            // The timer is one-shot (its period is infinite), so without this call no further
            // license check would run.
            ScheduleLicenseCheck();
         }

         // Private interface
         void ScheduleLicenseCheck()
         {
             try
             {
                 // All times are UTC. For example, at 15:30 the default next check is 00:02 the
                 // following day. If the license expires at 18:00 the same day, the check is moved
                 // to 18:00:05 instead.
                 DateTime now = DateTime.UtcNow;

                 // Default next check time is first thing next day (close to but not first second to avoid extra work)
                 DateTime nextLicenseCheck = now.AddDays(1).Date.AddMinutes(2);

                 // However, during the rest of this day, if we have explored a license that will expire then run the check a little after that instead (if that is earlier)
                 lock (LicenseManager)
                 {
                     // Held under the same `LicenseManager` lock as verification, so the expiry
                     // date is not read while a check is changing license state.
                     if (LicenseManager.HasLicense() && LicenseManager.LicenseExpires)
                     {
                         DateTime nextLicenseExpires = LicenseManager.LicenseExpiryDate;

                         // An expiry already in the past needs no earlier check, so it falls
                         // through to the automatic-activation test.
                         bool nextLicenseExpiresAlreadyChecked = nextLicenseExpires < now;

                         // Any expiry before the default time wins, including one between midnight
                         // and 00:02. The 5-second offset makes the check run after the license
                         // has actually expired.
                         if (!nextLicenseExpiresAlreadyChecked && nextLicenseExpires < nextLicenseCheck)
                         {
                             // Make sure there is a little time window where no-one is accessing the system
                             nextLicenseCheck = nextLicenseExpires.AddSeconds(5);
                         }
                         else if (LicenseManager.NearExpiryAutomaticActivationNeeded(now, nextLicenseExpires))
                         {
                             // check if its about time to activate a key online - if so, queue the activation attempt that
                             // will then run later when the service is ready
                             LicenseManager.QueueAutomaticActivation();
                         }
                     }
                 }

                 // Locking the timer stops two reschedules from changing it at the same moment.
                 lock (_licensecheckTimer)
                 {
                     TimeSpan waitbeforenextcheck = nextLicenseCheck.Subtract(now);

                     // The delay is at most about 24 hours and 2 minutes, about 86,520,000 ms,
                     // which fits in an int. The infinite period makes the timer fire once.
                     _licensecheckTimer.Change((int)waitbeforenextcheck.TotalMilliseconds, Timeout.Infinite);
                 }
             }
             catch (OutOfMemoryException)
             {
                 throw;
             }
             catch (Exception)
             {
                 // Fail silently, something is wrong with the license xml
             }
         }

         /// <summary>
         /// Verifies the license under the `LicenseManager` lock and writes a "valid" entry, or on
         /// failure an "expired" or "invalid" entry depending on `IsLicenseExpired`. The original
         /// exception is then rethrown to the caller.
         /// </summary>
         private void CheckLicenseWithLogging()
         {
             lock (LicenseManager)
             {
                 try
                 {
                     LicenseManager.VerifyLicense();
                     ServerLogManager.Instance.AddLogEntry(LogEntryId.LicenseValid);
                     AuditAndSystemLogger.SystemLog(LogLevel.Information, LogEntryId.LicenseValid, Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.LicenseValid);
                     return;
                 }
                 catch (OutOfMemoryException)
                 {
                     throw;
                 }
                 catch
                 {
                     // An expired license is logged separately from other verification failures,
                     // such as a malformed license.
                     if (LicenseManager.IsLicenseExpired)
                     {
                         ServerLogManager.Instance.AddLogEntry(LogEntryId.LicenseExpired);
                     }
                     else
                     {
                         ServerLogManager.Instance.AddLogEntry(LogEntryId.LicenseInvalid);
                     }
                     // The rethrow keeps the original exception. The timer callback swallows it,
                     // and other callers can act on it.
                     throw;
                 }
             }
         }
        /// <summary>
        /// Loads a license file, applies it in memory with the override option, and then stores it
        /// as the server license in the configuration database. The file's raw bytes are converted
        /// to the storage format first, so the same converted bytes go to both `UpdateLicense` and
        /// the database.
        /// </summary>
        private void ApplyAndPersistLicenseFromFile(string licensePath)
        {
            var serverServiceCallContextUserInfo = CreateServerServiceCallContextUserInfo();

            // The whole file is read into memory. A missing or unreadable file throws before any
            // license state changes.
            byte[] rawLicenseBytes = File.ReadAllBytes(licensePath);
            var pluginLicenseLoader = VideoOS.Common.Integration.LicenseInfo.LicenseFactory.CreateLicenseLoader();
            byte[] licenseData = pluginLicenseLoader.ConvertLicenseForStorage(rawLicenseBytes);

            // The in-memory license is replaced before the database write. If the database step
            // fails, the running license and the stored one may differ.
            UpdateLicense(licenseData, LicenseUpdateOption.Override);

            // Get lock for configuration sync operations and use "using" so the configuration is disposed at the end.
            Data.ConfigurationDataSetCacheLock.EnterWriteLock();
            try
            {
                // Runs under the configuration cache write lock, which stops concurrent
                // configuration writers while the server license row is read and changed. The
                // manager is disposed before the lock is released.
                using (var configurationManager = new ConfigurationManager(new ConfigurationDataSetLoader(Data)))
                {
                    License license = null;
                    try
                    {
                        // A missing server license entry is reported by exception. It is turned
                        // into null so that the next step adds one.
                        license = configurationManager.Licenses.GetServerLicense();
                    }
                    catch (ConfigurationItemNotFoundException)
                    {
                    }

                    // Either adds a new server license entry or overwrites the bytes of the
                    // existing one, so at most one entry is touched.
                    if (license == null)
                        configurationManager.Licenses.AddServerLicense(licenseData);
                    else
                        license.DataAsBytes = licenseData;

                    // Apply changes to the database.
                    ConfigurationDataSet changes = configurationManager.Dataset.GetChanges();
                    // Only the changed rows from `GetChanges` are written, attributed to the
                    // server-service user context built at the start.
                    Data.WriteConfigurationDataSetChangesToDatabase(changes, serverServiceCallContextUserInfo);
                }
            }
            finally
            {
                // Releasing the lock in `finally` keeps it from staying held if loading or writing
                // throws.
                Data.ConfigurationDataSetCacheLock.ExitWriteLock();
            }
        }

        #endregion

        #region SQL server monitor

        /// <summary>
        /// Blocks until the management database can be connected, is not in recovery and reports a
        /// non-empty version. It then records the local host name as the primary host setting.
        /// There are up to 200 tries, 3 seconds apart. Only `DatabaseException` is retried, and
        /// other exceptions propagate at once. On success the working connection manager is kept in
        /// `SqlConnectionManager`.
        /// </summary>
        private void WaitForSQLServer()
        {
            int result = -1;
            // Unlike the other wait loops, this counter drops only after a failed pass. A success
            // on any try leaves it above zero.
            int retry = 200;
            string databaseName = "";
            string databaseVersion = "";
            ISqlConnectionManager connectionManager = null;
            while (result != 0 && retry > 0)
            {
                DatabaseException lastError = null;
                try
                {
                    // Create a connection info that will automatically resolve to the local connection when needed
                    var databaseConnectionInfo = new DatabaseConnectionInfoFromStorage(SqlConnectionServerType.ManagementServer);

                    // A new connection manager is made on every try, and only the one from the
                    // successful try is kept.
                    connectionManager = new SqlConnectionManager(databaseConnectionInfo, new VideoOS.Utilities.Telemetry.LegacyILogAdapter(Logger));
                    using (DatabaseConnection connection = connectionManager.GetSqlConnection())
                    {
                        databaseName = connection.Database;
                        using (var command = connection.CreateCommand())
                        {
                            command.CommandType = CommandType.Text;
                            // `DATABASEPROPERTY` with "IsInRecovery" returns 1 while the database
                            // is recovering and 0 when it is ready. The value is stored straight
                            // into `result`, so recovery counts as a failed try.
                            command.CommandText = "SELECT DATABASEPROPERTY(@DatabaseName, 'IsInRecovery')";
                            command.AddParameter("@DatabaseName", SqlDbType.NVarChar, 128, connection.Database);
                            using (var reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
                            {
                                if (reader.Read())
                                {
                                    // If the query returns no row, `result` keeps its previous
                                    // value, -1 on the first try, and the pass is retried.
                                    result = reader.GetInt32(0);
                                }
                            }
                        }

                        // The version check and host-name update run only once the database
                        // reports that it is not in recovery.
                        if (result == 0)
                        {
                            using (var command = connection.CreateCommand(@"SELECT Version FROM System"))
                            {
                                command.CommandType = CommandType.Text;
                                databaseVersion = (string)command.ExecuteScalar();
                                // An empty version forces another try. The host-name procedure
                                // below still runs in this pass because it is not guarded by this
                                // result.
                                if (string.IsNullOrEmpty(databaseVersion))
                                {
                                    logger.LogInformation("Empty version number received from the database. Retrying...");
                                    result = -1;
                                }
                            }
                            // The setting name is the enum member name of `LocalPrimaryHostname`,
                            // and its value is this computer's full name.
                            using (var command = connection.CreateCommand("set_managementserver_hostname_setting"))
                            {
                                command.CommandType = CommandType.StoredProcedure;
                                command.AddParameter("@settingName", SqlDbType.NVarChar, Enum.GetName(typeof(VideoOS.Vms.Utilities.SystemSettings.SettingList), VideoOS.Vms.Utilities.SystemSettings.SettingList.LocalPrimaryHostname));
                                command.AddParameter("@hostName", SqlDbType.NVarChar, VideoOS.Utilities.Network.IPHelper.GetFullCumputerName());

                                command.ExecuteNonQuery();
                            }
                        }
                    }
                }
                catch (DatabaseException e)
                {
                    lastError = e;
                }

                // Any nonzero `result`, whether from recovery, an empty version or a caught
                // exception, counts as a failed try.
                if (result != 0)
                {
                    // The status message is shown only once, before the first retry, while the
                    // warning is logged on every failed try.
                    if (retry == 200)
                    {
                        OnStatusMessage(Properties.Resources.StatusWaitForSqlServer);
                    }
                    logger.LogWarning("{StatusWaitForSqlServer}", Properties.Resources.StatusWaitForSqlServer);

                    if (lastError != null)
                    {
                        logger.LogError("{ExceptionMessage}", lastError.Message);
                    }
                    // Each failed try sleeps 3 seconds, so 200 failures take at least 10 minutes,
                    // not counting the time the connection attempts themselves take.
                    Thread.Sleep(TimeSpan.FromSeconds(3));
                    retry--;
                }
            }

            // The connection manager is published only when the final pass succeeded.
            if (result == 0)
            {
                SqlConnectionManager = connectionManager;
                logger.LogInformation("Connected to database {Database}. Database version {DatabaseVersion}", databaseName, databaseVersion);
            }

            // A success on the very last try leaves `retry` at 1, so this throws only after 200
            // failures.
            if (retry == 0)
            {
                throw new TimeoutException("Timeout waiting for database.");
            }
        }

        #endregion

        #region Server closing services

        /// <summary>
        /// Cancels the shared shutdown token, which ends any pending IdP wait, and then raises
        /// `ShutdownRequested` with the given message for subscribers. It does not call `Close`
        /// itself.
        /// </summary>
        internal void RequestShutdown(string message)
        {
            _shutdownCts.Cancel();
            ShutdownRequested?.Invoke(this, new ShutdownRequestedEventArgs(message));
        }

        /// <summary>
        /// Only cancels the shutdown token. Waits that honor it, such as `WaitForIdp`, stop and set
        /// `_closing`, while the database and VMO waits keep sleeping.
        /// </summary>
        public void CancelStartup()
        {
            _shutdownCts.Cancel();
        }

        /// <summary>
        /// Stops the server in a fixed order, with each component checked for null so that
        /// uninitialized parts are skipped. `skipDatabaseLog` suppresses the "server stopped"
        /// entries, for example when the database is unavailable. Logging infrastructure and the
        /// shutdown token are disposed last, so messages written during shutdown still have
        /// somewhere to go.
        /// </summary>
        public void Close(bool skipDatabaseLog)
        {
            // `_closing` is set and the token cancelled before any teardown, so startup waits and
            // token-aware operations stop first.
            _closing = true;
            _shutdownCts.Cancel();
            logger.LogInformation("Service stopping");

            OnStatusMessage(Properties.Resources.StatusServerShutdown);

            // The stop entries are written while the log manager is still open, because it is
            // closed further down by `CloseServerLogManager`.
            if (!skipDatabaseLog)
            {
                ServerLogManager.Instance.AddLogEntry(LogEntryId.ServerStopped, true);
                AuditAndSystemLogger.SystemLog(LogLevel.Information, LogEntryId.ServerStopped,
                    Guid.Empty, Environment.MachineName, SourceType.Server,
                    () => LogDefinitions.ServerStopped);
            }

            // References are set to null after disposal, so later code that checks them for null
            // sees the component as gone.
            if (deviceDataDistributionManager != null)
            {
                deviceDataDistributionManager.Stop();
                deviceDataDistributionManager.Dispose();
                deviceDataDistributionManager = null;
            }

            if (DRARIVELMessageManager != null)
            {
                DRARIVELMessageManager.Close();
            }
            
            // The scheduler is stopped only if it was started, but it is disposed either way.
            if (_evidenceLockUpdateScheduler?.IsStarted == true)
            {
                _evidenceLockUpdateScheduler?.Stop();
            }

            _evidenceLockUpdateScheduler?.Dispose();
            _evidenceLockUpdateScheduler = null;

            if (_GCTimer != null)
            {
                _GCTimer.Dispose();
                _GCTimer = null;
            }

            if (_MemoryLoggerTimer != null)
            {
                _MemoryLoggerTimer.Change(Timeout.Infinite, Timeout.Infinite);
                _MemoryLoggerTimer.Dispose();
                _MemoryLoggerTimer = null;
            }

            // The license manager is released before the command and rule processors are shut
            // down.
            CloseAndDisposeLicenseManager();

            if (IdpAdminClient != null)
            {
                IdpAdminClient.Dispose();
                IdpAdminClient = null;
            }

            // These close helpers catch and log their own failures, apart from out-of-memory, so
            // one failing component does not stop the remaining steps.
            CloseCommandProcessor();
            CloseStatusRuleProcessor();

            EventCollector?.Stop();
            RecorderCommManager?.Close(ServerConfig.Instance);
            VmoClientFactory?.Dispose();
            CloseSnmpManager();
            CloseTokenHandler();
            DisposeServerTokenCache();
            CloseServerFileStorage();
            CloseServerLogManager();

            // Stop and dispose additional background services
            foreach (var backgroundService in _backgroundServices)
            {
                // Each background service is stopped synchronously, and only if it is running,
                // then disposed if it implements `IDisposable`.
                if (backgroundService.IsStarted)
                {
                    backgroundService.Stop().ConfigureAwait(false).GetAwaiter().GetResult();
                }
                (backgroundService as IDisposable)?.Dispose();
            }

            (_serviceContainer as IDisposable)?.Dispose();

            // The completion status is reported before the final one-second pause and the "Service
            // stopped" log line.
            OnStatusMessage(LogEntryId.ShutdownServerComplete);
            Thread.Sleep(1000);

            logger.LogInformation("Service stopped");

            // Logger factories are disposed after the last log call, so "Service stopped" can
            // still be written.
            _telemetryDiagnosticsListener?.Dispose();
            LocalizedLoggerFactory?.Dispose();
            ServerLogsTokenCache?.Dispose();
            Telemetry.ProcessLoggerFactoryInstance?.Dispose();
            // The shutdown token source is disposed last, after every component that might still
            // observe the token.
            _shutdownCts.Dispose();
        }

        /// <summary>
        /// Unsubscribes the server's handlers before disposing the license manager, so a disposed
        /// manager cannot raise events back into the server. The property is then cleared.
        /// </summary>
        private void CloseAndDisposeLicenseManager()
        {
            if (LicenseManager != null)
            {
                LicenseManager.AutomaticActivationFailed -= LicenseManager_AutomaticActivationFailedEventHandler;
                LicenseManager.RecordersNeedLicenseUpdate -= LicenseManager_RecordersNeedLicenseUpdate;

                ((IDisposable)LicenseManager).Dispose();
                LicenseManager = null;
            }
        }

        private void CloseCommandProcessor()
        {
            OnStatusMessage(Properties.Resources.StatusCommandProcessorShutdown);
            try
            {
                VideoOS.Common.Integration.Command.CommandProcessor.Close();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                // The failure is reported three ways, as a status message, an event-log entry and
                // a system-log entry, and shutdown then continues.
                OnStatusMessage(LogEntryId.ShutdownCommandProcessorFailed, e.Message);
                ServerLogManager.AddEventLogEntry(LogEntryId.ShutdownCommandProcessorFailed, EventLogEntryType.Error, e.Message);
                AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ShutdownCommandProcessorFailed, Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.ShutdownCommandProcessorFailed, e.Message);
            }
        }

        private void CloseStatusRuleProcessor()
        {
            OnStatusMessage(Properties.Resources.StatusRuleProcessorShutdown);
            try
            {
                _ruleEngine?.Stop();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                OnStatusMessage(LogEntryId.ShutdownRuleProcessorFailed, e.Message);
                ServerLogManager.AddEventLogEntry(LogEntryId.ShutdownRuleProcessorFailed, EventLogEntryType.Error, e.Message);
                AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ShutdownRuleProcessorFailed, Guid.Empty, Environment.MachineName, SourceType.Server,() => LogDefinitions.ShutdownRuleProcessorFailed, e.Message);
            }
        }

        private void CloseSnmpManager()
        {
            OnStatusMessage(Properties.Resources.StatusStopSNMPManager);
            try
            {
                SNMPManager?.Stop();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                OnStatusMessage(LogEntryId.ShutdownServerSnmpManagerFailed, e.Message);
                ServerLogManager.AddEventLogEntry(LogEntryId.ShutdownServerSnmpManagerFailed, EventLogEntryType.Error, e.Message);
                AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.ShutdownServerSnmpManagerFailed, Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.ShutdownServerSNMPManagerFailed, e.Message);
            }
        }

        /// <summary>
        /// Token handler, token caches, file storage and log manager closes swallow every exception
        /// except out-of-memory, and unlike the processor closes they log nothing.
        /// </summary>
        private void CloseTokenHandler()
        {
            try
            {
                TokenHandler?.Close();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
            }
        }

        private void DisposeServerTokenCache()
        {
            try
            {
                ServerTokenCache?.Dispose();
                ManagementServerTokenCache?.Dispose();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
            }
        }

        private void CloseServerFileStorage()
        {
            try
            {
                ServerFileStoragePersistedCleanupService?.Dispose();
                ServerFileStorageTemporaryCleanupService?.Dispose();
                ServerFileStorage?.Dispose();
                FileUploadSynchronizer?.Dispose();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Static because it uses only the `ServerLogManager` singleton. It is called near the end
        /// of `Close`, after the stop entries have been written.
        /// </summary>
        private static void CloseServerLogManager()
        {
            try
            {
                ServerLogManager.Instance.Close();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Rule engine

        /// <summary>
        /// Registers the built-in rule action factories, then the video wall factories, then any
        /// plugin factories found on disk. `_ruleEngine` must already exist, since each
        /// registration goes straight to it.
        /// </summary>
        private void InitializeRuleEngine()
        {
            RegisterActionFactory(new VideoOS.Server.RuleActions.DeviceStartRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.DeviceStopRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.DeviceStartStopFeedRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.DeviceStartPluginRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.DeviceStopPluginRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.DeviceRecordingRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.DeviceRecordingFramerateRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.DeviceChangeSettingsRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.DeviceFramerateRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.LogServerEntryRuleActionFactory(this, AuditAndSystemLogger));
            RegisterActionFactory(new VideoOS.Server.RuleActions.NotificationRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.SetDeviceOutputRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.SetBookmarkRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.DeviceStartStopPatrollingRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.DevicePauseResumePatrollingRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.GotoPresetRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.GotoDefaultPresetRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.PlaySoundRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.SetMatrixViewRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.SendSNMPTrapRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.ActivateUserDefinedEventOnRemoteSiteRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.ActivateArchivingRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.DeviceEdgeRetrievalRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.DeviceEdgeRetrievalTimeOrMetadataRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.DeviceRecordAllFramesActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.DRARIVELRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.DRARIVELRuleAction2Factory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.ChangeHardwarePasswordRuleActionFactory(this));

            // Video wall.
            InitializeVideoWallRuleEngine();

            // The plugin folder is "RuleActions" next to the entry assembly. It must be set before
            // `DynamicRegisterRuleActions`, which loads plugin factories from that folder.
            _ruleEngine.ActionPluginsPath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "RuleActions");
            _ruleEngine.DynamicRegisterRuleActions(this);
        }

        private void InitializeVideoWallRuleEngine()
        {
            RegisterActionFactory(new VideoOS.Server.RuleActions.SetVideoWallPresetRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.SetMonitorViewRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.SetMonitorCamerasRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.SetMonitorTextRuleActionFactory(this));
            RegisterActionFactory(new VideoOS.Server.RuleActions.RemoveMonitorCamerasRuleActionFactory(this));
        }

        /// <summary>
        /// Thin wrapper so every registration goes through one point on the current `_ruleEngine`
        /// instance.
        /// </summary>
        private void RegisterActionFactory(RuleActionFactoryBase ruleActionFactory)
        {
            _ruleEngine.RegisterActionFactory(ruleActionFactory);
        }
        #endregion

    }
}
