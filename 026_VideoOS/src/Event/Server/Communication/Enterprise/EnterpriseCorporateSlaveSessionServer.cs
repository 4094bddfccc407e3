/*
 * Keeps a session with a corporate enterprise server. It logs in, reads system info to learn the
 * connected product version, then polls in 100 ms steps: a keep-alive each second, login renewal,
 * a system info refresh every five minutes, a configuration-time check every five seconds and a
 * registered-services fetch every five minutes. The version string decides the path. Below 8.0a, a
 * default recorder is built from the host's own URIs and credentials; from 8.0a on, recorders come
 * from registered services. The loop ends on an OutDisconnect message or an exception, and the
 * finally block then posts InDisconnected.
 */
using System;
using System.Collections.Generic;
using VideoOS.Event.Server.Communication.Data;
using VideoOS.Event.Server.Items;
using VideoOS.Event.Server.Utils;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.Data;
using System.Net;
using System.Threading;
using System.Configuration;
using System.Globalization;
using System.Text.RegularExpressions;
using VideoOS.EventServer.Shared;
using VideoOS.Event.Server.Config;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Communication.Data;

namespace VideoOS.Event.Server.Communication.Enterprise
{
    public class EnterpriseCorporateSlaveSessionServer : EnterpriseSessionServer
    {
        /// <summary>
        /// Product version from the latest system info. It is null until the first fetch, and the
        /// version checks treat null as below 8.0a.
        /// </summary>
        private string _connected_version;
        /// <summary>
        /// Five minutes. It paces both the system info refresh and the registered-services poll.
        /// </summary>
        private const int SYSTEM_INFO_CHECK_INTERVAL = 300000; // Milliseconds

        public EnterpriseCorporateSlaveSessionServer(ServerRegisteredServices serverRegisteredServices,
            ServerSessionInfo serverSessionInfo, Guid guid)
            : base(serverRegisteredServices, serverSessionInfo, guid)
        { }

