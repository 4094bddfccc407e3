/*
 * Builds the option sections of a configuration report from system settings, server objects and
 * the log server. Each static method reads its values and turns booleans into the Yes/No resource
 * strings. It fills a KeyValueTable, KeyValueSectionsTable or StandardTable, then adds a
 * subsection heading and its tables or text to the report. The methods share no state and can be
 * called in any order; the report shows sections in the order the caller invokes them. The log
 * options make two separate log-server lookups, one for the legacy logging flag and one for
 * retention days. When the server can't be found or the call fails, each falls back to a
 * placeholder or to local settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.AviConfig;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Communication;
using VideoOS.LogServer.Communication.LogConfiguration;
using VideoOS.LogServer.Communication.LogConfigurationServiceReference;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities.Globalization;
using VideoOS.Vms.Utilities.SystemSettings;
using ConnectionManager = VideoOS.Administration.Client.ConnectionManager;
using CultureHelper = VideoOS.Administration.Client.CultureHelper;
using SettingList = VideoOS.Vms.Utilities.SystemSettings.SettingList;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlConfigReports : FrameworkUserControl
    {
        /// <summary>
        /// Parses every retention option from the single RetentionOptions setting and writes an Id,
        /// Name and Default row for each. Each option's times follow as a header row with an empty
        /// value, then one row per time with an empty key, so they read as a continuation list.
        /// With zero options the subsection and an empty table are still added.
        /// </summary>
        private static void AddEvidenceLockOptions(ConfigurationReport report, SystemSettings settings)
        {
            RetentionOptionsXmlFormatter evdLockOptions = RetentionOptionsXmlManager.Deserialize(settings[SettingList.RetentionOptions].Value);

            KeyValueTable evdLockOptionsTable = new KeyValueTable();
            foreach (var option in evdLockOptions.RetentionOptions)
            {
                evdLockOptionsTable.AddRow(ConfigReportResources.OptionsEvidenceLockId, option.Id.ToString());
                evdLockOptionsTable.AddRow(ConfigReportResources.OptionsEvidenceLockName, option.Name);
                evdLockOptionsTable.AddRow(ConfigReportResources.OptionsEvidenceLockDefault, option.Default.ToString());

                // The empty value makes this row a label for the time rows below it.
                evdLockOptionsTable.AddRow(ConfigReportResources.OptionsEvidenceLockTimeOptions, "");
                foreach (var time in option.RetentionTimes)
                {
                    // The blank key keeps each time under the TimeOptions label instead of
                    // starting a new entry.
                    evdLockOptionsTable.AddRow("", RetentionOptionsXmlManager.GetOptionTimeDisplayName(time.Option, time.Unit));
                }
            }

            // The heading is added before the table, so it appears above it even though the table
            // was built first.
            report.AddSubsection(ConfigReportResources.OptionsEvidenceLock, true);
            report.AddTable(evdLockOptionsTable);
        }

        /// <summary>
        /// Reads all values into display strings first, then writes two sections: a management
        /// client section and a recording server section.
        /// </summary>
        private static void AddGeneralOptions(ConfigurationReport report, SystemSettings settings)
        {
            // Formatted with the current culture's number format so it matches the rest of the
            // localised report.
            string previewMaxCountText = settings[SettingList.AdministratorPreviewMaxCount].ValueAsInt32.ToString(NumberFormatInfo.CurrentInfo);
            bool enableMotionDetection = settings[SettingList.AdministratorMotionDetection].ValueAsBool;
            bool generateSmartSearchData = settings[SettingList.AdministratorGenerateSearchData].ValueAsBool;
            bool enableLiveMulticast = settings[SettingList.AdministratorLiveMulticast].ValueAsBool;
            // Language comes from the running client's culture setting, not from the settings
            // passed in, so it reflects this client rather than the server.
            string language = CultureHelper.GetCultureInfoOrDefaultByName(StaticApp.App.Settings.CurrentCultureSpecName).DisplayName;
            // Seconds become a TimeSpan and print as TimeSpan text, for example 15 gives
            // "00:00:15", 3600 gives "01:00:00" and 90000 gives "1.01:00:00".
            string sessionTimeout = TimeSpan.FromSeconds(settings[SettingList.PtzManualSessionTimeoutSec].ValueAsInt32).ToString();
            string sessionTimeoutReserved = TimeSpan.FromSeconds(settings[SettingList.PtzReservedSessionTimeoutSec].ValueAsInt32).ToString();
            string sessionTimeoutPause = TimeSpan.FromSeconds(settings[SettingList.PausePatrollingTimeoutSec].ValueAsInt32).ToString();
            bool useDefaultPresetForPtzHomePosition = settings[SettingList.PtzUseDefaultPresetAsPtzHome].ValueAsBool;
            string deviceErrorTimeoutText = settings[SettingList.DeviceErrorTimeoutSec].ValueAsInt32.ToString(NumberFormatInfo.CurrentInfo);
            // SecondsUnit is a format string that takes the number as its argument, for example
            // wrapping "30" with the localised seconds unit.
            deviceErrorTimeoutText = string.Format(CultureInfo.CurrentCulture, ConfigReportResources.SecondsUnit, deviceErrorTimeoutText);

            KeyValueSectionsTable generalOptions = new KeyValueSectionsTable();
            // The section title is formatted with the short application name, so the heading
            // follows the product branding resources.
            generalOptions.AddSection(string.Format(CultureInfo.CurrentCulture, ConfigReportResources.OptionsGeneralManagementClient, OemResources.Instance.Manager.ApplicationNameShort));
            generalOptions.AddRow(ConfigReportResources.OptionsGeneralPreviewMaxCount, previewMaxCountText);
            generalOptions.AddRow(ConfigReportResources.OptionsGeneralEnableMotionDetection, enableMotionDetection ? ConfigReportResources.Yes : ConfigReportResources.No);
            generalOptions.AddRow(ConfigReportResources.OptionsGeneralGenerateSmartSearchData, generateSmartSearchData ? ConfigReportResources.Yes : ConfigReportResources.No);
            generalOptions.AddRow(ConfigReportResources.OptionsGeneralEnableLiveMulticast, enableLiveMulticast ? ConfigReportResources.Yes : ConfigReportResources.No);
            generalOptions.AddRow(ConfigReportResources.OptionsGeneralLanguage, language);
            generalOptions.AddSection(ConfigReportResources.OptionsGeneralRecordingServer);
            // The reserved-session row only appears when the "ExtendedPtz" feature is licensed;
            // the value is computed either way but otherwise unused.
            if (StaticApp.App.FeatureManager.IsFeatureLicensed("ExtendedPtz"))
            {
                generalOptions.AddRow(ConfigReportResources.OptionsGeneralPtzReservedSessionTimeoutSec, sessionTimeoutReserved);
            }
            generalOptions.AddRow(ConfigReportResources.OptionsGeneralPtzManualSessionTimeoutSec, sessionTimeout);
            generalOptions.AddRow(ConfigReportResources.OptionsGeneralPtzPauseSessionTimeoutSec, sessionTimeoutPause);
            generalOptions.AddRow(ConfigReportResources.OptionsGeneralUseDefaultPresetAsPtzHomePosition, useDefaultPresetForPtzHomePosition ? ConfigReportResources.Yes : ConfigReportResources.No);
            generalOptions.AddRow(ConfigReportResources.OptionsGeneralDeviceErrorTimeoutSec, deviceErrorTimeoutText);

            report.AddSubsection(ConfigReportResources.OptionsGeneral, true);
            report.AddTable(generalOptions);
        }

        /// <summary>
        /// Adds one subsection, then a separate table per login provider, then an optional table of
        /// redirect URIs for the web client. With no providers and no web client, only the heading
        /// is written.
        /// </summary>
        private static void AddLoginProviderOptions(ConfigurationReport report)
        {
            VmoCollection<LoginProvider> loginProviders = StaticApp.App.VmoClient.ManagementServer.SecuritySection.LoginProviders;

            report.AddSubsection(ConfigReportResources.ExternalIdpHeader, true);

            foreach (LoginProvider loginProvider in loginProviders)
            {
                // A new table per provider keeps each provider's rows in its own table, each
                // starting with the same header section.
                KeyValueSectionsTable loginProvidersTable = new KeyValueSectionsTable();
                loginProvidersTable.AddSection(ConfigReportResources.ExternalIdpHeader);

                loginProvidersTable.AddRow(ConfigReportResources.OptionsLoginProviderEnabled, loginProvider.Enabled ? ConfigReportResources.Yes : ConfigReportResources.No);
                loginProvidersTable.AddRow(ConfigReportResources.OptionsLoginProviderName, loginProvider.Name);
                loginProvidersTable.AddRow(ConfigReportResources.OptionsLoginProviderClientId, loginProvider.ClientId);
                // The row shows a fixed mask of eight asterisks; the provider's actual secret is
                // not read here.
                loginProvidersTable.AddRow(ConfigReportResources.OptionsLoginProviderClientSecret, new string('*', 8));
                loginProvidersTable.AddRow(ConfigReportResources.OptionsLoginProviderCallBackPath, loginProvider.CallbackPath);
                loginProvidersTable.AddRow(ConfigReportResources.OptionsLoginProviderAuthenticationAuthority, loginProvider.Authority);
                loginProvidersTable.AddRow(ConfigReportResources.OptionsLoginProviderPromptForLogin, loginProvider.PromptForLogin ? ConfigReportResources.Yes : ConfigReportResources.No);
                loginProvidersTable.AddRow(ConfigReportResources.OptionsLoginProviderUserNameClaimType, loginProvider.UserNameClaimType);

                // The scopes label row has an empty value; each scope below it has an empty key.
                loginProvidersTable.AddRow(ConfigReportResources.OptionsLoginProviderScopes, "");
                foreach (string scope in loginProvider.Scopes)
                {
                    loginProvidersTable.AddRow("", scope.ToString());
                }

                // A blank row separates the scope list from the registered claims section.
                loginProvidersTable.AddRow("", "");
                loginProvidersTable.AddSection(ConfigReportResources.RegisteredClaimsHeader);

                foreach (RegisteredClaim claim in loginProvider.Claims)
                {
                    loginProvidersTable.AddRow(ConfigReportResources.OptionsLoginProviderClaimName, claim.Name);
                    loginProvidersTable.AddRow(ConfigReportResources.OptionsLoginProviderClaimDisplayName, claim.DisplayName);
                    loginProvidersTable.AddRow(ConfigReportResources.OptionsLoginProviderClaimCaseSensitive, claim.CaseSensitive ? ConfigReportResources.Yes : ConfigReportResources.No);
                    // A blank row after each claim visually separates one claim's three rows from
                    // the next.
                    loginProvidersTable.AddRow("", "");
                }

                report.AddTable(loginProvidersTable);
            }

            // The null-conditional call yields null when there is no web client, and then the
            // whole redirect URI table is left out. An empty URI list still produces a table with
            // just its header.
            var redirectUris = StaticApp.App.VmoClient.ManagementServer.SecuritySection.GetVmsWebClient()?.RedirectUris;
            if (redirectUris != null)
            {
                KeyValueSectionsTable clientRedirectUrisTable = new KeyValueSectionsTable();
                clientRedirectUrisTable.AddSection(ConfigReportResources.RedirectUriHeader);

                foreach (string redirectUri in redirectUris)
                {
                    clientRedirectUrisTable.AddRow(ConfigReportResources.OptionsLoginProviderUriValue, redirectUri);
                    clientRedirectUrisTable.AddRow("", "");
                }

                report.AddTable(clientRedirectUrisTable);
            }
        }

        /// <summary>
        /// Writes the legacy logging row first, then one section for each of System, Audit and
        /// Rule. Each section shows whether that log is enabled and how many days entries are kept.
        /// Retention comes from the log server when it answers, otherwise from the local seconds
        /// settings.
        /// </summary>
        private static void AddServerLogOptions(ConfigurationReport report, SystemSettings settings)
        {
            KeyValueSectionsTable serverLogOptions = new KeyValueSectionsTable();
            // Called before the loop so the legacy logging row sits at the top of the same table,
            // above the per-log sections.
            AddLegacyLoggingOptionSubsection(serverLogOptions);

            // Null when the log server could not be located or the retention call failed; the loop
            // below then uses local settings.
            LogRetentions originalLogRetentions = GetLogOriginalRetentions();

            //list of supported logs
            string[] keys = {
                "System",
                "Audit",
                "Rule"
            };

            foreach (var key in keys)
            {
                // Looks up a localised name such as "LogType_Audit"; ResourceManager.GetString
                // returns null for a missing key, so the raw key is shown instead.
                string logTypeName = ConfigReportResources.ResourceManager.GetString("LogType_" + key) ?? key;

                // Defaults to enabled when no "Log…Enabled" setting exists; TryGetSetting lets a
                // missing setting fall through without using the indexer.
                bool logEnabled = true;
                if (settings.TryGetSetting("Log" + key + "Enabled", out SystemSetting logEnabledSetting))
                {
                    logEnabled = logEnabledSetting.ValueAsBool;
                }

                long lValue = 0;
                // Values from the log server are shown as returned, without the seconds-to-days
                // conversion the fallback below applies.
                if (originalLogRetentions != null)
                {
                    switch (key)
                    {
                        case "System":
                            lValue = originalLogRetentions.SystemLogRetention;
                            break;
                        case "Audit":
                            lValue = originalLogRetentions.AuditLogRetention;
                            break;
                        case "Rule":
                            lValue = originalLogRetentions.RuleLogRetention;
                            break;
                    }
                }
                else
                {
                    // Stored seconds become whole days by integer division, for example 2,592,000
                    // / 60 / 60 / 24 = 30; 100,000 seconds gives 1 because the remainder is
                    // dropped.
                    lValue = settings["Log" + key + "TimeToKeepLogEntries"].ValueAsInt64 / 60 / 60 / 24;
                }

                string timeToKeepLogEntries = lValue.ToString(NumberFormatInfo.CurrentInfo);

                serverLogOptions.AddSection(logTypeName);
                serverLogOptions.AddRow(ConfigReportResources.OptionsLogEnabled, logEnabled ? ConfigReportResources.Yes : ConfigReportResources.No);
                serverLogOptions.AddRow(ConfigReportResources.OptionsLogDaysToKeepEntries, timeToKeepLogEntries);
                // Only the Audit log has user access settings, and the playback rows appear only
                // when user access logging is enabled.
                if (key == "Audit")
                {
                    bool enableUserAccessLogging = settings["Log" + key + "EnableUserAccessLogging"].ValueAsBool;
                    serverLogOptions.AddRow(ConfigReportResources.OptionsLogEnableUserAccess, enableUserAccessLogging ? ConfigReportResources.Yes : ConfigReportResources.No);
                    if (enableUserAccessLogging)
                    {
                        // The playback window value is shown as a bare number, while the buffer
                        // value below is wrapped in the SecondsUnit format.
                        string playbackWindow = settings["Log" + key + "PlaybackWindowSizeInSec"].ValueAsInt64.ToString(NumberFormatInfo.CurrentInfo);
                        string playbackBuffer = settings["Log" + key + "PlaybackFramesBeforeLogging"].ValueAsInt64.ToString(NumberFormatInfo.CurrentInfo);
                        playbackBuffer = string.Format(CultureInfo.CurrentCulture, ConfigReportResources.SecondsUnit, playbackBuffer);

                        serverLogOptions.AddRow(ConfigReportResources.OptionsLogPlaybackWindowSize, playbackWindow);
                        serverLogOptions.AddRow(ConfigReportResources.OptionsLogPlaybackFramesBefore, playbackBuffer);
                    }
                }
            }

            report.AddSubsection(ConfigReportResources.OptionsLogs, true);
            report.AddTable(serverLogOptions);
        }

        /// <summary>
        /// Finds the log service among the registered servers and builds a configuration handler
        /// for its first address. It then fetches the retentions synchronously. It returns null
        /// when the server can't be found or the call throws CommunicationServiceException.
        /// </summary>
        private static LogRetentions GetLogOriginalRetentions()
        {
            ILogConfigurationHandler logServerConfigurationHandler = null;
            LogRetentions originalLogRetentions = null;

            // The log configuration handler can fail depending on changes in the system. For example, if the log server was deleted
            // The log server URL could also have been updated due to network configuration (e.g. recovering from IP subnet address changes)
            // We will need to handle this and fallback to the legacy setting if there is an issue grabbing the log server URL or retention settings
            try
            {
                // OfType keeps only RegisteredServer values, and Single throws
                // InvalidOperationException when there is no log service or more than one. That
                // exception is caught below, so either case leads to the fallback.
                string logServerUrl = StaticApp.App.ServerConfigurationManager.ConfigurationManager.RegisteredServers.Values.OfType<RegisteredServer>()
                    .Single(server => server.Type == Common.Services.ServiceTypes.ServiceType_LogService).Addresses[0].URL;
                logServerConfigurationHandler = LogConfigurationHandlerFactory.Create(LogManager.GetLogger("LogRetention"), new Uri(logServerUrl));
            }
            // We expect either a NullReferenceException or an InvalidOperationException to be thrown
            catch (Exception e) when (e is NullReferenceException || e is InvalidOperationException)  
            {
                // No need to do anything here, the logServerConfigurationHandler object will remain null and we will fallback to legacy settings.
            }

            if (logServerConfigurationHandler != null)
            {
                // Running the async call on the thread pool and blocking with Wait keeps the await
                // from needing the calling thread's synchronisation context. Exceptions other than
                // CommunicationServiceException still surface from Wait as an AggregateException.
                Task.Run(async () =>
                {
                    try
                    {
                        // The assignment on the pool thread is visible here because Wait returns
                        // only after the task has finished.
                        originalLogRetentions = await logServerConfigurationHandler.GetLogRetentionsAsync();
                    }
                    catch (CommunicationServiceException)
                    { }
                }).Wait();
            }

            return originalLogRetentions;
        }

        /// <summary>
        /// Repeats the log server lookup, then asks whether legacy interface logging is enabled
        /// using the current connection token. It writes one row showing Yes or No on success, or a
        /// "could not retrieve" text if the server was not found or the call failed.
        /// </summary>
        private static void AddLegacyLoggingOptionSubsection(KeyValueSectionsTable table)
        {
            table.AddSection(ConfigReportResources.OptionsLogs);

            bool enabledLegacyLogging = false;
            // Separates "disabled" from "unknown", since enabledLegacyLogging is false in both
            // cases.
            bool callSuccess = false;
            ILogConfigurationHandler _logServerConfigurationHandler = null;

            try
            {
                string logServerUrl = StaticApp.App.ServerConfigurationManager.ConfigurationManager.RegisteredServers.Values.OfType<RegisteredServer>()
                    .Single(server => server.Type == Common.Services.ServiceTypes.ServiceType_LogService).Addresses[0].URL;
                
                _logServerConfigurationHandler = LogConfigurationHandlerFactory.Create(LogManager.GetLogger("LogRetention"), new Uri(logServerUrl));
            }
            // We expect either a NullReferenceException or an InvalidOperationException to be thrown
            catch (Exception e) when (e is NullReferenceException || e is InvalidOperationException) 
            {
                // No need to do anything here, the logServerConfigurationHandler object will remain null and we will fallback to legacy settings.
            }

            // We can't do anything if the log configuration handler is null, so just skip the logic here so that we can default to legacy setting table item
            if (_logServerConfigurationHandler != null)
            {
                Task.Run(async () =>
                {
                    try
                    {
                        enabledLegacyLogging = await _logServerConfigurationHandler.IsLegacyInterfaceLoggingEnabledAsync(ConnectionManager.Instance.Token.Value);
                        // Set only after the await returns, so an exception from the call leaves
                        // it false and the fallback text is used.
                        callSuccess = true;
                    }
                    catch (CommunicationServiceException)
                    { }
                }).Wait();
            }

            if (callSuccess)
            {
                // The label gets a trailing colon through "{0}:", for example "Legacy" becomes
                // "Legacy:".
                table.AddRow(string.Format(CultureInfo.CurrentCulture, "{0}:", ConfigReportResources.OptionsLogLegacySecurity), enabledLegacyLogging ? ConfigReportResources.Yes : ConfigReportResources.No);
            }
            else
            {
                table.AddRow(string.Format(CultureInfo.CurrentCulture, "{0}:", ConfigReportResources.OptionsLogLegacySecurity), ConfigReportResources.OptionsLogLegacySecurityCouldNotRetrieve);
            }
        }

        /// <summary>
        /// Writes sender, server, port and SSL and logon flags; the port is shown as the raw
        /// setting text. The user name row appears only when SMTP logon is enabled, and no password
        /// is read.
        /// </summary>
        private static void AddMailServerOptions(ConfigurationReport report, SystemSettings settings)
        {
            string senderEmailAddress = settings[SettingList.SmtpSender].Value;
            string serverAddress = settings[SettingList.SmtpServer].Value;
            string serverPort = settings[SettingList.SmtpPort].Value;
            bool serverUseSsl = settings[SettingList.SmtpUseSsl].ValueAsBool;
            bool serverAuth = settings[SettingList.SmtpLogOn].ValueAsBool;

            KeyValueTable mailTable = new KeyValueTable();
            mailTable.AddRow(ConfigReportResources.OptionsMailSmtpSender, senderEmailAddress);
            mailTable.AddRow(ConfigReportResources.OptionsMailSmtpServerAddress, serverAddress);
            mailTable.AddRow(ConfigReportResources.OptionsMailSmtpServerPort, serverPort);
            mailTable.AddRow(ConfigReportResources.OptionsMailSmtpServerUseSsl, serverUseSsl ? ConfigReportResources.Yes : ConfigReportResources.No);
            mailTable.AddRow(ConfigReportResources.OptionsMailSmtpLogon, serverAuth ? ConfigReportResources.Yes : ConfigReportResources.No);
            if (serverAuth)
            {
                string serverUserName = settings[SettingList.SmtpUserName].Value;
                mailTable.AddRow(ConfigReportResources.OptionsMailSmtpUserName, serverUserName);
            }

            report.AddSubsection(ConfigReportResources.OptionsMail, true);
            report.AddTable(mailTable);
        }

        /// <summary>
        /// The subsection heading is always added. When no codec is configured, a "not selected"
        /// text replaces the table.
        /// </summary>
        private static void AddAviGenerationOptions(ConfigurationReport report, SystemSettings settings)
        {
            report.AddSubsection(ConfigReportResources.OptionsAviGeneration, true);

            // An empty setting means no codec was chosen; only then is the value read as an Int32
            // below.
            if (!string.IsNullOrEmpty(settings[SettingList.AVICodec].Value))
            {
                KeyValueTable aviContainer = new KeyValueTable();
                int codec = settings[SettingList.AVICodec].ValueAsInt32;
                // Matches the configured handler number against the installed codecs. If none
                // matches, an empty table is still added.
                List<AviCodec64> codecs = new List<AviCodec64>(StaticApp.App.ServerManager.GetInstalledCodecs());
                foreach (AviCodec64 aviCodec in codecs)
                {
                    if (aviCodec.Handler == codec)
                    {
                        string aviCompressor = aviCodec.Description;
                        aviContainer.AddRow(ConfigReportResources.OptionsAviCompressor, aviCompressor);
                        // Compressor settings are looked up by the codec handler; when none exist,
                        // only the compressor description row is kept.
                        Compressor compressorSettings = ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager.Compressors[aviCodec.Handler];
                        if (null == compressorSettings)
                        {
                            break;
                        }
                        // Zero or negative quality is left out; key frames and data rate also need
                        // the codec to support that option and a positive value.
                        if (compressorSettings.Quality > 0)
                        {
                            string aviCompressorQuality = compressorSettings.Quality.ToString(NumberFormatInfo.CurrentInfo);
                            aviContainer.AddRow(ConfigReportResources.OptionsAviCompressionQuality, aviCompressorQuality);
                        }
                        if (aviCodec.KeyFrameOption && 0 < compressorSettings.KeyFrames)
                        {
                            string aviKeyframes = compressorSettings.KeyFrames.ToString(NumberFormatInfo.CurrentInfo);
                            aviKeyframes = string.Format(CultureInfo.CurrentCulture, ConfigReportResources.FramesUnit, aviKeyframes);
                            aviContainer.AddRow(ConfigReportResources.OptionsAviKeyFrames, aviKeyframes);
                        }
                        if (aviCodec.DataRateOption && 0 < compressorSettings.DataRate)
                        {
                            string aviBitrate = compressorSettings.DataRate.ToString(NumberFormatInfo.CurrentInfo);
                            aviBitrate = string.Format(CultureInfo.CurrentCulture, ConfigReportResources.KBPerSecondUnit, aviBitrate);
                            aviContainer.AddRow(ConfigReportResources.OptionsAviDataRate, aviBitrate);
                        }
                        // Stops at the first matching codec, so a handler listed twice is reported
                        // only once.
                        break;
                    }
                }
                report.AddTable(aviContainer);
            }
            else
            {
                report.AddText(ConfigReportResources.AviCodecNotSelected);
            }
        }

        /// <summary>
        /// Builds three parts: the IP version table without table styling, the LAN/WAN address
        /// table, and the local IP ranges table. They are added under one subsection with two
        /// level-1 headings.
        /// </summary>
        private static void AddNetworkOptions(ConfigurationReport report, SystemSettings settings)
        {
            // A true IPv6 flag shows the IPv6 label; anything else is reported as IPv4.
            string ipVersion = settings[SettingList.ServerRecorderIPv6Comm].ValueAsBool ? ConfigReportResources.IPv6 : ConfigReportResources.IPv4;
            KeyValueTable networkIpParams = new KeyValueTable
            {
                SuppressTableStyle = true
            };
            networkIpParams.AddRow(ConfigReportResources.OptionsNetworkIpVersion, ipVersion);

            string addressLan = settings[SettingList.ServerLanAddress].Value;
            string addressWan = settings[SettingList.ServerWanAddress].Value;
            // Null or empty addresses are shown with the "not defined" text instead of a blank
            // cell.
            if (string.IsNullOrEmpty(addressLan))
            {
                addressLan = ConfigReportResources.OptionsNetworkAddressNotDefined;
            }
            if (string.IsNullOrEmpty(addressWan))
            {
                addressWan = ConfigReportResources.OptionsNetworkAddressNotDefined;
            }

            KeyValueTable networkAddresses = new KeyValueTable();
            networkAddresses.AddRow(ConfigReportResources.OptionsNetworkServerAddressLan, addressLan);   // Local
            networkAddresses.AddRow(ConfigReportResources.OptionsNetworkServerAddressWan, addressWan);   // Public

            StandardTable rangesTable = new StandardTable();
            rangesTable.SetHeaders(new string[] { ConfigReportResources.OptionsNetworkIpRangeStart, ConfigReportResources.OptionsNetworkIpRangeEnd });

            string ranges = settings[SettingList.LocalIPRanges].Value;
            // Set inside the loop, so a ranges value that parses to no entries still counts as
            // having no ranges.
            bool hasRanges = false;
            if (!string.IsNullOrEmpty(ranges))
            {
                foreach (LocalIPRangeXmlFormatter.IPRange ipRange in LocalIPRangeXmlFormatter.FromXml(ranges).IPRanges.Values)
                {
                    hasRanges = true;
                    // Passing the address through a Uri puts it in standard form; DnsSafeHost
                    // returns IPv6 addresses without the square brackets that Host would keep.
                    string ipFrom = new UriBuilder(Uri.UriSchemeHttp, ipRange.RangeFrom.ToString()).Uri.DnsSafeHost;
                    string ipTo = new UriBuilder(Uri.UriSchemeHttp, ipRange.RangeTo.ToString()).Uri.DnsSafeHost;
                    rangesTable.AddRow(ipFrom, ipTo);
                }
            }

            report.AddSubsection(ConfigReportResources.OptionsNetwork, true);
            report.AddTable(networkIpParams);
            report.AddHeading1(ConfigReportResources.OptionsNetworkServerConfiguration);
            report.AddTable(networkAddresses);
            // The ranges heading is always written; either the table or the "not defined" text
            // follows it.
            report.AddHeading1(ConfigReportResources.OptionsNetworkIpRanges);
            if (hasRanges)
            {
                report.AddTable(rangesTable);
            }
            else
            {
                report.AddText(ConfigReportResources.OptionsNetworkIpRangesNotDefined);
            }
        }

        /// <summary>
        /// Shows the bookmark ID prefix as stored and the pre and post times in seconds. Each
        /// number is formatted with the current culture, then wrapped in SecondsUnit, so a pre-time
        /// of 3 becomes the localised "3" plus seconds unit.
        /// </summary>
        private static void AddBookmarkOptions(ConfigurationReport report, SystemSettings settings)
        {
            string idPrefix = settings[SettingList.BookmarkIdPrefix].Value;
            string preSeconds = settings[SettingList.BookmarkPreTime].ValueAsInt32.ToString(NumberFormatInfo.CurrentInfo);
            string postSeconds = settings[SettingList.BookmarkPostTime].ValueAsInt32.ToString(NumberFormatInfo.CurrentInfo);
            preSeconds = string.Format(CultureInfo.CurrentCulture, ConfigReportResources.SecondsUnit, preSeconds);
            postSeconds = string.Format(CultureInfo.CurrentCulture, ConfigReportResources.SecondsUnit, postSeconds);

            KeyValueTable bookmarkTable = new KeyValueTable();
            bookmarkTable.AddRow(ConfigReportResources.OptionsBookmarkIdPrefix, idPrefix);
            bookmarkTable.AddRow(ConfigReportResources.OptionsBookmarkPreTime, preSeconds);
            bookmarkTable.AddRow(ConfigReportResources.OptionsBookmarkPostTime, postSeconds);

            report.AddSubsection(ConfigReportResources.OptionsBookmark, true);
            report.AddTable(bookmarkTable);
        }
    }
}
