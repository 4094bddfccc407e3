/*
 * Exposes event-server operations to other servers over WCF: map-element status lookup,
 * configuration reload control and progress, service-account identity, and alarm reports.
 * Token-protected reload calls go through ValidateTokenAndCall, which runs the matching
 * parameterless method only when the token resolves to a user. All report calls pass through
 * GenerateReportCommon, which turns failures into FaultException<IntercommunicationServiceFault>.
 * GenerateReportToken and GenerateReportTokenUserId validate the token and then call
 * GenerateReportUserId, so report wrappers can be nested. The token variant also relabels known
 * report series names through TranslateReportId. The data-contract classes at the end carry the
 * report over the wire, and IUserExtensions maps between the user types used on each side.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Security.Principal;
using System.ServiceModel;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.AccessControl.Plugin;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Domain.UserValidation.Data;
using VideoOS.EventServer.Common.Infrastructure.Configuration;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.SoapApi;
using VideoOS.EventServer.Maps.Domain.Dto;
using VideoOS.EventServer.Maps.Domain.Repository;
using VideoOS.EventServer.Maps.Domain.StatusDto;
using VideoOS.EventServer.Reporting;
using VideoOS.EventServer.WebService.Intercommunication;
using VideoOS.EventServer.Common.Infrastructure;
using Microsoft.Extensions.Logging;
using VideoOS.Event.Server.Communication;

namespace VideoOS.Event.Server.WebService.InterCommunication
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    /// <summary>
    /// Single instance with Multiple concurrency means one object serves every call at the same
    /// time. All instance fields are readonly and set only in the constructor, so per-call state
    /// has to stay in locals, as the users array in GetStatus does.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    internal class InterCommunicationCommand : SessionAwareWebServiceCommandBaseFramework, IInterCommunicationCommand, IInterCommunicationCommandToken, IConfigrationReloadToken
    {
        /// <summary>
        /// Computes map object states for a set of users. GetStatus is its only caller here.
        /// </summary>
        private readonly IVisualElementStatusCalculator _visualElementStatusCalculator;
        /// <summary>
        /// Produces the report for the filtered hosts in GenerateReportUserId.
        /// </summary>
        private readonly ReportRetriever _reportRetriever;
        /// <summary>
        /// Used in GetStatus on both the caller's user and each access control system's internal
        /// admin before they are passed to the status calculator.
        /// </summary>
        private readonly NoValidation _noValidation;
        /// <summary>
        /// Resolves a token string to an IUser; a null result means the token was not accepted.
        /// </summary>
        private readonly VmoTokenValidation _vmoTokenValidation;
        /// <summary>
        /// Main configuration service. The reload methods always pair it with
        /// _alarmConfigurationSettingsService, so both must be reloaded and queried together.
        /// </summary>
        private readonly ConfigurationSettingsService _config;
        /// <summary>
        /// Alarm configuration service, reloaded and polled alongside _config.
        /// </summary>
        private readonly VideoOS.EventServer.Alarms.Infrastructure.Config.AlarmConfigurationSettingsService _alarmConfigurationSettingsService;
        /// <summary>
        /// Throws AlarmServiceFaultException when a user may not read. The report methods map that
        /// to an Unauthorized fault.
        /// </summary>
        private readonly IModuleAuthorization _moduleAuthorization;
        /// <summary>
        /// Culture used for status lookups, and the substitute when the requested report culture
        /// has no resource set of its own.
        /// </summary>
        private readonly string FALLBACK_CULTURE_STRING = "en-US";

        /// <summary>
        /// Initializes a new instance of <see cref="InterCommunicationCommand"/>.
        /// </summary>
        public InterCommunicationCommand(IVisualElementStatusCalculator visualElementStatusCalculator, ReportRetriever reportRetriever, NoValidation noValidation, VmoTokenValidation vmoTokenValidation, ConfigurationSettingsService config, VideoOS.EventServer.Alarms.Infrastructure.Config.AlarmConfigurationSettingsService alarmConfigurationSettingsService, ISessionCacheManager sessionCacheManager, IModuleAuthorization moduleAuthorization, Microsoft.Extensions.Logging.ILogger logger)
            : base(sessionCacheManager, logger)
        {
            _visualElementStatusCalculator = visualElementStatusCalculator;
            _reportRetriever = reportRetriever;
            _noValidation = noValidation;
            _vmoTokenValidation = vmoTokenValidation;
            _config = config;
            _alarmConfigurationSettingsService = alarmConfigurationSettingsService;
            _moduleAuthorization = moduleAuthorization;
        }

        /// <summary>
        /// Builds the domain part of the service account location. It falls back to the machine
        /// name whenever the native lookups give null.
        /// </summary>
        private string GetComputerDomain()
        {
            string domain = null;

            // Asks for the DNS domain form of the computer name. A machine outside a domain can
            // make this null, which skips the conversion below.
            string computerName = VideoOS.EventServer.Common.Infrastructure.NativeMethods.GetComputerNameEx(VideoOS.EventServer.Common.Infrastructure.NativeMethods.COMPUTER_NAME_FORMAT.ComputerNameDnsDomain);
            if (computerName != null)
            {
                // Converts the DNS domain into computer-name form. A null result here also lands
                // in the fallback below.
                domain = VideoOS.EventServer.Common.Infrastructure.NativeMethods.DnsHostnameToComputerName(computerName);
            }

            if (domain == null)
            {
                // Example: with no domain found on machine "EVT01", the caller in
                // GetServiceAccount builds the location "EVT01\EVT01".
                domain = Environment.MachineName;
            }

            return domain;
        }

        /// <summary>
        /// Field-for-field copy from the wire user type to the internal User. Type is the only
        /// field translated, from its constant form through UserTypeConstants.
        /// IUserExtensions.ToInterCommunicationUserID is the reverse mapping.
        /// </summary>
        private static VideoOS.Common.UserAuthentication.User ConvertFromIntercommunicationUserId(InterCommunicationUserID intercommunicationUserId)
        {
            return new VideoOS.Common.UserAuthentication.User
                {
                    Name = intercommunicationUserId.Name,
                    Sid = intercommunicationUserId.SID,
                    Location = intercommunicationUserId.Location,
                    Deleted = intercommunicationUserId.Deleted,
                    Description = intercommunicationUserId.Description,
                    DisplayName = intercommunicationUserId.DisplayName,
                    DistinguishedName = intercommunicationUserId.DistinguishedName,
                    MemberOf = intercommunicationUserId.MemberOf,
                    Members = intercommunicationUserId.Members,
                    Type = UserTypeConstants.ConvertFromConstant(intercommunicationUserId.Type)
                };
        }

        /// <summary>
        /// Turns a Windows time zone id into TimeZoneInfo. Every failure is reported as an
        /// InvalidTimeZone fault instead of a raw exception, so GenerateReportCommon can pass the
        /// reason on to the caller.
        /// </summary>
        private static TimeZoneInfo ParseTimeZone(string timeZoneId)
        {
            // Checked up front because FindSystemTimeZoneById throws ArgumentNullException for
            // null, which would otherwise surface as an Unknown fault.
            if (timeZoneId == null)
                throw new IntercommunicationServiceFaultException("TimeZone is null", IntercommunicationFaultType.InvalidTimeZone);

            try
            {
                return TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
            }
            catch (TimeZoneNotFoundException)
            {
                throw new IntercommunicationServiceFaultException("TimeZone not found", IntercommunicationFaultType.InvalidTimeZone);
            }
            catch (System.Security.SecurityException)
            {
                throw new IntercommunicationServiceFaultException("Security exception finding timezone",
                    IntercommunicationFaultType.InvalidTimeZone);
            }
            catch (InvalidTimeZoneException)
            {
                throw new IntercommunicationServiceFaultException("Invalid timezone", IntercommunicationFaultType.InvalidTimeZone);
            }
        }

        /// <summary>
        /// Replaces internal series names in a report with localized column titles. Names that
        /// match no known pattern come back unchanged.
        /// </summary>
        private static string TranslateReportId(string name, CultureInfo cultureInfo)
        {
            // First form: the name is one of the ReportConstants GUIDs. A GUID that is not listed
            // falls through and is returned as is.
            if (Guid.TryParse(name, out var guidName))
            {
                if (guidName.Equals(ReportConstants.ReportUndefinedCount))
                    return Resources.Strings.EventServerResources.ResourceManager.GetString("Report_Column_Unnamed", cultureInfo);
                if (guidName.Equals(ReportConstants.ReportTotalCount))
                    return Resources.Strings.EventServerResources.ResourceManager.GetString("Report_Column_Total", cultureInfo);
                if (guidName.Equals(ReportConstants.ReportStateNew))
                    return Resources.Strings.EventServerResources.ResourceManager.GetString("Report_Column_StateNew", cultureInfo);
                if (guidName.Equals(ReportConstants.ReportStateInProgress))
                    return Resources.Strings.EventServerResources.ResourceManager.GetString("Report_Column_StateInProgress", cultureInfo);
                if (guidName.Equals(ReportConstants.ReportStateOnHold))
                    return Resources.Strings.EventServerResources.ResourceManager.GetString("Report_Column_StateOnHold", cultureInfo);
                if (guidName.Equals(ReportConstants.ReportStateClosed))
                    return Resources.Strings.EventServerResources.ResourceManager.GetString("Report_Column_StateClosed", cultureInfo);
            }
            else if (name.IndexOf(',') > 0 && int.TryParse(name.Substring(0, name.IndexOf(',')), out var priority))
            {
                // Takes the text after the last comma, without leading spaces. Example: "2, In
                // progress" gives priority 2 and state "In progress", so the result is "2, "
                // followed by the localized StateInProgress text.
                var state = name.Split(',').Last().TrimStart(' ');
                // Matching is exact and case-sensitive on the English state names. Any other
                // state, such as "new", leaves the name untranslated.
                switch (state)
                {
                    case "New":
                        // Priority is formatted with the target culture, so the number follows
                        // that culture's formatting rules.
                        return string.Format(cultureInfo, "{0}, {1}", priority, Resources.Strings.EventServerResources.ResourceManager.GetString("Report_Column_StateNew", cultureInfo));
                    case "In progress":
                        return string.Format(cultureInfo, "{0}, {1}", priority, Resources.Strings.EventServerResources.ResourceManager.GetString("Report_Column_StateInProgress", cultureInfo));
                    case "On hold":
                        return string.Format(cultureInfo, "{0}, {1}", priority, Resources.Strings.EventServerResources.ResourceManager.GetString("Report_Column_StateOnHold", cultureInfo));
                    case "Closed":
                        return string.Format(cultureInfo, "{0}, {1}", priority, Resources.Strings.EventServerResources.ResourceManager.GetString("Report_Column_StateClosed", cultureInfo));
                }
            }

            // Reached for plain names, unknown GUIDs and unrecognized states alike.
            return name;
        }

        /// <summary>
        /// Gets status from visual elements.
        /// </summary>
        /// <param name="userIDs"> The user identities needed for looking up status.</param>
        /// <param name="ID"> The visual element identity.</param>
        /// <returns>The array of MapObjectState.</returns>
        public MapObjectState[] GetStatus(InterCommunicationUserID[] userIDs, string ID)
        {
            // One entry per entry in userIDs, in the same order. An entry is null when the
            // calculator returned no state whose ID matches.
            var mapObjectStates = new List<MapObjectState>();
            
            try
            {
                // Slot 0 of the users array is kept for the requesting user, and slots 1 to n hold
                // each access control system's internal admin. Example: with 2 systems the array
                // has length 3, and its admin slots are filled once before the loop.
                var accessControlSystems = VideoOS.EventServer.AccessControl.Plugin.AccessControlManager.Instance.GetAccessControlSystems().ToArray();
                var users = new IUser[accessControlSystems.Length + 1];
                for (var i = 0; i < accessControlSystems.Length; i++)
                {
                    var internalAdminUserId = accessControlSystems[i].GetInternalAdminUserId();
                    // Each admin user is validated once here and reused for every requested user.
                    _noValidation.Validate(internalAdminUserId);

                    users[i + 1] = internalAdminUserId;
                }

                foreach (var userId in userIDs)
                {
                    MapObjectState mapObjectState = null;
                    var user = ConvertFromIntercommunicationUserId(userId);
                    _noValidation.Validate(user);

                    // Overwrites slot 0 on each pass, so every calculator call sees the current
                    // user plus the same admin users.
                    users[0] = user;

                    // Called once per requested user, so the cost grows with the length of
                    // userIDs.
                    var states = _visualElementStatusCalculator.GetStatus(users, ID, FALLBACK_CULTURE_STRING);

                    // Search for the right element
                    for (var index = 0; index < states.Length; index++)
                    {
                        var state = states[index];
                        // Exact, case-sensitive comparison. The first match wins, even if the
                        // calculator returns several states with this ID.
                        if (state.ID == ID)
                        {
                            mapObjectState = state;
                            break;
                        }
                    }
                    mapObjectStates.Add(mapObjectState);
                }

                return mapObjectStates.ToArray();
            }
            catch (StatusServiceFaultException e)
            {
                // Status service faults keep their description and get their reason translated
                // into a MapFaultType. The fault code "Sender" blames the caller.
                var mapServiceFault = new MapServiceFault(e.ErrorDescription,
                       ConvertFromStatusToMapFaultType.Convert(e.ErrorReason));

                var faultReason = new FaultReasonText(mapServiceFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<MapServiceFault>(mapServiceFault, new FaultReason(faultReason), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                // Any other exception becomes an Unknown map fault whose description holds the
                // full exception text, including the stack trace.
                var unknown = new MapServiceFault("Unhandled exception: " + e.ToString(), MapFaultType.Unknown);

                var faultReason = new FaultReasonText(unknown.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<MapServiceFault>(unknown, new FaultReason(faultReason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Reload the configuration of services.
        /// </summary>
        /// <param name="token">The token received from the management server.</param>
        public void ReloadConfiguration(string token)
        {
            // The lambda returns true only to fit the Func<T> shape of ValidateTokenAndCall; the
            // value is discarded.
            ValidateTokenAndCall(token, () =>
            {
                ReloadConfiguration();
                return true;
            });
        }

        /// <summary>
        /// Reload the configuration of services.
        /// </summary>
        public void ReloadConfiguration()
        {
            // Main configuration first, then alarms. The status methods below read both services,
            // so they only report a complete reload once both are done.
            _config.Reload();
            _alarmConfigurationSettingsService.Reload();
        }

        /// <summary>
        /// Is the reloading of the configuration started.
        /// </summary>
        /// <param name="token">The token received from the management server.</param>
        public bool IsReloadConfigurationStarted(string token)
        {
            return ValidateTokenAndCall(token, IsReloadConfigurationStarted);
        }

        /// <summary>
        /// Is the reloading of the configuration started.
        /// </summary>
        public bool IsReloadConfigurationStarted()
        {
            // True while either service is still loading.
            return _config.ConfigAction == ConfigAction.Loading
                || _alarmConfigurationSettingsService.ConfigAction == ConfigAction.Loading;
        }


        /// <summary>
        /// Is the reloading of the configuration done.
        /// </summary>
        /// <param name="token">The token received from the management server.</param>
        public bool IsReloadConfigurationDone(string token)
        {
            return ValidateTokenAndCall(token, IsReloadConfigurationDone);
        }


        /// <summary>
        /// Is the reloading of the configuration done.
        /// </summary>
        public bool IsReloadConfigurationDone()
        {
            // Done only when both services report ReloadDone.
            return _config.ReloadDone && _alarmConfigurationSettingsService.ReloadDone;
        }


        /// <summary>
        /// Get the progress of the reloading of the configuration
        /// </summary>
        /// <param name="token">The token received from the management server.</param>
        public int ReloadConfigurationProgress(string token)
        {
            return ValidateTokenAndCall(token, ReloadConfigurationProgress);
        }

        /// <summary>
        /// Get the progress of the reloading of the configuration
        /// </summary>
        public int ReloadConfigurationProgress()
        {

            // Both values are read before the state check, so while loading they come from the
            // same moment as each other.
            var progress1 = _config.LoadSaveProgress;
            var progress2 = _alarmConfigurationSettingsService.LoadSaveProgress;

            if (_config.ConfigAction == ConfigAction.Loading
                || _alarmConfigurationSettingsService.ConfigAction == ConfigAction.Loading)
            {

                // Integer average of the two services. Example: 40 and 81 give 121 / 2 = 60. A
                // service that is idle still counts with its own LoadSaveProgress.
                return (progress1 + progress2) / 2;
            }
            // Outside a load the result is always 0, even after a completed reload, so
            // IsReloadConfigurationDone is the call that tells completion apart from not started.
            return 0;

        }

        /// <summary>
        /// Gets the identity of the service account that the service doing the reload is running as.
        /// Used to validate that the configuration is updated in the entire system
        /// </summary>
        /// <param name="token">Token used to call the service as it can't be called without authorisation</param>
        public ConfigurationReloadUserID GetServiceAccount(string token)
        {
            // Goes through token validation and then converts the result to the reload-fault
            // contract's user type.
            return ValidateTokenAndCall(token, GetServiceAccount).ToConfigurationReloadUserID();
        }

        /// <summary>
        /// Gets the identity of the service account that the service doing the reload is running as.
        /// Used to validate that the configuration is updated in the entire system
        /// </summary>
        public InterCommunicationUserID GetServiceAccount()
        {
            // The identity of the process running this service, not of the caller.
            var identity = WindowsIdentity.GetCurrent();

            return new InterCommunicationUserID()
            {
                Name = identity.Name,
                SID = identity.User.Value,
                Location = GetComputerDomain() + @"\" + Environment.MachineName,
                Type = UserTypeConstants.WindowsUserGuid
            };
        }

        /// <summary>
        /// Shared gate for the token-taking reload methods. The token is checked first, and func
        /// runs only when it resolves to a user, so an unaccepted token never reaches the reload or
        /// status code.
        /// </summary>
        private T ValidateTokenAndCall<T>(string token, Func<T> func)
        {
            var user = ValidateTokenOrNull(token, out var unavailable);
            if (user == null)
            {
                // The unavailable flag decides between an Unknown fault and an InvalidToken fault.
                // Both messages name this class so the caller can tell where the rejection came
                // from.
                var fault = unavailable
                    ? new ConfigurationReloadServiceFault(
                        "IntercommunicationCommand:Token could not be validated, the management server is unavailable",
                        ConfigurationReloadFaultType.Unknown)
                    : new ConfigurationReloadServiceFault(
                        "IntercommunicationCommand:Invalid Token",
                        ConfigurationReloadFaultType.InvalidToken);

                throw new FaultException<ConfigurationReloadServiceFault>(fault, new FaultReason(fault.ErrorDescription), new FaultCode("Sender"));
            }
            // Exceptions thrown by func are not wrapped here and reach WCF unchanged.
            return func.Invoke();
        }

        /// <summary>
        /// Generate Report for all devices with a given authenticated token.
        /// </summary>
        /// <param name="token">Token returned by management server login.</param>
        /// <param name="culture">The culture used for the returned values in the report.</param>
        /// <param name="timeZoneId">Configuration id for a specific timezone as defined by Windows.</param>
        /// <param name="request">Report request.</param>
        /// <param name="timeout">Time out for retrieving report in milliseconds.</param>
        /// <returns>Report as specified in request.</returns>
        public IntercommunicationReport GenerateReportToken(string token, string culture, string timeZoneId, IntercommunicationReportRequest request, int timeout)
        {
            // All checks run inside GenerateReportCommon, so every fault thrown below reaches the
            // caller as a FaultException<IntercommunicationServiceFault>.
            return GenerateReportCommon(timeout, () => {

                // Reads the default host's configuration to decide whether this process may
                // coordinate the report.
                var configHost = ServerConfigManager.Instance.GetConfigHost(ServerConfigManager.Instance.DefaultHostGuid);
                // Validate we are "master" for event service since we don't want concurrency issues here.
                if (configHost.Type != VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.EventServer)
                    throw new IntercommunicationServiceFaultException("Invalid master server type", IntercommunicationFaultType.Unknown);

                // The token is checked after the server-type check, so a server of the wrong type
                // rejects the call before any token lookup.
                var validatedToken = this.ValidateTokenOrNull(token, out var tokenUnavailable);
                if (validatedToken == null)
                    throw tokenUnavailable ?
                        new IntercommunicationServiceFaultException("Token could not be validated, the management server is unavailable", IntercommunicationFaultType.Unknown) :
                        new IntercommunicationServiceFaultException("Invalid token", IntercommunicationFaultType.InvalidToken);

                // Replaces the validated user's Location with GetIPAddress's result before the
                // authorization check and before the user is converted to userId.
                validatedToken.Location = GetIPAddress();

                try
                {
                    // Read permission for the token's user. GenerateReportUserId checks again for
                    // the converted user.
                    this._moduleAuthorization.ThrowIfCannotRead(new VideoOS.Common.UserAuthentication.IUser[] { validatedToken });
                }
                catch (AlarmServiceFaultException)
                {
                    throw new IntercommunicationServiceFaultException("Unauthorised", IntercommunicationFaultType.Unauthorized);
                }

                // Fails early on a bad time zone, before server ids are collected.
                // GenerateReportUserId parses the id again for real use.
                ParseTimeZone(timeZoneId); // Don't save value but validate here.
                var userId = validatedToken.ToInterCommunicationUserID();
                var serverIds = new List<Guid>();
                // This host comes first, followed by every SlaveEventServer host, so one request
                // covers this host and all its slaves.
                serverIds.Add(ServerConfigManager.Instance.DefaultHostGuid);
                serverIds.AddRange(ServerConfigManager.Instance.GetAllConfigHost(VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.SlaveEventServer)
                    .ToList().ConvertAll(x => x.GuidHost));

                // The nested call has its own GenerateReportCommon. A fault from it is already a
                // FaultException<IntercommunicationServiceFault> and passes through the outer
                // wrapper unchanged.
                var report = GenerateReportUserId(userId, culture, timeZoneId, request, serverIds.ToArray(), timeout);

                // With tryParents false, null means no resource set exists for exactly this
                // culture. In that case the titles fall back to en-US, while the report itself was
                // already built with the requested culture. A culture name that CultureInfo
                // rejects throws here and becomes an Unknown fault.
                if (Resources.Strings.EventServerResources.ResourceManager.GetResourceSet(new CultureInfo(culture), true, false) == null)
                {
                    culture = this.FALLBACK_CULTURE_STRING;
                }

                var cultureInfo = new CultureInfo(culture);

                // Series names are rewritten in place on the objects the retriever returned, only
                // after the report has been built.
                if (report != null)
                {
                    if (report.DateTimeResults != null)
                    {
                        foreach (var dateTimeReport in report.DateTimeResults)
                        {
                            dateTimeReport.Name = TranslateReportId(dateTimeReport.Name, cultureInfo);
                        }
                    }

                    if (report.DoubleResults != null)
                    {
                        foreach (var doubleReport in report.DoubleResults)
                        {
                            doubleReport.Name = TranslateReportId(doubleReport.Name, cultureInfo);
                        }
                    }
                }

                return report;
            });
        }

        /// <summary>
        /// Generate Report for all devices on given servers evaluated for given user id.
        /// </summary>
        /// <param name="userId">Intercommunication user id.</param>
        /// <param name="culture">The culture used for the returned values in the report.</param>
        /// <param name="timeZoneId">Configuration id for a specific timezone as defined by Windows.</param>
        /// <param name="request">Report request.</param>
        /// <param name="serverIds">Server ids to retrieve reports from - master id must be included.</param>
        /// <param name="timeout">Time out for retrieving report in milliseconds.</param>
        /// <returns>Report as specified in request.</returns>
        public IntercommunicationReport GenerateReportUserId(InterCommunicationUserID userId, string culture, string timeZoneId, IntercommunicationReportRequest request, Guid[] serverIds, int timeout)
        {
            // Every failure, including an unauthorized user or a bad time zone, is reported as a
            // typed fault by the wrapper.
            return GenerateReportCommon(timeout, () =>
            {
                // Authorization is checked against the user the caller supplied, converted to the
                // internal type.
                var user = ConvertFromIntercommunicationUserId(userId);
                try
                {
                    this._moduleAuthorization.ThrowIfCannotRead(new VideoOS.Common.UserAuthentication.IUser[] { user });
                }
                catch (AlarmServiceFaultException)
                {
                    throw new IntercommunicationServiceFaultException("Unauthorised", IntercommunicationFaultType.Unauthorized);
                }

                var timeZone = ParseTimeZone(timeZoneId);

                // GetResultingUserIds, not the single user, is what the retriever receives.
                var userIds = GetResultingUserIds(user);
                // The HashSet collapses duplicate ids and makes lookups cheap for the filter
                // below.
                var allServerIds = new HashSet<Guid>(serverIds);
                var hosts = ServerConfigManager.Instance.GetAllConfigHost().ToList();
                // Keeps only configured hosts that were requested. Requested ids that match no
                // configured host are dropped without a fault, and an empty serverIds leaves no
                // hosts.
                hosts.RemoveAll(x => !allServerIds.Contains(x.GuidHost));
                var reportRetriever = this._reportRetriever;
                // The timeout is passed through unchanged. GenerateReportCommon has already
                // rejected negative values.
                return reportRetriever.GenerateReport(
                    userIds,
                    culture,
                    timeZone,
                    request,
                    hosts.ToArray(),
                    timeout, ExtractSessionId());
            });
        }


        /// <summary>
        /// Generate Report for all devices on given servers evaluated for given user id.
        /// </summary>
        /// <param name="token">Token returned by management server login.</param>
        /// <param name="userId">Intercommunication user id.</param>
        /// <param name="culture">The culture used for the returned values in the report.</param>
        /// <param name="timeZoneId">Configuration id for a specific timezone as defined by Windows.</param>
        /// <param name="request">Report request.</param>
        /// <param name="serverIds">Server ids to retrieve reports from - master id must be included.</param>
        /// <param name="timeout">Time out for retrieving report in milliseconds.</param>
        /// <returns>Report as specified in request.</returns>
        public IntercommunicationReport GenerateReportTokenUserId(string token, InterCommunicationUserID userId, string culture, string timeZoneId, IntercommunicationReportRequest request, Guid[] serverIds, int timeout)
        {
            return GenerateReportCommon(timeout, () => {
                // The token only has to be valid. The report is then built for the userId
                // argument, with that user's read permission checked in GenerateReportUserId.
                var validatedToken = this.ValidateTokenOrNull(token, out var tokenUnavailable);
                if (validatedToken == null)
                    throw tokenUnavailable ?
                        new IntercommunicationServiceFaultException("Token could not be validated, the management server is unavailable", IntercommunicationFaultType.Unknown) :
                        new IntercommunicationServiceFaultException("Invalid token", IntercommunicationFaultType.InvalidToken);

                // Runs inside a second GenerateReportCommon, whose typed fault the outer wrapper
                // rethrows as is.
                return GenerateReportUserId(userId, culture, timeZoneId, request, serverIds, timeout);
            });
        }


        /// <summary>
        /// Common fault boundary for the report methods. It rejects negative timeouts, runs func,
        /// and makes sure nothing but FaultException&lt;IntercommunicationServiceFault&gt; leaves.
        /// Zero passes the check.
        /// </summary>
        public IntercommunicationReport GenerateReportCommon(int timeout, Func<IntercommunicationReport> func)
        {
            try
            {
                if (timeout < 0)
                    throw new IntercommunicationServiceFaultException("Negative timeout not allowed", IntercommunicationFaultType.InvalidTimeout);

                return func.Invoke();
            }
            catch (IntercommunicationServiceFaultException e)
            {
                // Domain faults keep their description and reason.
                var reportServiceFault = new IntercommunicationServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultReason = new FaultReasonText(reportServiceFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<IntercommunicationServiceFault>(reportServiceFault, new FaultReason(faultReason), new FaultCode("Sender"));
            }
            catch (FaultException<IntercommunicationServiceFault>)
            {
                // Lets faults from a nested GenerateReportCommon pass unchanged. Without this
                // catch, the general handler below would rewrap them as Unknown and lose the
                // original reason. It must stay ahead of the Exception catch.
                throw;
            }
            catch (Exception e)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                // The description carries the full exception text, stack trace included, back to
                // the caller.
                var unknown = new IntercommunicationServiceFault("Unhandled exception: " + e.ToString(), IntercommunicationFaultType.Unknown);
                var faultReason = new FaultReasonText(unknown.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<IntercommunicationServiceFault>(unknown, new FaultReason(faultReason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Returns the user for an accepted token, or null. Rejections are logged through
        /// LegacyTokenFormatter's TokenForLogging form rather than the raw token string.
        /// </summary>
        private IUser ValidateTokenOrNull(string token, out bool unavailable)
        {
            var user = _vmoTokenValidation.Validate(token);
            if (user == null)
            {
                var legacyTokenFormatter = new LegacyTokenFormatter(token);
                Log.Warning(this, string.Format(CultureInfo.InvariantCulture, "Intercommunication token not accepted: {0}", legacyTokenFormatter.TokenForLogging));
            }
            // Set from the same null test as the return value. Callers use it to pick between the
            // Unknown and InvalidToken faults.
            unavailable = user == null;
            return user;
        }
    }
    
    /// <summary>
    /// Conversions between the internal user, the intercommunication user and the configuration
    /// reload user.
    /// </summary>
    internal static class IUserExtensions
    {
        /// <summary>
        /// Reverse of ConvertFromIntercommunicationUserId. Type is turned back into its constant
        /// form through UserTypeConstants.
        /// </summary>
        public static InterCommunicationUserID ToInterCommunicationUserID(this VideoOS.Common.UserAuthentication.IUser user)
        {
            return new InterCommunicationUserID
                {
                    Name = user.Name,
                    SID = user.Sid,
                    Location = user.Location,
                    Deleted = user.Deleted,
                    Description = user.Description,
                    DisplayName = user.DisplayName,
                    DistinguishedName = user.DistinguishedName,
                    MemberOf = user.MemberOf,
                    Members = user.Members,
                    Type = UserTypeConstants.ConvertToConstant(user.Type)
                };
        }
        /// <summary>
        /// Straight field copy. Type is already in constant form on both sides, so it is copied
        /// without conversion.
        /// </summary>
        public static ConfigurationReloadUserID ToConfigurationReloadUserID(this InterCommunicationUserID user)
        {
            return new ConfigurationReloadUserID()
            {
                Name = user.Name,
                SID = user.SID,
                Location = user.Location,
                Deleted = user.Deleted,
                Description = user.Description,
                DisplayName = user.DisplayName,
                DistinguishedName = user.DistinguishedName,
                MemberOf = user.MemberOf,
                Members = user.Members,
                Type = user.Type
            };
        }
    }

    /// <summary>
    /// Result for report of events based on multiple criteria.
    /// </summary>
    [DataContract(Name = "IntercommunicationReport", Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
    public class IntercommunicationReport : IExtensibleDataObject
    {
        /// <summary>
        /// Holds members the serializer could not map, so an older peer can pass on data from a
        /// newer one without losing it.
        /// </summary>
        private ExtensionDataObject _extensionData;

        /// <summary>
        /// List of date times results for the report.
        /// </summary>
        [DataMember]
        public IntercommunicationReportDateTimeResult[] DateTimeResults
        {
            get;
            set;
        }

        /// <summary>
        /// List of double results for the report.
        /// </summary>
        [DataMember]
        public IntercommunicationReportDoubleResult[] DoubleResults
        {
            get;
            set;
        }

        /// <summary>
        /// Mapping of server ids to server names.
        /// </summary>
        [DataMember]
        public IntercommunicationReportServer[] Servers
        {
            get;
            set;
        }

        /// <summary>
        /// See IExtensibleDataObject.
        /// This allow older clients to pass serialized content to newer clients
        /// without losing information.
        /// </summary>		
        public virtual ExtensionDataObject ExtensionData { get { return _extensionData; } set { _extensionData = value; } }
    }

    /// <summary>
    /// Dates or times with number of results
    /// </summary>
    [DataContract(Name = "IntercommunicationReportDateTimeResult", Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
    public class IntercommunicationReportDateTimeResult : IExtensibleDataObject
    {
        /// <summary>
        /// Backing store for ExtensionData, which keeps members unknown to this contract.
        /// </summary>
        private ExtensionDataObject _extensionData;

        /// <summary>
        /// A unique id for the data set.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Data set name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Data with a date time as key.
        /// </summary>
        [DataMember]
        public IntercommunicationReportDateTimeResultData[] Data { get; set; }

        /// <summary>
        /// See IExtensibleDataObject.
        /// This allow older clients to pass serialized content to newer clients
        /// without losing information.
        /// </summary>		
        public virtual ExtensionDataObject ExtensionData { get { return _extensionData; } set { _extensionData = value; } }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">A unique id for the data set.</param>
        /// <param name="name">Data set name.</param>
        /// <param name="data">Data points for this data set.</param>
        public IntercommunicationReportDateTimeResult(Guid id, string name, IntercommunicationReportDateTimeResultData[] data)
        {
            // The serializer does not run this constructor when deserializing, so the properties
            // are set straight from the wire data.
            Id = id;
            Name = name;
            Data = data;
        }
    }

    /// <summary>
    /// Wire name and namespace make up the contract, so changing either breaks peers that still use
    /// the old ones. Instances are one point in a DateTimeResult series.
    /// </summary>
    [DataContract(Name = "IntercommunicationReportDateTimeResultData", Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
    public class IntercommunicationReportDateTimeResultData : IExtensibleDataObject
    {
        /// <summary>
        /// Keeps unmapped members for round-tripping, as in the other report contracts.
        /// </summary>
        private ExtensionDataObject _extensionData;

        /// <summary>
        /// Key is a date time with optional time of day if low accuracy is requested.
        /// </summary>
        [DataMember]
        public DateTime Key { get; set; }

        /// <summary>
        /// Value is the number of results for given key.
        /// </summary>
        [DataMember]
        public int Value { get; set; }

        /// <summary>
        /// See IExtensibleDataObject.
        /// This allow older clients to pass serialized content to newer clients
        /// without losing information.
        /// </summary>		
        public virtual ExtensionDataObject ExtensionData { get { return _extensionData; } set { _extensionData = value; } }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="value">Value for key 0</param>
        public IntercommunicationReportDateTimeResultData(int value)
        {
            // Key keeps its default, DateTime.MinValue, here.
            Value = value;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">Value for key.</param>
        public IntercommunicationReportDateTimeResultData(DateTime key, int value)
        {
            // Sets both key and count, for a point with a real date.
            Key = key;
            Value = value;
        }
    }

    /// <summary>
    /// Double/Integer values with number of results
    /// Values should have step size applied for grouping.
    /// </summary>
    [DataContract(Name = "IntercommunicationReportDoubleResult", Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
    public class IntercommunicationReportDoubleResult : IExtensibleDataObject
    {
        /// <summary>
        /// Backing store for ExtensionData, as in the other report contracts.
        /// </summary>
        private ExtensionDataObject _extensionData;

        /// <summary>
        /// A unique id for the data set.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Data set name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Bucket size for data points.
        /// Step size 10 does not mean that keys are 10, 20, 30, 40 etc.
        /// 15.0-24.9 will be bucketed in 20.0 etc.
        /// </summary>
        [DataMember]
        public int StepSize { get; set; }

        /// <summary>
        /// Data with a double as key.
        /// </summary>
        [DataMember]
        public IntercommunicationReportDoubleResultData[] Data { get; set; }

        /// <summary>
        /// See IExtensibleDataObject.
        /// This allow older clients to pass serialized content to newer clients
        /// without losing information.
        /// </summary>		
        public virtual ExtensionDataObject ExtensionData { get { return _extensionData; } set { _extensionData = value; } }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">A unique id for the data set.</param>
        /// <param name="name">Data set name.</param>
        /// <param name="stepSize">Bucket size.</param>
        /// <param name="data">Data points for this data set.</param>
        public IntercommunicationReportDoubleResult(Guid id, string name, int stepSize, IntercommunicationReportDoubleResultData[] data)
        {
            // Stores the values as given. Nothing checks that the data keys actually follow the
            // step size.
            Id = id;
            Name = name;
            StepSize = stepSize;
            Data = data;
        }
    }

    /// <summary>
    /// One bucketed numeric point in a DoubleResult series. Its wire name and namespace must stay
    /// stable for existing peers.
    /// </summary>
    [DataContract(Name = "IntercommunicationReportDoubleResultData", Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
    public class IntercommunicationReportDoubleResultData : IExtensibleDataObject
    {
        /// <summary>
        /// Keeps members this contract does not know, so they survive a round trip.
        /// </summary>
        private ExtensionDataObject _extensionData;

        /// <summary>
        /// Key is a double/integer bucketed with a step size provided in report.
        /// </summary>
        [DataMember]
        public double Key { get; set; }

        /// <summary>
        /// Value is the number of results for given key.
        /// </summary>
        [DataMember]
        public int Value { get; set; }

        /// <summary>
        /// See IExtensibleDataObject.
        /// This allow older clients to pass serialized content to newer clients
        /// without losing information.
        /// </summary>		
        public virtual ExtensionDataObject ExtensionData { get { return _extensionData; } set { _extensionData = value; } }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="value">Value for key 0</param>
        public IntercommunicationReportDoubleResultData(int value)
        {
            // Key keeps its default value of 0.
            Value = value;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="value">Value for key.</param>
        public IntercommunicationReportDoubleResultData(double key, int value)
        {
            // Key is expected to be a bucket value for the series' StepSize. This constructor does
            // not round it.
            Key = key;
            Value = value;
        }
    }
}
