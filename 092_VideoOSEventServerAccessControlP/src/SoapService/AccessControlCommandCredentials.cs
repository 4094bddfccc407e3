/*
 * Exposes the access control commands of a single-instance WCF service, validating the calling
 * user before any work runs. Nearly every operation goes through CallWithUserValidation. It counts
 * the request, rejects null parameters, resolves the caller and the user ids derived from them,
 * then runs a per-operation lambda. Failures are turned into faults by the base-class handlers.
 * Event queries use Begin/End pairs: Begin wraps a repository task with ToAsync, and End casts the
 * IAsyncResult back to that task and reads its tuple into the response. ValidateUserCredentials
 * follows the same steps inline so it can pass session state.
 */
namespace VideoOS.EventServer.AccessControl.Plugin.SoapService
{
    using System;
    using System.Linq;
    using System.ServiceModel;
    using VideoOS.EventServer.Common.Domain;
    using VideoOS.EventServer.Common.Domain.Communication;
    using VideoOS.EventServer.Common.Domain.Diagnostics;
    using VideoOS.EventServer.Common.Domain.UserValidation;
    using VideoOS.EventServer.Common.Infrastructure.Session;
    using VideoOS.EventServer.Common.SoapApi;
    using Domain.Repository;
    using Shared;
    using VideoOS.EventServer.Utils;
    using WebServiceCommandFaultException = VideoOS.EventServer.Shared.WebServiceCommandFaultException;
    using Microsoft.Extensions.Logging;
    using Platform.AccessControl.Internal.Data;
    using VideoOS.Common.UserAuthentication;

