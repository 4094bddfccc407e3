namespace VideoOS.EventServer.WebService.AccessControl
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.ServiceModel;
    using VideoOS.Event.Server.AccessControl;
    using VideoOS.Event.Server.DB;
    using VideoOS.Event.Server.DB.Search;
    using VideoOS.Event.Server.Diagnostics;
    using VideoOS.Event.Server.Session;
    using VideoOS.Event.Server.UserValidation;
    using VideoOS.Event.Server.UserValidation.Data;
    using VideoOS.EventServer.Shared;
    using VideoOS.EventServer.UserValidation;
    using VideoOS.EventServer.Utils;
    using VideoOS.Platform.AccessControl.Internal;
    using VideoOS.Platform.AccessControl.Internal.Data;
    using VideoOS.EventServer.AccessControl.Plugin;
    using VideoOS.EventServer.Common.Infrastructure.Session;
    using WebServiceCommandFaultException = VideoOS.EventServer.Shared.WebServiceCommandFaultException;
    #endregion Using Directives

    /// <summary>
    /// Contains implementation of <see cref="IAccessControlCommandToken"/> using string token authentication.
    /// </summary>
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.Single,
        ConcurrencyMode = ConcurrencyMode.Multiple,
        UseSynchronizationContext = false)]
    public class AccessControlCommandToken : AccessControlCommandBase, IAccessControlCommandToken
    {
        /// <summary>
        /// This service is registered as a single instance with ConcurrencyMode.Multiple, so these
        /// fields are shared by all concurrent requests and must stay read-only after construction.
        /// </summary>
        private readonly AccessControlServiceImplementation _accessControlServiceImplementation;
        private readonly TokenValidation _tokenValidation;

        /// <summary>
        /// Constructs a new instance of the <see cref="AccessControlCommandToken" /> class.
        /// </summary>
        /// <param name="accessControlServiceImplementation"><see cref="AccessControlServiceImplementation" /> where command will be forwarded to</param>
        /// <param name="tokenValidation">The token validation.</param>
        /// <param name="accessControlCredentialValidation">The access control credential validation.</param>
        /// <param name="sessionCacheManager">The session cache manager.</param>
        public AccessControlCommandToken(AccessControlServiceImplementation accessControlServiceImplementation, TokenValidation tokenValidation, AccessControlCredentialValidation accessControlCredentialValidation, ISessionCacheManager sessionCacheManager)
            : base(accessControlCredentialValidation, sessionCacheManager)
        {
            _accessControlServiceImplementation = accessControlServiceImplementation;
            _tokenValidation = tokenValidation;
        }

        #region User token validation

        /// <summary>
        /// Validates the token and extracts the user's name.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="userId">The user id.</param>
        /// <returns><c>false</c> if token is invalid.</returns>
        private bool ValidateToken(string token, out UserId userId)
        {
            // Validate returns null for a token it does not accept. Any non-null result is treated
            // as an authenticated user.
            userId = _tokenValidation.Validate(token);
            if (userId != null)
            {
                // The caller's IP address is stamped onto the returned UserId, so the location
                // recorded for the user reflects this request.
                userId.Location = GetIPAddress();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Validates the specified token. Calls given function. Handles exceptions.
        /// </summary>
        /// <typeparam name="TParams">The type of the parameter.</typeparam>
        /// <typeparam name="TResp">The type of the resp.</typeparam>
        /// <param name="token">The token.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="methodName">Name of the method to include in error description.</param>
        /// <param name="func">The function to call.</param>
        /// <returns>Returns the value resulting from calling the given function.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private TResp CallWithUserValidation<TParams, TResp>(string token, TParams parameters, string methodName, Func<UserId[], TParams, TResp> func)
        {
            // Every exception is converted to a fault inside this wrapper, so callers of the
            // service only ever see fault exceptions from the work done here.
            try
            {
                // The counter goes up before validation, so rejected and malformed requests are
                // counted too.
                PerformanceCounters.AccessControlRequestsPerSec.Increment();

                // A null parameter object is rejected before the token is checked. A request with
                // both a bad token and null parameters therefore reports invalid input parameters,
                // not an authentication failure.
                if (parameters != null)
                {
                    UserId userId;
                    if (ValidateToken(token, out userId))
                    {
                        // The caller's UserId is expanded through GetResultingUserIds before it
                        // reaches func. Whether func uses the resulting ids depends on the
                        // operation.
                        return func(GetResultingUserIds(userId), parameters);
                    }
                    // This exception is not a CommonCommandFaultException, so it falls through to
                    // the general catch and goes through HandleUnknownException.
                    throw new WebServiceCommandFaultException.InvalidAuthenticationCommandFaultException();
                }
                // methodName only labels this message. It is not used for dispatch, so it must be
                // kept in step with the public method name by hand.
                throw new WebServiceCommandFaultException.CommonCommandFaultException(String.Format(CultureInfo.InvariantCulture, "{0}: Invalid input parameters", methodName));
            }
            catch (WebServiceCommandFaultException.CommonCommandFaultException exc)
            {
                throw HandleAccessControlException(exc);
            }
            catch (Exception exc)
            {
                throw HandleUnknownException(exc);
            }
        }

        #endregion User token validation

        #region IAccessControlCommandToken Members

        #region Access control system

        /// <summary>
        /// Returns a list of access control plugins.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
        public GetAccessControlPluginsResp GetAccessControlPlugins(string token, GetAccessControlPluginsParams parameters) =>
            CallWithUserValidation(token, parameters, "GetAccessControlPlugins", (userIds, p) => AccessControlServiceImplementation.GetAccessControlPlugins(p));

        /// <summary>
        /// Returns an access control plugin icon corresponding to the request.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
        public GetAccessControlPluginIconsResp GetAccessControlPluginIcons(string token, GetAccessControlPluginIconsParams parameters) =>
            CallWithUserValidation(token, parameters, "GetAccessControlPluginIcons", (userIds, p) => AccessControlServiceImplementation.GetAccessControlPluginIcons(p));

        /// <summary>
        /// Checks access control plugin categories if the XmlAttribute list satisfies one of the categories.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
        public GetAccessControlPluginCategoriesResp GetAccessControlPluginCategories(string token, GetAccessControlPluginCategoriesParams parameters) =>
            CallWithUserValidation(token, parameters, "GetAccessControlPluginCategories", (userIds, p) => AccessControlServiceImplementation.GetAccessControlPluginCategories(p));

        /// <summary>
        /// Returns a list of access control systems based on the request.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
        public GetAccessControlSystemsResp GetAccessControlSystems(string token, GetAccessControlSystemsParams parameters) =>
            CallWithUserValidation(token, parameters, "GetAccessControlSystems", (userIds, p) => AccessControlServiceImplementation.GetAccessControlSystems(p));

        /// <summary>
        /// Validates the parameters. Includes checking XmlAttributes with the corresponding plugin categories and rules.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
        public ValidateAccessControlSystemPropertiesResp ValidateAccessControlSystemProperties(string token, ValidateAccessControlSystemPropertiesParams parameters) =>
            CallWithUserValidation(token, parameters, "ValidateAccessControlSystemProperties", (userIds, p) => AccessControlServiceImplementation.ValidateAccessControlSystemProperties(p));

        /// <summary>
        /// Creates the access control system with the specified parameters
        /// List of entity identifiers returned of new entities to be created if the system is published.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
        public CreateAccessControlSystemResp CreateAccessControlSystem(string token, CreateAccessControlSystemParams parameters) =>
            CallWithUserValidation(token, parameters, "CreateAccessControlSystem", (userIds, p) => AccessControlServiceImplementation.CreateAccessControlSystem(p));

        /// <summary>
        /// Deletes an access control system with the specified id.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
        public DeleteAccessControlSystemResp DeleteAccessControlSystem(string token, DeleteAccessControlSystemParams parameters) =>
            CallWithUserValidation(token, parameters, "DeleteAccessControlSystem", (userIds, p) => AccessControlServiceImplementation.DeleteAccessControlSystem(userIds, p));

        /// <summary>
        /// Returns the entire configuration (entity identifiers) for the specified access control system.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
        public GetAccessControlSystemConfigurationResp GetAccessControlSystemConfiguration(string token, GetAccessControlSystemConfigurationParams parameters) =>
            CallWithUserValidation(token, parameters, "GetAccessControlSystemConfiguration", (userIds, p) => AccessControlServiceImplementation.GetAccessControlSystemConfiguration(userIds, p));

        /// <summary>
        /// Updates the configuration based on new access control entity identifiers for the specified access control system.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
        public SetAccessControlSystemConfigurationResp SetAccessControlSystemConfiguration(string token, SetAccessControlSystemConfigurationParams parameters) =>
            CallWithUserValidation(token, parameters, "SetAccessControlSystemConfiguration", (userIds, p) => AccessControlServiceImplementation.SetAccessControlSystemConfiguration(userIds, p));

        /// <summary>
        /// Starts a process for retrieving new configuration from the access control system.
        /// Raises the AsyncResponse event when done.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
        public StartFetchAccessControlSystemConfigurationResp StartFetchAccessControlSystemConfiguration(string token, StartFetchAccessControlSystemConfigurationParams parameters) =>
            CallWithUserValidation(token, parameters, "StartFetchAccessControlSystemConfiguration", (userIds, p) => AccessControlServiceImplementation.StartFetchAccessControlSystemConfiguration(p));

        /// <summary>
        /// Cancels an access control system's configuration retrieval process.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
        public CancelFetchAccessControlSystemConfigurationResp CancelFetchAccessControlSystemConfiguration(string token, CancelFetchAccessControlSystemConfigurationParams parameters) =>
            CallWithUserValidation(token, parameters, "CancelFetchAccessControlSystemConfiguration", (userIds, p) => AccessControlServiceImplementation.CancelFetchAccessControlSystemConfiguration(p));

        #endregion Access control system

        #region Credential holders

        /// <summary>
        /// Returns a list of credential holders from the specific access control system.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
        public GetCredentialHoldersResp GetCredentialHolders(string token, GetCredentialHoldersParams parameters) =>
            CallWithUserValidation(token, parameters, "GetCredentialHolders", (userIds, p) => AccessControlServiceImplementation.GetCredentialHolders(p));

        /// <summary>
        /// Set credential holder image.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
		public SetCredentialHolderImageResp SetCredentialHolderImage(string token, SetCredentialHolderImageParams parameters) =>
            CallWithUserValidation(token, parameters, "SetCredentialHolderImage", (userIds, p) => AccessControlServiceImplementation.SetCredentialHolderImage(p));

        /// <summary>
        /// Search credential holders.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
		public SearchCredentialHoldersResp SearchCredentialHolders(string token, SearchCredentialHoldersParams parameters) =>
            CallWithUserValidation(token, parameters, "SearchCredentialHolders", (userIds, p) => AccessControlServiceImplementation.SearchCredentialHolders(p));

        #endregion Credential holders

        #region State

        /// <summary>
        /// Returns access control states from entities belonging to the specified access control system.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
        public GetStatesResp GetStates(string token, GetStatesParams parameters) =>
            CallWithUserValidation(token, parameters, "GetStates", (userIds, p) => AccessControlServiceImplementation.GetStates(p));

        #endregion State

        #region Command

        /// <summary>
        /// Executes a command on a specific access control system.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
        public ExecuteCommandResp ExecuteCommand(string token, ExecuteCommandParams parameters) =>
            CallWithUserValidation(token, parameters, "ExecuteCommand", (userIds, p) => AccessControlServiceImplementation.ExecuteCommand(userIds, p));

        #endregion Command

        #region Access control

        /// <summary>
        /// Returns access control global settings.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
        public GetGlobalSettingsResp GetGlobalSettings(string token, GetGlobalSettingsParams parameters) =>
            CallWithUserValidation(token, parameters, "GetGlobalSettings", (userIds, p) => AccessControlServiceImplementation.GetGlobalSettings(p));

        /// <summary>
        /// Sets access control global settings associated based on changed access control entity identifiers.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
        public SetGlobalSettingsResp SetGlobalSettings(string token, SetGlobalSettingsParams parameters) =>
            CallWithUserValidation(token, parameters, "SetGlobalSettings", (userIds, p) => AccessControlServiceImplementation.SetGlobalSettings(userIds, p));

        /// <summary>
        /// Gets user defined access control categories associations with entities. Each category defines what entities that belongs in that category.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
        public GetUserDefinedCategoriesResp GetUserDefinedCategories(string token, GetUserDefinedCategoriesParams parameters) =>
            CallWithUserValidation(token, parameters, "GetUserDefinedCategories", (userIds, p) => AccessControlServiceImplementation.GetUserDefinedCategories(p));

        /// <summary>
        /// Sets user defined access control categories associations with entities. Each category defines what entities that belongs in that category.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
        public SetUserDefinedCategoriesResp SetUserDefinedCategories(string token, SetUserDefinedCategoriesParams parameters) =>
            CallWithUserValidation(token, parameters, "SetUserDefinedCategories", (userIds, p) => _accessControlServiceImplementation.SetUserDefinedCategories(userIds, p));

        /// <summary>
        /// Checks given credentials against the specified access control system.
        /// </summary>
        /// <param name="token">Security token.</param>
        /// <param name="parameters">Request params.</param>
        /// <returns>Response.</returns>
		public ValidateUserCredentialsResp ValidateUserCredentials(string token, ValidateUserCredentialsParams parameters)
		{
			// This method repeats the wrapper logic inline because it passes session state into
			// the validation call, namely the credential validation, the session cache and the
			// session id of this request, none of which the wrapper supplies.
			try
			{
				PerformanceCounters.AccessControlRequestsPerSec.Increment();

				if (parameters != null)
				{
					UserId userId;
					if (ValidateToken(token, out userId))
					{
						// The user ids from the token are not passed on. Only the token's validity
						// gates this call.
						return AccessControlServiceImplementation.ValidateUserCredentials(
							AccessControlCredentialValidation,
							parameters,
							SessionCacheManager,
							ExtractSessionId(),
							true);
					}
					throw new WebServiceCommandFaultException.InvalidAuthenticationCommandFaultException();
				}
				// Null parameters are reported before the token is checked, the same as in
				// CallWithUserValidation.
				throw new WebServiceCommandFaultException.CommonCommandFaultException("ValidateUserCredentials: Invalid input parameters");
			}
			catch (WebServiceCommandFaultException.CommonCommandFaultException exc)
			{
				throw HandleAccessControlException(exc);
			}
			catch (Exception exc)
			{
				throw HandleUnknownException(exc);
			}
		}

		#endregion Access control

		#region Access Control Event

		/// <summary>
		/// Begins to get access control events.
		/// </summary>
		/// <param name="token">Security token.</param>
		/// <param name="parameters">Request params.</param>
		/// <param name="callback">The callback.</param>
		/// <param name="asyncState">State of the async.</param>
		/// <returns>
		/// Response.
		/// </returns>
		public IAsyncResult BeginGetAccessControlEvents(string token, GetAccessControlEventsParams parameters, AsyncCallback callback, object asyncState)
		{
			// Token validation and the null-parameter check run synchronously, before any Task
			// exists. An invalid token therefore fails this Begin call directly, and the callback
			// is never invoked.
			return CallWithUserValidation(
				token, parameters, "GetAccessControlEvents", (userIds, p) =>
				{
					// The search id, group, ordering and paging all come from the request. Passing
					// the search id back in lets a client continue a search that an earlier call
					// started.
					var searchFilter = new SearchFilter(p.SearchId, p.SearchGroup, p.SearchOrders, p.Page, p.PageSize);
					// The user ids go into the database query, so results are scoped to the
					// validated caller. ToAsync adapts the Task so WCF can finish the call through
					// the matching End method.
					return AccessControlDBManager.GetAccessControlEventLines(searchFilter, userIds).ToAsync(callback, asyncState);
				});
		}

		/// <summary>
		/// Completes asynchronous call to GetAccessControlEvents.
		/// </summary>
		/// <param name="result">The async result.</param>
		/// <returns>Result.</returns>
		public GetAccessControlEventsResp EndGetAccessControlEvents(IAsyncResult result)
		{
			// The cast only succeeds because the matching Begin method returned the Task made by
			// ToAsync, so the IAsyncResult is that Task. If the Begin call and this cast disagree
			// on the element type, the cast throws InvalidCastException here, outside any fault
			// handling.
			var search = (System.Threading.Tasks.Task<Tuple<AccessControlEventLine[], Guid>>)result;
			// Reading Result blocks until the search finishes. If the search task faulted, it
			// throws an AggregateException wrapping the original error, not a service fault.
			return
				new GetAccessControlEventsResp
				{
					Result = search.Result.Item1,
					SearchId = search.Result.Item2,
				};
		}
		#endregion

		#region Access Control Event with Downtime Data

		/// <summary>
		/// Begins to get access control events in page with downtime data optionaly included.
		/// </summary>
		/// <param name="token">Security token.</param>
		/// <param name="parameters">Request params.</param>
		/// <param name="callback">The callback.</param>
		/// <param name="asyncState">State of the async.</param>
		/// <returns>Response.</returns>
		public IAsyncResult BeginGetAccessControlEventsWithDowntimes(string token, GetAccessControlEventsWithDowntimesParams parameters, AsyncCallback callback, object asyncState)
		{
			// As with the plain event search, validation failures surface here, not in the End
			// method.
			return CallWithUserValidation(
				token, parameters, "GetAccessControlEventsWithDowntimes", (userIds, p) =>
				{
					var searchFilter = new SearchFilter(p.SearchId, p.SearchGroup, p.SearchOrders, p.Page, p.PageSize);
					// Ids, Start and End select which downtime data to include alongside the event
					// lines.
					return AccessControlDBManager.GetAccessControlEventLinesWithDowntimes(searchFilter, userIds, p.Ids, p.Start, p.End).ToAsync(callback, asyncState);
				});
		}


		/// <summary>
		/// Completes asynchronous call to GetAccessControlEventsWithDowntimes.
		/// </summary>
		/// <param name="result">The async result.</param>
		/// <returns>Result.</returns>
		public GetAccessControlEventsWithDowntimesResp EndGetAccessControlEventsWithDowntimes(IAsyncResult result)
		{
			// The outer tuple's first item is the same (lines, search id) pair that the plain
			// event search returns, and its second item is the downtime array. The cast must match
			// the type produced by GetAccessControlEventLinesWithDowntimes exactly, or it throws
			// InvalidCastException.
			var search = (System.Threading.Tasks.Task<Tuple<Tuple<AccessControlEventLine[], Guid>, VideoOS.Platform.AccessControl.Internal.Data.AccessControlDowntimeData[]>>)result;
			return
				new GetAccessControlEventsWithDowntimesResp
				{
					Result = search.Result.Item1.Item1,
					SearchId = search.Result.Item1.Item2,
					DowntimeData = search.Result.Item2
				};
		}
		#endregion

		#region Access Control Event Page

		/// <summary>
		/// Begins to get access control event page.
		/// </summary>
		/// <param name="token">Security token.</param>
		/// <param name="parameters">Request params.</param>
		/// <param name="callback">The callback.</param>
		/// <param name="asyncState">State of the async.</param>
		/// <returns>Response.</returns>
		public IAsyncResult BeginGetAccessControlEventPage(string token, GetAccessControlEventPageParams parameters, AsyncCallback callback, object asyncState)
		{
			// Paging differs from the event search only in the database call; validation and
			// filter construction are the same.
			return CallWithUserValidation(
				token, parameters, "GetAccessControlEventPage", (userIds, p) =>
				{
					var searchFilter = new SearchFilter(p.SearchId, p.SearchGroup, p.SearchOrders, p.Page, p.PageSize);
					return AccessControlDBManager.GetAccessControlEventLinePage(searchFilter, userIds).ToAsync(callback, asyncState);
				});
		}

		/// <summary>
		/// Completes asynchronous call to GetAccessControlEventPage.
		/// </summary>
		/// <param name="result">The async result.</param>
		/// <returns>Result.</returns>
		public GetAccessControlEventPageResp EndGetAccessControlEventPage(IAsyncResult result)
		{
			// The cast matches the Task returned by BeginGetAccessControlEventPage. Reading Result
			// blocks until the page query completes and rethrows a task failure as
			// AggregateException.
			var search = (System.Threading.Tasks.Task<Tuple<AccessControlEventLine[], Guid>>)result;
			return
				new GetAccessControlEventPageResp
				{
					Result = search.Result.Item1,
					SearchId = search.Result.Item2,
				};
		}
		#endregion

		#region Access Control Event Page with Downtime Data

		/// <summary>
		/// Begins to get access control events in page with downtime data optionaly included.
		/// </summary>
		/// <param name="token">Security token.</param>
		/// <param name="parameters">Request params.</param>
		/// <param name="callback">The callback.</param>
		/// <param name="asyncState">State of the async.</param>
		/// <returns>Response.</returns>
		public IAsyncResult BeginGetAccessControlEventPageWithDowntimes(string token, GetAccessControlEventPageWithDowntimesParams parameters, AsyncCallback callback, object asyncState)
		{
			// Validation failures are thrown from this Begin call, before any async work starts.
			return CallWithUserValidation(
				token, parameters, "GetAccessControlEventPageWithDowntimes", (userIds, p) =>
				{
					var searchFilter = new SearchFilter(p.SearchId, p.SearchGroup, p.SearchOrders, p.Page, p.PageSize);
					return AccessControlDBManager.GetAccessControlEventLinePageWithDowntimes(searchFilter, userIds, p.Ids, p.Start, p.End).ToAsync(callback, asyncState);
				});
		}


		/// <summary>
		/// Completes asynchronous call to GetAccessControlEventPageWithDowntimes.
		/// </summary>
		/// <param name="result">The async result.</param>
		/// <returns>Result.</returns>
		public GetAccessControlEventPageWithDowntimesResp EndGetAccessControlEventPageWithDowntimes(IAsyncResult result)
		{
			// Same nested tuple shape as the events-with-downtimes call: Item1 holds the (lines,
			// search id) pair and Item2 holds the downtime array.
			var search = (System.Threading.Tasks.Task<Tuple<Tuple<AccessControlEventLine[], Guid>, VideoOS.Platform.AccessControl.Internal.Data.AccessControlDowntimeData[]>>)result;
			return
				new GetAccessControlEventPageWithDowntimesResp
				{
					Result = search.Result.Item1.Item1,
					SearchId = search.Result.Item1.Item2,
					DowntimeData = search.Result.Item2
				};
		}
		#endregion

		#region Access Control Event Count

		/// <summary>
		/// Begins an async operation to return the number of events based on a search filter.
		/// </summary>
		/// <param name="token">Security token.</param>
		/// <param name="parameters">Request params.</param>
		/// <param name="callback">The callback.</param>
		/// <param name="asyncState">State of the async.</param>
		/// <returns>Response.</returns>
		public IAsyncResult BeginGetAccessControlEventCount(string token, GetAccessControlEventCountParams parameters, AsyncCallback callback, object asyncState)
		{
			// The count uses the same SearchFilter fields, including Page and PageSize, as the
			// event queries.
			return CallWithUserValidation(
				token, parameters, "GetAccessControlEventCount", (userIds, p) =>
				{
					var searchFilter = new SearchFilter(p.SearchId, p.SearchGroup, p.SearchOrders, p.Page, p.PageSize);
					return AccessControlDBManager.GetAccessControlEventLineCount(searchFilter, userIds).ToAsync(callback, asyncState);
				});
		}

		/// <summary>
		/// Completes the async operation to return the number of events based on a search filter.
		/// </summary>
		/// <param name="result">The async result.</param>
		/// <returns>Result.</returns>
		public GetAccessControlEventCountResp EndGetAccessControlEventCount(IAsyncResult result)
		{
			// Item1 is the event count and Item2 is the search id. This pairing must stay in step
			// with what GetAccessControlEventLineCount produces.
			var search = (System.Threading.Tasks.Task<Tuple<int, Guid>>)result;
			return
				new GetAccessControlEventCountResp
				{
					Result = search.Result.Item1,
					SearchId = search.Result.Item2
				};
		}


		#endregion

		#region Access Control Downtimes

		/// <summary>
		/// Returns downtime data for all downtimes defined by an id and scheduled by period within query range.
		/// </summary>
		/// <param name="token">Security token.</param>
		/// <param name="parameters">Request params.</param>
		/// <returns>Response.</returns>
		public GetDowntimesResp GetDowntimes(string token, GetDowntimesParams parameters) =>
			CallWithUserValidation(token, parameters, "GetDowntimes", (userIds, p) => AccessControlServiceImplementation.GetDowntimes(p));


		#endregion

		#endregion IAccessControlCommandToken Members
	}
}
