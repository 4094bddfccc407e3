/*
 * Exposes access-control operations as a WCF service that checks the caller's credentials before
 * each request. Nearly every public operation sends its parameters and a delegate through
 * CallWithUserValidation. That method counts the request, rejects null parameters, validates the
 * current service identity, expands it into the user ids returned by GetResultingUserIds and then
 * runs the delegate. The event searches follow the Begin/End asynchronous pattern: Begin validates
 * and starts a database query wrapped as an IAsyncResult, and End casts that result back to a
 * typed task and unpacks the tuple. The service behavior makes one instance serve concurrent
 * calls, so the only shared state is the two read-only fields.
 */
namespace VideoOS.EventServer.WebService.AccessControl
{
    using System;
    using System.Globalization;
    using Event.Server.AccessControl;
    using Event.Server.UserValidation;
    using Event.Server.UserValidation.Data;
    using VideoOS.Event.Server.Diagnostics;
    using VideoOS.Event.Server.Session;
    using VideoOS.EventServer.Shared.WebServiceCommandFaultException;
    using VideoOS.EventServer.UserValidation;
    using VideoOS.EventServer.Utils;
    using VideoOS.Platform.AccessControl.Internal.Data;
    using VideoOS.EventServer.AccessControl.Plugin;
    using DB = VideoOS.Event.Server.DB;
    using ServiceModel = System.ServiceModel;
    using VideoOS.EventServer.Common.Infrastructure.Session;

    /// <summary>
    /// This class handles the WCF connection for the Event Server for validation based on Credentials
    /// </summary>
    [ServiceModel.ServiceBehavior(InstanceContextMode = ServiceModel.InstanceContextMode.Single, ConcurrencyMode = ServiceModel.ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class AccessControlCommandCredentials : AccessControlCommandBase, IAccessControlCommandCredentials
    {
        /// <summary>
        /// Set once in the constructor and read only by SetUserDefinedCategories; the other
        /// operations call through the AccessControlServiceImplementation name instead.
        /// </summary>
        private readonly AccessControlServiceImplementation _accessControlServiceImplementation;

        /// <summary>
        /// Checks the current service identity for every request in ValidateUserId; it is never
        /// reassigned, which matters because the single instance serves calls in parallel.
        /// </summary>
        private readonly CredentialValidation _credentialValidation;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlCommandCredentials"/> class.
        /// </summary>
        /// <param name="accessControlServiceImplementation">The access control service implementation.</param>
        /// <param name="credentialValidation">The credential validation.</param>
        /// <param name="accessControlCredentialValidation">The access control credential validation.</param>
        /// <param name="sessionCacheManager">The session cache manager.</param>
        public AccessControlCommandCredentials(AccessControlServiceImplementation accessControlServiceImplementation, CredentialValidation credentialValidation, AccessControlCredentialValidation accessControlCredentialValidation, ISessionCacheManager sessionCacheManager)
            : base(accessControlCredentialValidation, sessionCacheManager)
        {
            // Both dependencies are stored as given, with no null check here, so a null argument
            // only fails later when a request uses it.
            _accessControlServiceImplementation = accessControlServiceImplementation;
            _credentialValidation = credentialValidation;
        }

        #region IControlCommandCredentials.

        /// <summary>
        /// Returns true and a user id carrying the caller's address when validation succeeds;
        /// otherwise it returns false and sets userId to null, and callers turn that into an
        /// authentication fault.
        /// </summary>
        private bool ValidateUserId(out UserId userId)
        {
            // Validation works on the identity WCF attached to the current call, not on anything
            // in the request parameters, so the method is only meaningful inside a service
            // operation.
            userId = _credentialValidation.Validate(UserId.CurrentServiceIdentityUserId);
            if (userId != null)
            {
                // The address is stamped on the user id before it is handed on, so the ids built
                // from it by GetResultingUserIds carry the client's address.
                userId.Location = GetIPAddress();

                return true;
            }

            return false;
        }


        /// <summary>
        /// Runs the checks shared by all credential-based operations and invokes func only once
        /// they pass; any exception, including the faults raised here, goes to one of the two
        /// handlers and is rethrown as the exception they return.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private TResp CallWithUserValidation<TParams, TResp>(TParams parameters, string methodName, Func<UserId[], TParams, TResp> func)
        {
            try
            {
                // Counted before any check, so rejected calls also add to the requests-per-second
                // counter.
                PerformanceCounters.AccessControlRequestsPerSec.Increment();

                // A null request never reaches validation; for example, GetStates(null) counts one
                // request and then raises "GetStates: Invalid input parameters".
                if (parameters != null)
                {
                    if (ValidateUserId(out UserId uid))
                    {
                        // The delegate gets the expanded user id array and the same parameters
                        // object; some operations use the array and others ignore it, but all
                        // still require a valid caller.
                        return func(GetResultingUserIds(uid), parameters);
                    }

                    // Raised inside the try block, so it is caught below and passed through the
                    // matching handler rather than escaping directly.
                    throw new InvalidAuthenticationCommandFaultException();
                }

                // methodName is only used here, to prefix the fault message; the Begin methods
                // pass a literal operation name without the "Begin" prefix.
                throw new CommonCommandFaultException(string.Format(CultureInfo.InvariantCulture, "{0}: Invalid input parameters", methodName));
            }
            catch (CommonCommandFaultException e)
            {
                // Faults that derive from CommonCommandFaultException are converted by the
                // access-control handler, and the converted exception is what the client sees.
                throw HandleAccessControlException(e);
            }
            catch (Exception e)
            {
                // Any other exception, including ones from the delegate or the database layer,
                // goes through the generic handler.
                throw HandleUnknownException(e);
            }
        }
        
        /// <summary>
        /// This is the shape used by most operations below: the lambda ignores userIds and forwards
        /// only the parameters, so the check protects access but does not scope the result per
        /// user.
        /// </summary>
        public GetAccessControlPluginsResp GetAccessControlPlugins(GetAccessControlPluginsParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(GetAccessControlPlugins), (UserId[] userIds, GetAccessControlPluginsParams p) =>
                AccessControlServiceImplementation.GetAccessControlPlugins(p)
            );
        }

        public GetAccessControlPluginIconsResp GetAccessControlPluginIcons(GetAccessControlPluginIconsParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(GetAccessControlPluginIcons), (UserId[] userIds, GetAccessControlPluginIconsParams p) =>
                AccessControlServiceImplementation.GetAccessControlPluginIcons(p)
            );
        }

        public GetAccessControlPluginCategoriesResp GetAccessControlPluginCategories(GetAccessControlPluginCategoriesParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(GetAccessControlPluginCategories), (UserId[] userIds, GetAccessControlPluginCategoriesParams p) =>
                AccessControlServiceImplementation.GetAccessControlPluginCategories(p)
            );
        }