    /// <summary>
    /// With InstanceContextMode.Single and ConcurrencyMode.Multiple, one instance serves every call
    /// on many threads at once, so all state here is readonly and set only in the constructor.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple,
        UseSynchronizationContext = false)]
    internal sealed class AccessControlCommandCredentials : AccessControlCommandBase, IAccessControlCommandCredentials
    {
        /// <summary>
        /// Only GetAccessControlSystemConfiguration, SetUserDefinedCategories and
        /// ValidateUserCredentials call through this instance; the other handlers call
        /// AccessControlServiceImplementation members directly.
        /// </summary>
        private readonly AccessControlServiceImplementation _accessControlServiceImplementation;
        /// <summary>
        /// Resolves the caller for every operation; Validate returning null means the caller is
        /// rejected.
        /// </summary>
        private readonly CredentialValidation _credentialValidation;
        /// <summary>
        /// Supplies the event lines, pages and counts for the Begin methods, each returned as a
        /// task that the matching End method unwraps.
        /// </summary>
        private readonly IAccessControlEventRepository _accessControlEventRepository;
        /// <summary>
        /// Read only by GetDowntimes; the WithDowntimes event queries get their downtime data from
        /// the event repository instead.
        /// </summary>
        private readonly IDowntimesRepository _downtimesRepository;
        /// <summary>
        /// Incremented once per incoming call before any check, so rejected and malformed requests
        /// are counted too.
        /// </summary>
        private readonly IPerformanceCounter _accessControlRequestsPerSec;

        /// <summary>
        /// The credential validation, session cache and logger go to the base class, which owns
        /// them; the differently spelled counter parameter is stored in
        /// _accessControlRequestsPerSec.
        /// </summary>
        public AccessControlCommandCredentials(AccessControlServiceImplementation accessControlServiceImplementation,
            CredentialValidation credentialValidation,
            AccessControlCredentialValidation accessControlCredentialValidation,
            ISessionCacheManager sessionCacheManager,
            IAccessControlEventRepository accessControlEventRepository,
            IDowntimesRepository downtimesRepository,
            IPerformanceCounter accessControlRequesrsPerSec,
            ILogger logger)
            : base(accessControlCredentialValidation, sessionCacheManager, logger)
        {
            _accessControlServiceImplementation = accessControlServiceImplementation;
            _credentialValidation = credentialValidation;
            _accessControlEventRepository = accessControlEventRepository;
            _downtimesRepository = downtimesRepository;
            _accessControlRequestsPerSec = accessControlRequesrsPerSec;
        }

        /// <summary>
        /// Returns true and the resolved user when validation succeeds; otherwise it returns false
        /// and the out value is null.
        /// </summary>
        private bool ValidateUserId(out IUser user)
        {
            user = _credentialValidation.Validate();
            if (user != null)
            {
                // Stamps the caller's IP address onto the user before any handler sees it, so
                // downstream code can read Location.
                user.Location = GetIPAddress();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Shared wrapper for the synchronous operations and the Begin methods. The checks run in a
        /// fixed order: count, null check, user validation, then func with the derived user ids,
        /// the user and the parameters. Because func runs inside the try, anything it throws
        /// synchronously also reaches the two handlers. For Begin methods, func only starts a task,
        /// so a failure inside that task surfaces later, when the End method reads Result. Example:
        /// GetStates(null) throws a CommonCommandFaultException with the message "GetStates:
        /// Invalid input parameters".
        /// </summary>
        private TResp CallWithUserValidation<TParams, TResp>(TParams parameters, string methodName, Func<IUser[], IUser, TParams, TResp> func)
        {
            try
            {
                _accessControlRequestsPerSec.Increment();

                // Null parameters are rejected before validation, so a null request is never
                // authenticated.
                if (parameters != null)
                {
                    if (ValidateUserId(out var user))
                    {
                        // GetResultingUserIds expands the validated user into the id array handed
                        // to func. Handlers that filter or authorize by user take it as their
                        // first argument.
                        return func(GetResultingUserIds(user), user, parameters);
                    }

                    // Reached only when the parameters are present but Validate returned null.
                    throw new WebServiceCommandFaultException.InvalidAuthenticationCommandFaultException();
                }
                throw new WebServiceCommandFaultException.CommonCommandFaultException($"{methodName}: Invalid input parameters");
            }
            catch (WebServiceCommandFaultException.CommonCommandFaultException e)
            {
                // Command faults are passed to HandleAccessControlException, and its result is
                // rethrown.
                throw HandleAccessControlException(e);
            }
            catch (Exception e)
            {
                // Any other exception, including those from inside func, goes through
                // HandleUnknownException.
                throw HandleUnknownException(e);
            }
        }

        #region Region for SoapMethod IAccessControlCommandCredentials
        /// <summary>
        /// Like most operations in this region, the handler ignores the user id array and the user,
        /// so any validated caller gets the same result.
        /// </summary>
        public GetAccessControlPluginsResp GetAccessControlPlugins(GetAccessControlPluginsParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(GetAccessControlPlugins), (users, vmsUser, p) =>
            {
                return AccessControlServiceImplementation.GetAccessControlPlugins(p);
            });
        }

        public GetAccessControlPluginIconsResp GetAccessControlPluginIcons(GetAccessControlPluginIconsParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(GetAccessControlPluginIcons), (users, vmsUser, p) =>
            {
                return AccessControlServiceImplementation.GetAccessControlPluginIcons(p);
            });
        }

        public GetAccessControlPluginCategoriesResp GetAccessControlPluginCategories(GetAccessControlPluginCategoriesParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(GetAccessControlPluginCategories), (users, vmsUser, p) =>
            {
                return AccessControlServiceImplementation.GetAccessControlPluginCategories(p);
            });
        }

        public ValidateAccessControlSystemPropertiesResp ValidateAccessControlSystemProperties(ValidateAccessControlSystemPropertiesParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(ValidateAccessControlSystemProperties), (users, vmsUser, p) =>
            {
                return AccessControlServiceImplementation.ValidateAccessControlSystemProperties(p);
            });
        }

        public GetAccessControlSystemsResp GetAccessControlSystems(GetAccessControlSystemsParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(GetAccessControlSystems), (users, vmsUser, p) =>
            {
                return AccessControlServiceImplementation.GetAccessControlSystems(p);
            });
        }

        public CreateAccessControlSystemResp CreateAccessControlSystem(CreateAccessControlSystemParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(CreateAccessControlSystem), (users, vmsUser, p) =>
            {
                return AccessControlServiceImplementation.CreateAccessControlSystem(p);
            });
        }

        /// <summary>
        /// Passes the user ids to the implementation, as the configuration, command, settings and
        /// unit-position operations below also do.
        /// </summary>
        public DeleteAccessControlSystemResp DeleteAccessControlSystem(DeleteAccessControlSystemParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(DeleteAccessControlSystem), (users, vmsUser, p) =>
            {
                return AccessControlServiceImplementation.DeleteAccessControlSystem(users, p);
            });
        }

        public GetAccessControlSystemConfigurationResp GetAccessControlSystemConfiguration(GetAccessControlSystemConfigurationParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(GetAccessControlSystemConfiguration), (users, vmsUser, p) =>
            {
                // Calls through the injected instance, not the AccessControlServiceImplementation
                // member most other handlers use.
                return _accessControlServiceImplementation.GetAccessControlSystemConfiguration(users, p);
            });
        }

        public SetAccessControlSystemConfigurationResp SetAccessControlSystemConfiguration(SetAccessControlSystemConfigurationParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(SetAccessControlSystemConfiguration), (users, vmsUser, p) =>
            {
                return AccessControlServiceImplementation.SetAccessControlSystemConfiguration(users, p);
            });
        }

        public StartFetchAccessControlSystemConfigurationResp StartFetchAccessControlSystemConfiguration(StartFetchAccessControlSystemConfigurationParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(StartFetchAccessControlSystemConfiguration), (users, vmsUser, p) =>
            {
                return AccessControlServiceImplementation.StartFetchAccessControlSystemConfiguration(p);
            });
        }

        public CancelFetchAccessControlSystemConfigurationResp CancelFetchAccessControlSystemConfiguration(CancelFetchAccessControlSystemConfigurationParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(CancelFetchAccessControlSystemConfiguration), (users, vmsUser, p) =>
            {
                return AccessControlServiceImplementation.CancelFetchAccessControlSystemConfiguration(p);
            });
        }

        public GetCredentialHoldersResp GetCredentialHolders(GetCredentialHoldersParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(GetCredentialHolders), (users, vmsUser, p) =>
            {
                return AccessControlServiceImplementation.GetCredentialHolders(p);
            });
        }

        public SetCredentialHolderImageResp SetCredentialHolderImage(SetCredentialHolderImageParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(SetCredentialHolderImage), (users, vmsUser, p) =>
            {
                return AccessControlServiceImplementation.SetCredentialHolderImage(p);
            });
        }

        public SearchCredentialHoldersResp SearchCredentialHolders(SearchCredentialHoldersParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(SearchCredentialHolders), (users, vmsUser, p) =>
            {
                return AccessControlServiceImplementation.SearchCredentialHolders(p);
            });
        }

        public GetStatesResp GetStates(GetStatesParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(GetStates), (users, vmsUser, p) =>
            {
                return AccessControlServiceImplementation.GetStates(p);
            });
        }

        public ExecuteCommandResp ExecuteCommand(ExecuteCommandParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(ExecuteCommand), (users, vmsUser, p) =>
            {
                return AccessControlServiceImplementation.ExecuteCommand(users, p);
            });
        }

        public GetGlobalSettingsResp GetGlobalSettings(GetGlobalSettingsParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(GetGlobalSettings), (users, vmsUser, p) =>
            {
                return AccessControlServiceImplementation.GetGlobalSettings(p);
            });
        }

        public SetGlobalSettingsResp SetGlobalSettings(SetGlobalSettingsParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(SetGlobalSettings), (users, vmsUser, p) =>
            {
                return AccessControlServiceImplementation.SetGlobalSettings(users, p);
            });
        }

        public GetUserDefinedCategoriesResp GetUserDefinedCategories(GetUserDefinedCategoriesParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(GetUserDefinedCategories), (users, vmsUser, p) =>
            {
                return AccessControlServiceImplementation.GetUserDefinedCategories(p);
            });
        }

        public SetUserDefinedCategoriesResp SetUserDefinedCategories(SetUserDefinedCategoriesParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(SetUserDefinedCategories), (users, vmsUser, p) =>
            {
                return _accessControlServiceImplementation.SetUserDefinedCategories(users, p);
            });
        }

        /// <summary>
        /// Written out instead of using CallWithUserValidation because it needs base-class session
        /// state, not the user ids. The resolved user is discarded and GetResultingUserIds is never
        /// called. The null check, fault messages and exception handling mirror the wrapper.
        /// </summary>
        public ValidateUserCredentialsResp ValidateUserCredentials(ValidateUserCredentialsParams parameters)
        {
            try
            {
                _accessControlRequestsPerSec.Increment();

                if (parameters != null)
                {
                    if (ValidateUserId(out _))
                    {
                        // Hands over the base class's credential validation and session cache with
                        // the session id extracted from the current call, plus a fixed true flag.
                        return _accessControlServiceImplementation.ValidateUserCredentials(AccessControlCredentialValidation, parameters, SessionCacheManager, ExtractSessionId(), true);
                    }
                    throw new WebServiceCommandFaultException.InvalidAuthenticationCommandFaultException();
                }
                throw new WebServiceCommandFaultException.CommonCommandFaultException("ValidateUserCredentials: Invalid input parameters");
            }
            catch (WebServiceCommandFaultException.CommonCommandFaultException e)
            {
                throw HandleAccessControlException(e);
            }
            catch (Exception e)
            {
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// First half of an asynchronous pair. The operation name is a literal because no member
        /// named GetAccessControlEvents exists for nameof; it is used only in the
        /// invalid-parameters message.
        /// </summary>
        public IAsyncResult BeginGetAccessControlEvents(GetAccessControlEventsParams parameters, AsyncCallback callback, object asyncState)
        {
            return CallWithUserValidation(parameters, "GetAccessControlEvents", (users, vmsUser, p) =>
            {
                // The search filter carries the search id, group, orders and paging from the
                // request. The user ids and the user's IsAdministrator flag scope the results, and
                // the last argument is always false here.
                return _accessControlEventRepository.GetAccessControlEventLines(new SearchFilter(p.SearchId, p.SearchGroup, p.SearchOrders, p.Page, p.PageSize),
                                                                     users, vmsUser.IsAdministrator, false).ToAsync(callback, asyncState);
            });
        }

        /// <summary>
        /// The IAsyncResult must be the task ToAsync built in BeginGetAccessControlEvents; the cast
        /// fails for any other object.
        /// </summary>
        public GetAccessControlEventsResp EndGetAccessControlEvents(IAsyncResult result)
        {
            // Reading Result blocks until the task finishes and throws if the task faulted,
            // outside the wrapper's fault handling. Item1 holds the event lines and Item2 the
            // search id.
            var res = ((System.Threading.Tasks.Task<Tuple<AccessControlEventLine[], Guid>>)result);
            return new GetAccessControlEventsResp
            {
                Result = res.Result.Item1,
                SearchId = res.Result.Item2
            };
        }

        /// <summary>
        /// Same as BeginGetAccessControlEvents, but also passes the requested Ids and the Start and
        /// End range so downtime data comes back with the events.
        /// </summary>
        public IAsyncResult BeginGetAccessControlEventsWithDowntimes(GetAccessControlEventsWithDowntimesParams parameters, AsyncCallback callback, object asyncState)
        {
            return CallWithUserValidation(parameters, "GetAccessControlEventsWithDowntimes", (users, vmsUser, p) =>
            {
                var searchFilter = new SearchFilter(p.SearchId, p.SearchGroup, p.SearchOrders, p.Page, p.PageSize);
                // The repository returns a nested tuple: the inner tuple holds the lines and
                // search id, and the outer Item2 holds the downtime array.
                return _accessControlEventRepository.GetAccessControlEventLinesWithDowntimes(searchFilter, p.Ids, p.Start, p.End, users, vmsUser.IsAdministrator, false)
                    .ToAsync(callback, asyncState);
            });
        }

        /// <summary>
        /// The cast type must match the nested tuple produced by
        /// GetAccessControlEventLinesWithDowntimes exactly, or an InvalidCastException is thrown
        /// here.
        /// </summary>
        public GetAccessControlEventsWithDowntimesResp EndGetAccessControlEventsWithDowntimes(IAsyncResult result)
        {
            var res =
                ((System.Threading.Tasks.Task<Tuple<Tuple<AccessControlEventLine[], Guid>, Platform.AccessControl.Internal.Data.AccessControlDowntimeData[]>>)result);
            return new GetAccessControlEventsWithDowntimesResp
            {
                Result = res.Result.Item1.Item1,
                SearchId = res.Result.Item1.Item2,
                DowntimeData = res.Result.Item2
            };
        }

        /// <summary>
        /// Same flow as BeginGetAccessControlEvents, but it calls the repository's page query.
        /// </summary>
        public IAsyncResult BeginGetAccessControlEventPage(GetAccessControlEventPageParams parameters, AsyncCallback callback, object asyncState)
        {
            return CallWithUserValidation(parameters, "GetAccessControlEventPage", (users, vmsUser, p) =>
            {
                var searchFilter = new SearchFilter(p.SearchId, p.SearchGroup, p.SearchOrders, p.Page, p.PageSize);
                return _accessControlEventRepository.GetAccessControlEventLinePage(searchFilter, users, vmsUser.IsAdministrator, false).ToAsync(callback, asyncState);
            });
        }

        /// <summary>
        /// Unwraps the task from BeginGetAccessControlEventPage the same way as
        /// EndGetAccessControlEvents.
        /// </summary>
        public GetAccessControlEventPageResp EndGetAccessControlEventPage(IAsyncResult result)
        {
            var res = ((System.Threading.Tasks.Task<Tuple<AccessControlEventLine[], Guid>>)result);
            return new GetAccessControlEventPageResp
            {
                Result = res.Result.Item1,
                SearchId = res.Result.Item2
            };
        }

        /// <summary>
        /// Page variant of the downtime query: it takes the same Ids and Start/End range and
        /// returns the same nested tuple shape.
        /// </summary>
        public IAsyncResult BeginGetAccessControlEventPageWithDowntimes(GetAccessControlEventPageWithDowntimesParams parameters, AsyncCallback callback, object asyncState)
        {
            return CallWithUserValidation(parameters, "GetAccessControlEventPageWithDowntimes", (users, vmsUser, p) =>
            {
                var searchFilter = new SearchFilter(p.SearchId, p.SearchGroup, p.SearchOrders, p.Page, p.PageSize);
                return _accessControlEventRepository.GetAccessControlEventLinePageWithDowntimes(searchFilter, p.Ids, p.Start, p.End, users, vmsUser.IsAdministrator, false)
                    .ToAsync(callback, asyncState);
            });
        }

        public GetAccessControlEventPageWithDowntimesResp EndGetAccessControlEventPageWithDowntimes(IAsyncResult result)
        {
            var res =
                ((System.Threading.Tasks.Task<Tuple<Tuple<AccessControlEventLine[], Guid>, Platform.AccessControl.Internal.Data.AccessControlDowntimeData[]>>)result);
            return new GetAccessControlEventPageWithDowntimesResp
            {
                Result = res.Result.Item1.Item1,
                SearchId = res.Result.Item1.Item2,
                DowntimeData = res.Result.Item2
            };
        }

        /// <summary>
        /// Counts matching events. The filter is built the same way, with Page and PageSize
        /// included even though only a count is returned.
        /// </summary>
        public IAsyncResult BeginGetAccessControlEventCount(
            GetAccessControlEventCountParams parameters, AsyncCallback callback, object asyncState)
        {
            return CallWithUserValidation(parameters, "GetAccessControlEventCount", (users, vmsUser, p) =>
            {
                var searchFilter = new SearchFilter(p.SearchId, p.SearchGroup, p.SearchOrders, p.Page, p.PageSize);
                return _accessControlEventRepository.GetAccessControlEventLineCount(searchFilter, users, vmsUser.IsAdministrator, false).ToAsync(callback, asyncState);
            });
        }

        /// <summary>
        /// The task yields an int count in Item1 and the search id in Item2.
        /// </summary>
        public GetAccessControlEventCountResp EndGetAccessControlEventCount(IAsyncResult result)
        {
            var res = ((System.Threading.Tasks.Task<Tuple<int, Guid>>)result);
            return new GetAccessControlEventCountResp
            {
                Result = res.Result.Item1,
                SearchId = res.Result.Item2
            };
        }

        /// <summary>
        /// Reads parameters directly; it is the same object as p. The user ids and the user are not
        /// used, so downtime results are not filtered per caller here.
        /// </summary>
        public GetDowntimesResp GetDowntimes(GetDowntimesParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(GetDowntimes), (users, vmsUser, p) =>
            {
                var response = new GetDowntimesResp();
                // ToArray forces the repository sequence into the array that the response carries.
                var downTimes = _downtimesRepository.GetDowntimes(parameters.Ids, parameters.Start, parameters.End).ToArray();
                response.DowntimeData = downTimes;
                return response;
            });
        }

        /// <summary>
        /// Passes the user ids with the requested unit position to the implementation.
        /// </summary>
        public SetAccessControlUnitPositionResp SetAccessControlUnitPosition(SetAccessControlUnitPositionParams parameters)
        {
            return CallWithUserValidation(parameters, nameof(SetAccessControlUnitPosition), (users, vmsUser, p) =>
            {
                return AccessControlServiceImplementation.SetAccessControlUnitPosition(users, p);
            });
        }
        #endregion
    }
}
