/*
 * Exposes the token-authenticated SOAP operations for access control: plugins, systems,
 * configuration, credential holders, states, commands, settings, event searches and downtimes.
 * Every operation except ValidateUserCredentials goes through CallWithUserValidation, which counts
 * the request, rejects null parameters, resolves the caller from the token, and then runs a
 * delegate that does the real work. The delegate calls either the service implementation or a
 * repository, and for some operations receives the user IDs that GetResultingUserIds derived from
 * the caller. Event searches use the Begin/End asynchronous pattern: Begin validates the caller
 * and starts a repository task, and End casts the result back to that task and reads its value.
 * Faults are turned into service faults by HandleAccessControlException or HandleUnknownException,
 * both inherited.
 */
using System;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.SoapApi;
using VideoOS.EventServer.Events.Domain.Plugin;
using VideoOS.EventServer.Shared;
using VideoOS.EventServer.Utils;
using WebServiceCommandFaultException = VideoOS.EventServer.Shared.WebServiceCommandFaultException;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Data.Customize;

namespace VideoOS.EventServer.AccessControl.Plugin.SoapService
{
    /// <summary>
    /// WCF creates a single instance of this service and lets calls run on it concurrently without
    /// a synchronization context, so any state added here is shared across all requests and must be
    /// thread-safe; the existing fields are readonly and set only in the constructor.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    internal sealed class AccessControlCommandToken : AccessControlCommandBase, IAccessControlCommandToken
    {
        /// <summary>
        /// Used directly for GetAccessControlSystemConfiguration, ValidateUserCredentials and
        /// SetUserDefinedCategories; the other operations call through
        /// AccessControlServiceImplementation instead.
        /// </summary>
        private readonly AccessControlServiceImplementation _accessControlServiceImplementation;
        /// <summary>
        /// Turns the token passed to every operation into a user, or null when the token is not
        /// accepted.
        /// </summary>
        private readonly VmoTokenValidation _tokenValidation;
        /// <summary>
        /// Source for the four asynchronous event-search operations; the caller's user IDs and
        /// administrator flag are passed with each query.
        /// </summary>
        private readonly IAccessControlEventRepository _accessControlEventRepository;
        private readonly IDowntimesRepository _downtimesRepository;
        /// <summary>
        /// Incremented once per incoming request before any checks, so rejected and failing calls
        /// are counted too.
        /// </summary>
        private readonly IPerformanceCounter _accessControlRequestsPerSec;
        /// <summary>
        /// Credential validation, the session cache and the logger go to the base class;
        /// ValidateUserCredentials later reads the first two back through the inherited properties.
        /// </summary>
        public AccessControlCommandToken(AccessControlServiceImplementation accessControlServiceImplementation, VmoTokenValidation tokenValidation,AccessControlCredentialValidation accessControlCredentialValidation, ISessionCacheManager sessionCacheManager, IAccessControlEventRepository accessControlEventRepository,IDowntimesRepository downtimesRepository, IPerformanceCounter accessControlRequestsPerSec, ILogger logger)
            : base(accessControlCredentialValidation, sessionCacheManager, logger)
        {
            _accessControlServiceImplementation = accessControlServiceImplementation;
            _tokenValidation = tokenValidation;
            _accessControlEventRepository = accessControlEventRepository;
            _downtimesRepository = downtimesRepository;
            _accessControlRequestsPerSec = accessControlRequestsPerSec;
        }

        /// <summary>
        /// Returns true and outputs the user only when the token validator yields a non-null user;
        /// on failure the out value is null and the method returns false.
        /// </summary>
        private bool ValidateToken(string token, out VideoOS.Common.UserAuthentication.IUser user)
        {
            user = _tokenValidation.Validate(token);
            if (user != null)
            {
                // Stamps the resolved user with the caller's address from GetIPAddress before any
                // delegate sees it.
                user.Location = GetIPAddress();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shared wrapper for the synchronous operations and for the Begin half of the asynchronous
        /// ones, where T is the IAsyncResult. Exceptions thrown by the delegate pass through the
        /// same two catch blocks as validation failures.
        /// </summary>
        private T CallWithUserValidation<TParams, T>(string token, TParams parameters, string methodName, Func<VideoOS.Common.UserAuthentication.IUser[], VideoOS.Common.UserAuthentication.IUser, TParams, T> func)
        {
            try
            {
                _accessControlRequestsPerSec.Increment();
                // Parameters are checked before the token, so a null parameters object produces
                // the input fault even when the token is also invalid.
                if (parameters != null)
                {
                    if (ValidateToken(token, out var vmsUser))
                    {
                        // The delegate receives these derived user IDs together with the user
                        // itself; operations that do not filter by user simply ignore them.
                        var users = GetResultingUserIds(vmsUser);
                        return func(users, vmsUser, parameters);
                    }
                    // Reached only when the parameters were non-null and the token did not resolve
                    // to a user.
                    throw new WebServiceCommandFaultException.InvalidAuthenticationCommandFaultException();
                }
                // The method name makes the message specific; for example, GetStates called with
                // null parameters yields "GetStates: Invalid input parameters".
                throw new WebServiceCommandFaultException.CommonCommandFaultException(
                    string.Format(CultureInfo.InvariantCulture, "{0}: Invalid input parameters", methodName));
            }
            catch (WebServiceCommandFaultException.CommonCommandFaultException exception)
            {
                // Known command faults, including the input fault built above, are converted by
                // the base class handler, and the throw keeps the converted exception as what WCF
                // sees.
                throw HandleAccessControlException(exception);
            }
            catch (Exception exception)
            {
                // Any other exception, including one thrown inside a delegate, is converted by the
                // base handler for unknown errors.
                throw HandleUnknownException(exception);
            }
        }
        /// <summary>
        /// Plugin, icon and category lookups ignore both the user IDs and the user and pass only
        /// the parameters on.
        /// </summary>
        public GetAccessControlPluginsResp GetAccessControlPlugins(string token, GetAccessControlPluginsParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(GetAccessControlPlugins),
                (users, vmsUser, p) => AccessControlServiceImplementation.GetAccessControlPlugins(p));
        }

        public GetAccessControlPluginIconsResp GetAccessControlPluginIcons(string token,
            GetAccessControlPluginIconsParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(GetAccessControlPluginIcons),
                (users, vmsUser, p) => AccessControlServiceImplementation.GetAccessControlPluginIcons(p));
        }

        public GetAccessControlPluginCategoriesResp GetAccessControlPluginCategories(string token,
            GetAccessControlPluginCategoriesParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(GetAccessControlPluginCategories),
                (users, vmsUser, p) => AccessControlServiceImplementation.GetAccessControlPluginCategories(p));
        }
        public GetAccessControlSystemsResp GetAccessControlSystems(string token, GetAccessControlSystemsParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(GetAccessControlSystems),
                (users, vmsUser, p) => AccessControlServiceImplementation.GetAccessControlSystems(p));
        }

        public ValidateAccessControlSystemPropertiesResp ValidateAccessControlSystemProperties(string token,
            ValidateAccessControlSystemPropertiesParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(ValidateAccessControlSystemProperties),
                (users, vmsUser, p) => AccessControlServiceImplementation.ValidateAccessControlSystemProperties(p));
        }

        public CreateAccessControlSystemResp CreateAccessControlSystem(string token, CreateAccessControlSystemParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(CreateAccessControlSystem),
                (users, vmsUser, p) => AccessControlServiceImplementation.CreateAccessControlSystem(p));
        }
        /// <summary>
        /// Deleting a system is one of the operations that passes the caller's user IDs to the
        /// implementation, along with the configuration reads and writes, commands, global
        /// settings, user-defined categories and unit positions.
        /// </summary>
        public DeleteAccessControlSystemResp DeleteAccessControlSystem(string token, DeleteAccessControlSystemParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(DeleteAccessControlSystem),
                (users, vmsUser, p) => AccessControlServiceImplementation.DeleteAccessControlSystem(users, p));
        }
        public GetAccessControlSystemConfigurationResp GetAccessControlSystemConfiguration(string token, GetAccessControlSystemConfigurationParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(GetAccessControlSystemConfiguration),
                (users, vmsUser, p) => _accessControlServiceImplementation.GetAccessControlSystemConfiguration(users, p));
        }

        public SetAccessControlSystemConfigurationResp SetAccessControlSystemConfiguration(string token, SetAccessControlSystemConfigurationParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(SetAccessControlSystemConfiguration),
                (users, vmsUser, p) => AccessControlServiceImplementation.SetAccessControlSystemConfiguration(users, p));
        }

        public StartFetchAccessControlSystemConfigurationResp StartFetchAccessControlSystemConfiguration(string token, StartFetchAccessControlSystemConfigurationParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(StartFetchAccessControlSystemConfiguration),
                (users, vmsUser, p) => AccessControlServiceImplementation.StartFetchAccessControlSystemConfiguration(p));
        }

        public CancelFetchAccessControlSystemConfigurationResp CancelFetchAccessControlSystemConfiguration(string token, CancelFetchAccessControlSystemConfigurationParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(CancelFetchAccessControlSystemConfiguration),
                (users, vmsUser, p) => AccessControlServiceImplementation.CancelFetchAccessControlSystemConfiguration(p));
        }
        public GetCredentialHoldersResp GetCredentialHolders(string token, GetCredentialHoldersParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(GetCredentialHolders),
                (users, vmsUser, p) => AccessControlServiceImplementation.GetCredentialHolders(p));
        }

        public SetCredentialHolderImageResp SetCredentialHolderImage(string token, SetCredentialHolderImageParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(SetCredentialHolderImage),
                (users, vmsUser, p) => AccessControlServiceImplementation.SetCredentialHolderImage(p));
        }

        public SearchCredentialHoldersResp SearchCredentialHolders(string token, SearchCredentialHoldersParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(SearchCredentialHolders),
                (users, vmsUser, p) => AccessControlServiceImplementation.SearchCredentialHolders(p));
        }

        public GetStatesResp GetStates(string token, GetStatesParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(GetStates),
                (users, vmsUser, p) => AccessControlServiceImplementation.GetStates(p));
        }

        /// <summary>
        /// Command execution receives the user IDs, so the implementation can take the caller into
        /// account.
        /// </summary>
        public ExecuteCommandResp ExecuteCommand(string token, ExecuteCommandParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(ExecuteCommand),
                                          (users, vmsUser, p) => AccessControlServiceImplementation.ExecuteCommand(users, p));
        }

        public GetGlobalSettingsResp GetGlobalSettings(string token, GetGlobalSettingsParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(GetGlobalSettings),
                (users, vmsUser, p) => AccessControlServiceImplementation.GetGlobalSettings(p));
        }

        public SetGlobalSettingsResp SetGlobalSettings(string token, SetGlobalSettingsParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(SetGlobalSettings),
                (users, vmsUser, p) => AccessControlServiceImplementation.SetGlobalSettings(users, p));
        }
        public GetUserDefinedCategoriesResp GetUserDefinedCategories(string token, GetUserDefinedCategoriesParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(GetUserDefinedCategories),
                (users, vmsUser, p) => AccessControlServiceImplementation.GetUserDefinedCategories(p));
        }

        public SetUserDefinedCategoriesResp SetUserDefinedCategories(string token, SetUserDefinedCategoriesParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(SetUserDefinedCategories),
                (users, vmsUser, p) => _accessControlServiceImplementation.SetUserDefinedCategories(users, p));
        }

        /// <summary>
        /// Repeats the wrapper's steps inline because this call needs the inherited credential
        /// validation and session cache plus the current session ID, and does not need the user
        /// IDs.
        /// </summary>
        public ValidateUserCredentialsResp ValidateUserCredentials(string token, ValidateUserCredentialsParams parameters)
        {
            try
            {
                _accessControlRequestsPerSec.Increment();
                if (parameters != null)
                {
                    // Only the success of token validation matters here; the resolved user is
                    // discarded.
                    if (ValidateToken(token, out var _))
                    {
                        // ExtractSessionId is read from the current call, and the credentials are
                        // checked against the session cache for that session.
                        return _accessControlServiceImplementation.ValidateUserCredentials(AccessControlCredentialValidation, parameters, SessionCacheManager, ExtractSessionId(), true);
                    }
                    throw new WebServiceCommandFaultException.InvalidAuthenticationCommandFaultException();
                }
                throw new WebServiceCommandFaultException.CommonCommandFaultException(
                    "ValidateUserCredentials: Invalid input parameters");
            }
            catch (WebServiceCommandFaultException.CommonCommandFaultException exception)
            {
                throw HandleAccessControlException(exception);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }


        /// <summary>
        /// Start of an asynchronous search: validation faults are thrown synchronously from Begin,
        /// while the repository task is adapted to IAsyncResult by ToAsync with WCF's callback and
        /// state.
        /// </summary>
        public IAsyncResult BeginGetAccessControlEvents(string token, GetAccessControlEventsParams parameters, AsyncCallback callback, object asyncState)
        {
            return CallWithUserValidation(token, parameters, "GetAccessControlEvents",
                (users, vmsUser, p) =>
                {
                    // Each event search builds its filter from the same five values: search ID,
                    // group, orders, page and page size.
                    var filter = new SearchFilter(p.SearchId, p.SearchGroup, p.SearchOrders, p.Page, p.PageSize);
                    // The administrator flag from the resolved user is passed with the user IDs;
                    // the last argument is always false in all four searches.
                    return _accessControlEventRepository.GetAccessControlEventLines(filter, users, vmsUser.IsAdministrator, false).ToAsync(callback, asyncState);
                });
        }

        /// <summary>
        /// Not wrapped in CallWithUserValidation, so errors here bypass the fault handlers.
        /// </summary>
        public GetAccessControlEventsResp EndGetAccessControlEvents(IAsyncResult result)
        {
            // The cast depends on the IAsyncResult being the repository task returned by Begin;
            // reading Result waits for it and surfaces a failed task as an AggregateException.
            var task = ((Task<Tuple<AccessControlEventLine[], Guid>>) result);
            // Item1 holds the matching event lines and Item2 the search ID, which lets a client
            // refer back to the same search.
            return new GetAccessControlEventsResp {Result = task.Result.Item1, SearchId = task.Result.Item2};
        }

        /// <summary>
        /// Like BeginGetAccessControlEvents, but also passes the parameters' IDs and start and end
        /// times so downtimes are returned alongside the events.
        /// </summary>
        public IAsyncResult BeginGetAccessControlEventsWithDowntimes(string token, GetAccessControlEventsWithDowntimesParams parameters, AsyncCallback callback, object asyncState)
        {
            return CallWithUserValidation(token, parameters, "GetAccessControlEventsWithDowntimes",
                (users, vmsUser, p) =>
                {
                    var filter = new SearchFilter(p.SearchId, p.SearchGroup, p.SearchOrders, p.Page, p.PageSize);
                    return _accessControlEventRepository.GetAccessControlEventLinesWithDowntimes(filter, p.Ids, p.Start, p.End, users, vmsUser.IsAdministrator, false).ToAsync(callback, asyncState);
                });
        }

        public GetAccessControlEventsWithDowntimesResp EndGetAccessControlEventsWithDowntimes(IAsyncResult result)
        {
            // The result is nested: Item1 is the event lines with their search ID, and Item2 is
            // the downtime data.
            var task = ((Task<Tuple<Tuple<AccessControlEventLine[], Guid>, AccessControlDowntimeData[]>>) result);
            return new GetAccessControlEventsWithDowntimesResp {Result = task.Result.Item1.Item1, SearchId = task.Result.Item1.Item2, DowntimeData = task.Result.Item2};
        }

        /// <summary>
        /// Pages within a search; the filter carries the page and page size, and the result has the
        /// same shape as a full event search.
        /// </summary>
        public IAsyncResult BeginGetAccessControlEventPage(string token, GetAccessControlEventPageParams parameters, AsyncCallback callback, object asyncState)
        {
            return CallWithUserValidation(token, parameters, "GetAccessControlEventPage",
                (users, vmsUser, p) =>
                {
                    var filter = new SearchFilter(p.SearchId, p.SearchGroup, p.SearchOrders, p.Page, p.PageSize);
                    return _accessControlEventRepository.GetAccessControlEventLinePage(filter, users, vmsUser.IsAdministrator, false).ToAsync(callback, asyncState);
                });
        }

        public GetAccessControlEventPageResp EndGetAccessControlEventPage(IAsyncResult result)
        {
            var task = ((Task<Tuple<AccessControlEventLine[], Guid>>) result);
            return new GetAccessControlEventPageResp {Result = task.Result.Item1, SearchId = task.Result.Item2};
        }

        public IAsyncResult BeginGetAccessControlEventPageWithDowntimes(string token, GetAccessControlEventPageWithDowntimesParams parameters, AsyncCallback callback, object asyncState)
        {
            return CallWithUserValidation(token, parameters, "GetAccessControlEventPageWithDowntimes",
                (users, vmsUser, p) =>
                {
                    var filter = new SearchFilter(p.SearchId, p.SearchGroup, p.SearchOrders, p.Page, p.PageSize);
                    return _accessControlEventRepository.GetAccessControlEventLinePageWithDowntimes(filter, p.Ids, p.Start, p.End, users, vmsUser.IsAdministrator, false).ToAsync(callback, asyncState);
                });
        }

        public GetAccessControlEventPageWithDowntimesResp EndGetAccessControlEventPageWithDowntimes(IAsyncResult result)
        {
            var task = ((Task<Tuple<Tuple<AccessControlEventLine[], Guid>, AccessControlDowntimeData[]>>)result);
            return new GetAccessControlEventPageWithDowntimesResp { Result = task.Result.Item1.Item1, SearchId = task.Result.Item1.Item2, DowntimeData = task.Result.Item2 };
        }

        /// <summary>
        /// Counts matching events instead of returning them; the page and page size are still
        /// copied into the filter.
        /// </summary>
        public IAsyncResult BeginGetAccessControlEventCount(string token, GetAccessControlEventCountParams parameters, AsyncCallback callback, object asyncState)
        {
            return CallWithUserValidation(token, parameters, "GetAccessControlEventCount",
                (users, vmsUser, p) =>
                {
                    var filter = new SearchFilter(p.SearchId, p.SearchGroup, p.SearchOrders, p.Page, p.PageSize);
                    return _accessControlEventRepository.GetAccessControlEventLineCount(filter, users, vmsUser.IsAdministrator, false).ToAsync(callback, asyncState);
                });
        }

        public GetAccessControlEventCountResp EndGetAccessControlEventCount(IAsyncResult result)
        {
            // Item1 is the event count and Item2 the search ID.
            var task = ((Task<Tuple<int, Guid>>)result);
            return new GetAccessControlEventCountResp { Result = task.Result.Item1, SearchId = task.Result.Item2 };
        }

        /// <summary>
        /// Synchronous, unlike the event searches; the resolved users are not used and no user
        /// filter reaches the downtime repository.
        /// </summary>
        public GetDowntimesResp GetDowntimes(string token, GetDowntimesParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(GetDowntimes), (users, vmsUser, p) =>
            {
                var response = new GetDowntimesResp();
                // Reads parameters directly, which is the same object the delegate receives as p;
                // ToArray materializes the downtime sequence before it is placed in the response.
                var data = _downtimesRepository.GetDowntimes(parameters.Ids, parameters.Start, parameters.End).ToArray();
                response.DowntimeData = data;
                return response;
            });
        }

        /// <summary>
        /// Passes the user IDs along with the parameters to the implementation, like the other
        /// operations that change configuration.
        /// </summary>
        public SetAccessControlUnitPositionResp SetAccessControlUnitPosition(string token, SetAccessControlUnitPositionParams parameters)
        {
            return CallWithUserValidation(token, parameters, nameof(SetAccessControlUnitPosition),
                (users, vmsUser, p) => AccessControlServiceImplementation.SetAccessControlUnitPosition(users, p));
        }
    }
}