        public ValidateAccessControlSystemPropertiesResp ValidateAccessControlSystemProperties(ValidateAccessControlSystemPropertiesParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(ValidateAccessControlSystemProperties), (UserId[] userIds, ValidateAccessControlSystemPropertiesParams p) =>
                AccessControlServiceImplementation.ValidateAccessControlSystemProperties(p)
            );
        }

        public GetAccessControlSystemsResp GetAccessControlSystems(GetAccessControlSystemsParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(GetAccessControlSystems), (UserId[] userIds, GetAccessControlSystemsParams p) =>
                AccessControlServiceImplementation.GetAccessControlSystems(p)
            );
        }

        public CreateAccessControlSystemResp CreateAccessControlSystem(CreateAccessControlSystemParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(CreateAccessControlSystem), (UserId[] userIds, CreateAccessControlSystemParams p) =>
                 AccessControlServiceImplementation.CreateAccessControlSystem(p)
            );
        }

        public DeleteAccessControlSystemResp DeleteAccessControlSystem(DeleteAccessControlSystemParams parameters)
        {
            // Deleting a system forwards the resolved user ids, so the implementation can act for
            // the specific caller.
            return CallWithUserValidation(parameters, nameof(DeleteAccessControlSystem), (UserId[] userIds, DeleteAccessControlSystemParams p) =>
                AccessControlServiceImplementation.DeleteAccessControlSystem(userIds, p)
            );
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public GetAccessControlSystemConfigurationResp GetAccessControlSystemConfiguration(GetAccessControlSystemConfigurationParams parameters)
        {
            // Reading the configuration forwards userIds, unlike the plain listing of systems; the
            // suppression attribute covers the parameter, which CallWithUserValidation checks for
            // null.
            return CallWithUserValidation(parameters, nameof(GetAccessControlSystemConfiguration), (UserId[] userIds, GetAccessControlSystemConfigurationParams p) =>
                AccessControlServiceImplementation.GetAccessControlSystemConfiguration(userIds, p)
            );
        }

        public SetAccessControlSystemConfigurationResp SetAccessControlSystemConfiguration(SetAccessControlSystemConfigurationParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(SetAccessControlSystemConfiguration), (UserId[] userIds, SetAccessControlSystemConfigurationParams p) =>
                AccessControlServiceImplementation.SetAccessControlSystemConfiguration(userIds, p)
            );
        }

        public StartFetchAccessControlSystemConfigurationResp StartFetchAccessControlSystemConfiguration(StartFetchAccessControlSystemConfigurationParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(StartFetchAccessControlSystemConfiguration), (UserId[] userIds, StartFetchAccessControlSystemConfigurationParams p) =>
                AccessControlServiceImplementation.StartFetchAccessControlSystemConfiguration(p)
            );
        }

        public CancelFetchAccessControlSystemConfigurationResp CancelFetchAccessControlSystemConfiguration(CancelFetchAccessControlSystemConfigurationParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(CancelFetchAccessControlSystemConfiguration), (UserId[] userIds, CancelFetchAccessControlSystemConfigurationParams p) =>
                AccessControlServiceImplementation.CancelFetchAccessControlSystemConfiguration(p)
            );
        }

        public GetCredentialHoldersResp GetCredentialHolders(GetCredentialHoldersParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(GetCredentialHolders), (UserId[] userIds, GetCredentialHoldersParams p) =>
                AccessControlServiceImplementation.GetCredentialHolders(p)
            );
        }

        public SetCredentialHolderImageResp SetCredentialHolderImage(SetCredentialHolderImageParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(SetCredentialHolderImage), (UserId[] userIds, SetCredentialHolderImageParams p) =>
                AccessControlServiceImplementation.SetCredentialHolderImage(p)
            );
        }

        public SearchCredentialHoldersResp SearchCredentialHolders(SearchCredentialHoldersParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(SearchCredentialHolders), (UserId[] userIds, SearchCredentialHoldersParams p) =>
                AccessControlServiceImplementation.SearchCredentialHolders(p)
            );
        }

        public GetStatesResp GetStates(GetStatesParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(GetStates), (UserId[] userIds, GetStatesParams p) =>
                AccessControlServiceImplementation.GetStates(p)
            );
        }

        public ExecuteCommandResp ExecuteCommand(ExecuteCommandParams parameters)
        {
            // Command execution receives the caller's user ids along with the command parameters.
            return CallWithUserValidation(parameters, nameof(ExecuteCommand), (UserId[] userIds, ExecuteCommandParams p) =>
                AccessControlServiceImplementation.ExecuteCommand(userIds, p)
            );
        }

        public GetGlobalSettingsResp GetGlobalSettings(GetGlobalSettingsParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(GetGlobalSettings), (UserId[] userIds, GetGlobalSettingsParams p) =>
                AccessControlServiceImplementation.GetGlobalSettings(p)
            );
        }

        public SetGlobalSettingsResp SetGlobalSettings(SetGlobalSettingsParams parameters)
        {
            // Writing global settings forwards userIds, while GetGlobalSettings above passes only
            // the parameters.
            return CallWithUserValidation(parameters, nameof(SetGlobalSettings), (UserId[] userIds, SetGlobalSettingsParams p) =>
                AccessControlServiceImplementation.SetGlobalSettings(userIds, p)
            );
        }

        public GetUserDefinedCategoriesResp GetUserDefinedCategories(GetUserDefinedCategoriesParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(GetUserDefinedCategories), (UserId[] userIds, GetUserDefinedCategoriesParams p) =>
                AccessControlServiceImplementation.GetUserDefinedCategories(p)
            );
        }

        public SetUserDefinedCategoriesResp SetUserDefinedCategories(SetUserDefinedCategoriesParams parameters)
        {
            // This operation goes through the injected _accessControlServiceImplementation field
            // instead of the AccessControlServiceImplementation name used elsewhere.
            return CallWithUserValidation(parameters, nameof(SetUserDefinedCategories), (UserId[] userIds, SetUserDefinedCategoriesParams p) =>
                _accessControlServiceImplementation.SetUserDefinedCategories(userIds, p)
            );
        }

        /// <summary>
        /// Repeats the CallWithUserValidation steps inline because it needs the session manager,
        /// the session id and the base class's credential validator instead of the resolved user
        /// ids.
        /// </summary>
        public ValidateUserCredentialsResp ValidateUserCredentials(ValidateUserCredentialsParams parameters)
        {
            try
            {
                PerformanceCounters.AccessControlRequestsPerSec.Increment();

                if (parameters != null)
                {
                    // The validated user id is discarded; only the success of the check matters
                    // here.
                    if (ValidateUserId(out UserId _))
                    {
                        // Passes the base class's credential validator, the session cache and the
                        // current session id, plus a fixed true flag, to the implementation that
                        // checks the credentials in the request.
                        return AccessControlServiceImplementation.ValidateUserCredentials(AccessControlCredentialValidation, parameters, SessionCacheManager, ExtractSessionId(), true);
                    }

                    throw new InvalidAuthenticationCommandFaultException();
                }

                // A fixed message is used here; it reads the same as the one
                // CallWithUserValidation would build.
                throw new CommonCommandFaultException("ValidateUserCredentials: Invalid input parameters");
            }
            catch (CommonCommandFaultException e)
            {
                throw HandleAccessControlException(e);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }
        #region GetAccessControlEvents

        /// <summary>
        /// Validation and the null check happen synchronously in this call; if they fail the fault
        /// is thrown here and no IAsyncResult is returned, so the End method is never reached.
        /// </summary>
        public IAsyncResult BeginGetAccessControlEvents(GetAccessControlEventsParams parameters, AsyncCallback callback, object asyncState)
        {
            // The search filter is built from the request's search id, group, ordering and paging,
            // and the user ids are passed to the database query; ToAsync adapts the result to the
            // callback and state WCF supplied.
            return CallWithUserValidation(parameters, "GetAccessControlEvents", (UserId[] userIds, GetAccessControlEventsParams p) =>
                DB.AccessControlDBManager.GetAccessControlEventLines(new DB.Search.SearchFilter(p.SearchId, p.SearchGroup, p.SearchOrders, p.Page, p.PageSize), userIds).ToAsync(callback, asyncState)
            );
        }

        /// <summary>
        /// Must receive the IAsyncResult returned by the matching Begin call.
        /// </summary>
        public GetAccessControlEventsResp EndGetAccessControlEvents(IAsyncResult result)
        {
            // The cast only succeeds if ToAsync returned a Task of exactly this tuple type;
            // reading Result waits for completion and rethrows any task failure inside an
            // AggregateException, outside the fault handlers used by Begin.
            var task = (System.Threading.Tasks.Task<Tuple<AccessControlEventLine[], Guid>>)result;

            // Item1 holds the event lines and Item2 the search id, which a client can send back to
            // continue the same search.
            return new GetAccessControlEventsResp
            {
                Result = task.Result.Item1,
                SearchId = task.Result.Item2
            };
        }

        #endregion GetAccessControlEvents

        #region GetAccessControlEventsWithDowntimes

        /// <summary>
        /// Same flow as BeginGetAccessControlEvents, but the query also takes the request's Ids and
        /// Start/End range to collect downtime data.
        /// </summary>
        public IAsyncResult BeginGetAccessControlEventsWithDowntimes(GetAccessControlEventsWithDowntimesParams parameters, AsyncCallback callback, object asyncState)
        {
            return CallWithUserValidation(parameters, "GetAccessControlEventsWithDowntimes", (UserId[] userIds, GetAccessControlEventsWithDowntimesParams p) =>
            {
                var filter = new DB.Search.SearchFilter(p.SearchId, p.SearchGroup, p.SearchOrders, p.Page, p.PageSize);

                // Ids, Start and End are passed unchanged to the database layer; no range check is
                // done here.
                return DB.AccessControlDBManager.GetAccessControlEventLinesWithDowntimes(filter, userIds, p.Ids, p.Start, p.End).ToAsync(callback, asyncState);
            });
        }

        public GetAccessControlEventsWithDowntimesResp EndGetAccessControlEventsWithDowntimes(IAsyncResult result)
        {
            // The result nests the usual lines-and-search-id pair as Item1 and the downtime array
            // as Item2, so unpacking goes two levels deep.
            var task = (System.Threading.Tasks.Task<Tuple<Tuple<AccessControlEventLine[], Guid>, AccessControlDowntimeData[]>>)result;

            return new GetAccessControlEventsWithDowntimesResp
            {
                Result = task.Result.Item1.Item1,
                SearchId = task.Result.Item1.Item2,
                DowntimeData = task.Result.Item2
            };
        }

        #endregion GetAccessControlEventsWithDowntimes

        #region GetAccessControlEventPage

        /// <summary>
        /// Fetches one page of a search through GetAccessControlEventLinePage, using the same
        /// filter fields and user ids as the full event query.
        /// </summary>
        public IAsyncResult BeginGetAccessControlEventPage(GetAccessControlEventPageParams parameters, AsyncCallback callback, object asyncState)
        {
            return CallWithUserValidation(parameters, "GetAccessControlEventPage", (UserId[] userIds, GetAccessControlEventPageParams p) =>
            {
                var filter = new DB.Search.SearchFilter(p.SearchId, p.SearchGroup, p.SearchOrders, p.Page, p.PageSize);

                return DB.AccessControlDBManager.GetAccessControlEventLinePage(filter, userIds).ToAsync(callback, asyncState);
            });
        }

        public GetAccessControlEventPageResp EndGetAccessControlEventPage(IAsyncResult result)
        {
            var task = (System.Threading.Tasks.Task<Tuple<AccessControlEventLine[], Guid>>)result;

            return new GetAccessControlEventPageResp
            {
                Result = task.Result.Item1,
                SearchId = task.Result.Item2
            };
        }

        #endregion GetAccessControlEventPage

        #region GetAccessControlEventPageWithDowntimes

        /// <summary>
        /// Combines the page query with the downtime lookup; its End method unpacks the same nested
        /// tuple as the downtime variant above.
        /// </summary>
        public IAsyncResult BeginGetAccessControlEventPageWithDowntimes(GetAccessControlEventPageWithDowntimesParams parameters, AsyncCallback callback, object asyncState)
        {
            return CallWithUserValidation(parameters, "GetAccessControlEventPageWithDowntimes", (UserId[] userIds, GetAccessControlEventPageWithDowntimesParams p) =>
            {
                var filter = new DB.Search.SearchFilter(p.SearchId, p.SearchGroup, p.SearchOrders, p.Page, p.PageSize);

                return DB.AccessControlDBManager.GetAccessControlEventLinePageWithDowntimes(filter, userIds, p.Ids, p.Start, p.End).ToAsync(callback, asyncState);
            });
        }

        public GetAccessControlEventPageWithDowntimesResp EndGetAccessControlEventPageWithDowntimes(IAsyncResult result)
        {
            var task = (System.Threading.Tasks.Task<Tuple<Tuple<AccessControlEventLine[], Guid>, AccessControlDowntimeData[]>>)result;

            return new GetAccessControlEventPageWithDowntimesResp
            {
                Result = task.Result.Item1.Item1,
                SearchId = task.Result.Item1.Item2,
                DowntimeData = task.Result.Item2
            };
        }

        #endregion GetAccessControlEventPageWithDowntimes

        /// <summary>
        /// Returns a count instead of event lines but still builds the full filter, including Page
        /// and PageSize.
        /// </summary>
        public IAsyncResult BeginGetAccessControlEventCount(GetAccessControlEventCountParams parameters, AsyncCallback callback, object asyncState)
        {
            return CallWithUserValidation(parameters, "GetAccessControlEventCount", (UserId[] userIds, GetAccessControlEventCountParams p) =>
            {
                var filter = new DB.Search.SearchFilter(p.SearchId, p.SearchGroup, p.SearchOrders, p.Page, p.PageSize);

                return DB.AccessControlDBManager.GetAccessControlEventLineCount(filter, userIds).ToAsync(callback, asyncState);
            });
        }

        public GetAccessControlEventCountResp EndGetAccessControlEventCount(IAsyncResult result)
        {
            // Item1 is the count as an int and Item2 the search id; a different task type here
            // would make the cast throw.
            var task = (System.Threading.Tasks.Task<Tuple<int, Guid>>)result;

            return new GetAccessControlEventCountResp
            {
                Result = task.Result.Item1,
                SearchId = task.Result.Item2
            };
        }

        /// <summary>
        /// A plain synchronous call, validated like the others; only the parameters are forwarded,
        /// not the user ids.
        /// </summary>
        public GetDowntimesResp GetDowntimes(GetDowntimesParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(GetDowntimes), (UserId[] userIds, GetDowntimesParams p) =>
                AccessControlServiceImplementation.GetDowntimes(p)
            );
        }


        #endregion IControlCommandCredentials.
    }
}