        protected override void Run()
        {
            try
            {
                // Login returns a moment that the inner loop compares with the current time; once
                // that moment has passed, login is repeated with the session token.
                DateTime lastLogin = DateTime.MaxValue;

                Loggers.Log.Debug("EnterpriseCorporateSlaveSessionServer", string.Format(CultureInfo.InvariantCulture, "Attempt to establish connection to enterprise image server: {0}",
                    Host.URIs.Default.Authority));
                // The first login passes no token.
                lastLogin = Login(null);
                Loggers.Log.Debug("EnterpriseCorporateSlaveSessionServer", string.Format(CultureInfo.InvariantCulture, "Connection established to enterprise image server: {0}",
                    Host.URIs.Default.Authority));

                EnterpriseUtils eu = new EnterpriseUtils();
                // Each pass re-reads system info and resets every timer. A new pass starts when
                // the inner loop breaks on a newer configuration time.
                while (true)
                {
                    SystemInfoEngine systemInfo = eu.GetSystemInfo(Host.URIs.Default, Host.CreateCredentials(), Id, false, FindRecordingServerIds());
                    _connected_version = systemInfo.ProductVersion;  // getting version from Corporate

                    // Captured once per outer pass and passed to the system info refresh; the
                    // registered-services branch later sets it to true.
                    bool lessThan80a = IsVersionLesser80a();
                    // The MinValue timers make every periodic task fire on the first step of the
                    // inner loop.
                    DateTime lastKeepAlive = DateTime.MinValue;
                    DateTime lastConfigCheck = DateTime.MinValue;
                    // Starting at MaxValue, the first configuration time read is lower, so it
                    // becomes the baseline instead of counting as a change.
                    DateTime lastNotifyConfigChange = DateTime.MaxValue;
                    DateTime lastGetRecorderInfo = DateTime.MinValue;
                    DateTime lastSystemInfoCheck = DateTime.MinValue;
                    // Shared by both default-recorder error logs, so after either one is written,
                    // neither is written again in this outer pass.
                    bool defaultRecorderErrorReported = false;

                    while (true)
                    {
                        // At most one message is taken per 100 ms step, and any message other than
                        // OutDisconnect is dropped.
                        if (InQueue.Count() > 0)
                        {
                            Msg msg = InQueue.Dequeue();
                            // Corporate messages
                            if (msg.MessageId == MessageType.OutDisconnect)
                            {
                                // Returning still runs the finally block, so InDisconnected is
                                // posted.
                                return;
                            }
                        }

                        // Corporate reads
                        if (lastKeepAlive.AddMilliseconds(1000.0).CompareTo(DateTime.UtcNow) < 0)
                        {
                            lastKeepAlive = DateTime.UtcNow;
                            OutQueue.Enqueue(InQueue, Id, Host.Address, MessageType.InAlive, null, null);
                        }

                        if (lastLogin.CompareTo(DateTime.UtcNow) < 0)
                        {
                            lastLogin = Login(SessionInfo.Token);
                        }

                        // EngineSystemInfo
                        if (lastSystemInfoCheck.AddMilliseconds(SYSTEM_INFO_CHECK_INTERVAL).CompareTo(DateTime.UtcNow) < 0)
                        {
                            lastSystemInfoCheck = DateTime.UtcNow;

                            // Copied so that adding a generated ID below does not touch the source
                            // list.
                            List<Guid> finalrecordingServerIds = new List<Guid>(FindRecordingServerIds());
                            // Taken before the version is refreshed from the new system info, so
                            // it describes the previous version and lets the check below spot a
                            // move across 8.0a.
                            bool updatedLessThan80a = IsVersionLesser80a();

                            systemInfo = eu.GetSystemInfo(Host.URIs.Default, Host.CreateCredentials(), Id, lessThan80a, finalrecordingServerIds.ToArray());
                            OutQueue.Enqueue(InQueue, Id, Host.Address, MessageType.InConfigLoaded, null, null);

                            Host.EngineName = systemInfo.Name;
                            ServerConfigManager.Instance.SetConfigHost(Host);
                            _connected_version = systemInfo.ProductVersion;  //version changed notifiction from Corporate

                            // converting from pre 8.0a to 8.0a, so remove obsolete "localhost" recorder configurations
                            if (updatedLessThan80a)
                            {
                                // Example: previous version "7.5a" and new "8.0b" give true then
                                // true, so the config host of every recording server ID is
                                // deleted.
                                if (IsVersion80a() || IsVersionGreater80a())
                                {
                                    foreach (Guid id in finalrecordingServerIds)
                                    {
                                        ServerConfigManager.Instance.DeleteConfigHost(id);
                                    }
                                }
                            }

                            // Default enterprise recorder
                            if (IsVersionLesser80a()) // Lets the system info of the corporate server to be converted to an image server configuration
                            {
                                // With no IDs, a new random ID is generated on each refresh that
                                // finds the list empty.
                                if (finalrecordingServerIds.Count == 0)
                                {
                                    finalrecordingServerIds.Add(Guid.NewGuid()); // Will only be used for an update of version < 8.0a
                                }

                                // Collect URIs for default recorder - update later from registered services
                                List<Uri> recorderUris = new List<Uri>();
                                // Default port, kept when the app setting is missing, not an
                                // integer, or outside 1 to 65535. For example "8080" gives 8080,
                                // while "0" or "70000" keeps 1237 and writes a debug log.
                                int newPort = 1237;
                                string mostRecentPort = ConfigurationManager.AppSettings["EnterpriseCentralAPIPort"]; // New central port (8.1a and up)
                                int converted;
                                bool status = false;
                                // The negated test holds only for a non-empty setting that parses
                                // as an integer in 1 to 65535.
                                if (!(string.IsNullOrEmpty(mostRecentPort) || !int.TryParse(mostRecentPort, out converted) || converted <= 0 || converted > 65535))
                                {
                                    status = true;
                                    newPort = converted;
                                }

                                if (!status)
                                {
                                    Loggers.Log.Debug("EnterpriseCorporateSlaveSessionServer", string.Format(CultureInfo.InvariantCulture, "Error reading EnterpriseCentralAPIPort from app.config, using default: {0}",
                                       newPort));
                                }

                                foreach (ConfigHostAddress configHostAddress in Host.URIs)
                                {
                                    UriBuilder builder = new UriBuilder(configHostAddress.Uri);
                                    builder.Port = newPort;
                                    recorderUris.Add(builder.Uri);
                                }

                                foreach (Guid recordingServerId in finalrecordingServerIds)
                                {
                                    // Credential choice: from a CredentialCache, Basic is
                                    // preferred over Negotiate for the default URI; otherwise the
                                    // credentials object itself is tried as a NetworkCredential.
                                    NetworkCredential credential = null;
                                    CredentialCache credentialCache = Host.CreateCredentials() as CredentialCache;
                                    if (credentialCache != null)
                                    {
                                        NetworkCredential basicCredential = credentialCache.GetCredential(Host.URIs.Default, "Basic");
                                        NetworkCredential ntlmCredential = credentialCache.GetCredential(Host.URIs.Default, "Negotiate");
                                        if (basicCredential != null)
                                        {
                                            credential = basicCredential;
                                        }
                                        else if (ntlmCredential != null)
                                        {
                                            credential = ntlmCredential;
                                        }
                                    }
                                    if (credential == null)
                                    {
                                        credential = Host.CreateCredentials() as NetworkCredential;
                                    }

                                    if (credential != null)
                                    {
                                        // A credential without a user name skips the recorder
                                        // update and is logged once.
                                        if (credential.UserName == null && defaultRecorderErrorReported == false)
                                        {
                                            Loggers.Log.Error(this, string.Format(CultureInfo.InvariantCulture,
                                                "Unable to add default recorder, since user name is null: {0}", Host.URIs.Default.Authority));
                                            defaultRecorderErrorReported = true;
                                        }
                                        else
                                        {
                                            // The recorder name is taken from the host of the
                                            // default URI.
                                            string name = string.Format(CultureInfo.InvariantCulture, "EnterpriseRecorder_{0}", Host.URIs.Default.Host);
                                            Server.Instance.getServerController().UpdateEnterpriseRecorder(Id, recordingServerId,
                                                name, recorderUris.ToArray(), credential.UserName, credential.Password);

                                            // The recorder is marked as an enabled server item
                                            // under the same ID and name.
                                            ItemStatus.getInstance().UpdateEnabledItem(Id, recordingServerId, ItemType.Server, 0, name);
                                        }
                                    }
                                    else if (defaultRecorderErrorReported == false)
                                    {
                                        Loggers.Log.Error(this, string.Format(CultureInfo.InvariantCulture,
                                            "Unable to add default recorder, no credentials found: {0}", Host.URIs.Default.Authority));

                                        defaultRecorderErrorReported = true;
                                    }
                                }
                            }
                        }

                        // Additional tasks for corporate
                        if (IsVersion80a() || IsVersionGreater80a())
                        {
                            // Config Update event
                            if (lastConfigCheck.AddMilliseconds(5000.0).CompareTo(DateTime.UtcNow) < 0)
                            {
                                lastConfigCheck = DateTime.UtcNow;
                                EngineInfo engineInfo = eu.GetEngineInfo(Host.URIs.Default);

                                // Breaking leaves only the inner loop. The outer loop then
                                // re-reads system info and resets lastNotifyConfigChange to
                                // MaxValue, so the new time becomes the next baseline.
                                if (engineInfo.ConfigurationUpdatedTime > lastNotifyConfigChange)
                                {
                                    break;
                                }

                                // A lower time is adopted as the baseline. Equal times leave
                                // everything unchanged.
                                if (engineInfo.ConfigurationUpdatedTime < lastNotifyConfigChange)
                                {
                                    lastNotifyConfigChange = engineInfo.ConfigurationUpdatedTime;
                                }
                            }
                        }

                        // Enterprise recorder configuration, only from Corporate for version 8.0a or higher
                        if (IsVersion80a() || IsVersionGreater80a())
                        {
                            if (lastGetRecorderInfo.AddMilliseconds(SYSTEM_INFO_CHECK_INTERVAL).CompareTo(DateTime.UtcNow) < 0)
                            {
                                lastGetRecorderInfo = DateTime.UtcNow;
                                // Registered services are fetched from the default URI; a null
                                // result skips this round until the next five-minute tick.
                                RegisteredServiceInfo[] registeredServiceInfos = GetRegisteredServices(Host.URIs.Default);
                                if (registeredServiceInfos != null)
                                {
                                    // The service info is stored before recorders are derived from
                                    // it.
                                    ServerRegisteredServices.UpdateServiceInfo(Id, registeredServiceInfos);
                                    // Counts event server services that have at least one URI.
                                    int numberEventServers = 0;
                                    foreach (RegisteredServiceInfo registeredServiceInfo in registeredServiceInfos)
                                    {
                                        if (registeredServiceInfo.ServiceType.Equals(ServiceTypes.ServiceTypeEventServerService))
                                        {
                                            if (registeredServiceInfo.Uris.Count > 0)
                                            {
                                                numberEventServers++;
                                            }
                                        }
                                    }
                                    if (IsVersion80a() || IsVersionGreater80a() || numberEventServers == 0)
                                    {
                                        // Only do for Corporate 8.0a or higher
                                        // or if registered services did not include event servers (old recorder), if we need to fall back to enterprise configuration
                                        foreach (RegisteredServiceInfo registeredServiceInfo in registeredServiceInfos)
                                        {
                                            if (registeredServiceInfo.ServiceType.Equals(ServiceTypes.ServiceTypeEnterpriseRecorder))
                                            {
                                                if (registeredServiceInfo.Uris.Count > 0)
                                                {
                                                    List<Uri> uris = new List<string>(registeredServiceInfo.Uris).FindAll(x =>
                                                    {
                                                        Uri bufferUri;
                                                        return Uri.TryCreate(x, UriKind.Absolute, out bufferUri);
                                                    }).ConvertAll(x => new Uri(x));

                                                    if (uris.Count > 0)
                                                    {
                                                        // The name uses the host of the first valid URI.
                                                        string name = string.Format(CultureInfo.InvariantCulture, "EnterpriseRecorder_{0}", uris[0].Host);

                                                        // Unlike the default-recorder path, no user name or
                                                        // password is passed here.
                                                        Server.Instance.getServerController().UpdateEnterpriseRecorder(Id, registeredServiceInfo.ServiceInfo.instance,
                                                            name, uris.ToArray(), null, null);

                                                        ItemStatus.getInstance().UpdateEnabledItem(Id,
                                                            registeredServiceInfo.ServiceInfo.instance,
                                                            ItemType.Server, 0, name);
                                                    }
                                                    else
                                                        Loggers.Log.Info("EnterpriseCorporateSlaveSessionServer", string.Format(CultureInfo.InvariantCulture,
                                                            "No valid recorder URIs found for server: {0}", Host.URIs.Default.Authority));
                                                }
                                            }
                                        }

                                        // While lessThan80a is still false, the system info timer
                                        // is cleared so the next 100 ms step refreshes it. Setting
                                        // lessThan80a to true right after limits this forced
                                        // refresh to once per outer pass, and later refreshes in
                                        // the pass receive true.
                                        if (!lessThan80a) // We know 80a or later here, update right away - make sure that recording + ACC endpoints are created if missing
                                        {
                                            lastSystemInfoCheck = DateTime.MinValue; // force next check in 100 ms
                                        }
                                        lessThan80a = true;
                                    }
                                }
                            }
                        }

                        // The 100 ms sleep sets the resolution of every timer in the loop.
                        Thread.Sleep(100);
                    }
                }
            }
            catch (Exception ex)
            {
                // The inner exception's message, when there is one, replaces the outer message in
                // the log.
                string errorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    errorMessage = ex.InnerException.Message;
                }
                Loggers.Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error communicating with: {0} with message: {1}",
                    Host.Address, errorMessage), ex);
            }
            finally
            {
                // Runs on both normal return and exception, so listeners always learn that the
                // session ended.
                OutQueue.Enqueue(InQueue, Id, Host.Address, MessageType.InDisconnected, null, null);
            }
        }

        /// <summary>
        /// Null counts as below 8.0a. The pattern takes leading digits, any single character, more
        /// digits and a letter, and only the major number is compared: "7.5a" gives true and "8.0a"
        /// gives false. If nothing matches, the group is empty, Int32.Parse throws a
        /// FormatException, and Run's catch handles it.
        /// </summary>
        private bool IsVersionLesser80a()
        {
            if (_connected_version == null)
            {
                return true;
            }

            Regex regex = new Regex("(?<majorversion>\\d*).(?<minorversion>\\d*)(?<revision>[A-Za-z])");
            Match match = regex.Match(_connected_version);
            int majorVersionNumber = Int32.Parse(match.Groups["majorversion"].Value.Trim(), CultureInfo.InvariantCulture);
            if (majorVersionNumber < 8)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only for major 8, minor 0 and letter A in either case: "8.0a" gives true and "8.0b"
        /// gives false. Null gives false.
        /// </summary>
        private bool IsVersion80a()
        {
            if (_connected_version == null)
            {
                return false;
            }

            Regex regex = new Regex("(?<majorversion>\\d*).(?<minorversion>\\d*)(?<revision>[A-Za-z])");
            Match match = regex.Match(_connected_version);
            int majorVersionNumber = Int32.Parse(match.Groups["majorversion"].Value.Trim(), CultureInfo.InvariantCulture);
            int minorVersionNumber = Int32.Parse(match.Groups["minorversion"].Value.Trim(), CultureInfo.InvariantCulture);
            string revisionLetter = match.Groups["revision"].Value.Trim().ToUpperInvariant();

            if (majorVersionNumber == 8 && minorVersionNumber == 0 && revisionLetter.Equals("A"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True for a major above 8, or for major 8 with a minor above 0 or a letter other than A.
        /// So "8.0b", "8.1a" and "9.0a" give true, while "8.0a" and null give false.
        /// </summary>
        private bool IsVersionGreater80a()
        {
            if (_connected_version == null)
            {
                return false;
            }

            Regex regex = new Regex("(?<majorversion>\\d*).(?<minorversion>\\d*)(?<revision>[A-Za-z])");
            Match match = regex.Match(_connected_version);
            int majorVersionNumber = Int32.Parse(match.Groups["majorversion"].Value.Trim(), CultureInfo.InvariantCulture);
            int minorVersionNumber = Int32.Parse(match.Groups["minorversion"].Value.Trim(), CultureInfo.InvariantCulture);
            string revisionLetter = match.Groups["revision"].Value.Trim().ToUpperInvariant();

            if (majorVersionNumber > 8
                || (majorVersionNumber == 8 && (minorVersionNumber > 0 || !revisionLetter.Equals("A"))))
            {
                return true;
            }
            return false;
        }
    }
}
