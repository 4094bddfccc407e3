/*
 * Holds the state of one management-server request: a process-unique id, the caller's identity,
 * the services and components it uses, and its timing and tracing. The application host creates it
 * and starts its TimeRequest at once. Identity comes from a claims principal found in the WCF
 * security context, the current HttpContext or an HttpRequestMessage, and a system principal
 * borrows the identity of a temporary system context. GetService keeps one service instance per
 * requested type under a lock, and the Create methods build components through the cached
 * GeminiResourceManagerService. Timing is recorded only on the thread that called EnterMethod,
 * until LeaveMethod; EndRequest stops the timer and traces the timings, and Dispose makes later
 * GetService calls throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Server.ConfigurationApi.Query;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// This class implements methods and properties required by request context in order to
	/// to fullfill the Gemini design. Request context is responsible for managing and maintaining 
	/// references to ALL services instantiated on behalf of a request. When request is ended, all
	/// services are unreferenced and put out for garbage collection
	/// </summary>
	internal class GeminiRequestContext : RequestContextBase, IGeminiRequestContext, IDisposable
	{
		/// <summary>
		/// Area and layer names passed to every trace and ETW call made by this class, so they
		/// share one category.
		/// </summary>
		private static readonly string _area = "RequestManagement";
		private static readonly string _layer = "Kernel";

		/// <summary>
		/// Created on the first GetService call and keyed by the exact generic type asked for, so
		/// each service type is resolved once per context.
		/// </summary>
		private System.Collections.Generic.Dictionary<Type, IGeminiServerService> _requestedServices;
		/// <summary>
		/// Guards both the lazy creation of the dictionary and the lookup-then-add step, so
		/// concurrent GetService calls for one type end up with the same instance.
		/// </summary>
		private object _requestedServicesLock = new object();
		private GeminiApplicationHost _applicationHost;

		/// <summary>
		/// Assigned once in the constructor from the static counter and used as the correlation id
		/// in every event TraceRequest writes.
		/// </summary>
		private long _contextId;

		/// <summary>
		/// Readonly and started in the constructor, so ExecutionSpan always has a start point even
		/// when EnterMethod is never called.
		/// </summary>
		private readonly TimeRequest _requestTimer;
		private TraceRequest _requestTracer;
		private LogRequest _requestLogger;

		/// <summary>
		/// Set by EnterMethod. Its InProgress flag lets LeaveMethod emit the stop events only once
		/// per entered method.
		/// </summary>
		private MethodInformation _methodInfo;

		// _methodExecutionThread is initialized in EnterMethod and cleard in LeaveMethod
		// in all other methods we always check that the request context is used by the 
		// same thread that did initialize it.
		private System.Threading.Thread _methodExecutionThread;
		/// <summary>
		/// Threshold in milliseconds. EndRequest traces the timing summary at Error level when the
		/// request took longer than this, so 12000 ms gives an Error entry.
		/// </summary>
		private long executionTimeThreshold = 10000;

		private RequestContextType _requestContextType;
		private IdentityDescriptor _userContext;
		private string _authenticationType;
		private bool _isBasicUser;
		private bool _isExternalUser;

		private string _authenticatedUserSid;
		private string _authenticatedUserName;
		private string _authenticatedUserDomain;
		/// <summary>
		/// DateTime.MinValue means no value is known. Only SetUserUpdatedAt changes it, and only
		/// for a parsable epoch-seconds string.
		/// </summary>
		private DateTime _userUpdatedAtSec = DateTime.MinValue;
		private string _remoteIPAddress;
		private string _remotePort;
		private string _localIPAddress;
		private System.Collections.Generic.Dictionary<string, object> _items;
		/// <summary>
		/// Static, so it is shared by every context in the process. It is only changed through
		/// Interlocked.Increment in the constructor.
		/// </summary>
		private static long s_contextIdCounter = 0L;
		/// <summary>
		/// Set at the end of Dispose. GetService throws and LeaveMethod does nothing once it is
		/// true.
		/// </summary>
		private bool _isDisposed;
		/// <summary>
		/// Each context gets its own cache instance, exposed through the explicit
		/// SecurityObjectMapCache property.
		/// </summary>
		private VideoOS.Management.Server.ConfigurationApi.Security.ISecurityObjectMapCache _securityObjectMapCache = new VideoOS.Management.Server.ConfigurationApi.Security.SecurityObjectMapCache();

		public GeminiApplicationHost ApplicationHost
		{
			get { return _applicationHost; }
		}

		public virtual long ContextId
		{
			get { return _contextId; }
		}

		public bool IsSystemContext
		{
			get { return _requestContextType == RequestContextType.SystemContext; }
		}

		public virtual IdentityDescriptor UserContext
		{
			// Builds a new descriptor from the current AuthenticatedUserSid on every read, so it
			// follows later changes to the SID.
			get { return new IdentityDescriptor(AuthenticatedUserSid); }
			internal set { _userContext = value; }
		}

		public MethodInformation Method
		{
			get { return _methodInfo; }
		}

		public ITimeRequest RequestTimer
		{
			get { return _requestTimer; }
		}

		public ITraceRequest RequestTracer
		{
			get
			{
				// Created lazily. It needs this context to read ContextId and to reach
				// _requestTimer for the enter and leave timings.
				if (_requestTracer == null)
					_requestTracer = new TraceRequest(this);
				return _requestTracer;
			}
		}

		public ILogRequest RequestLogger
		{
			get
			{
				// Created lazily on first use, so requests that never log SQL calls never allocate
				// a LogRequest.
				if (_requestLogger == null)
					_requestLogger = new LogRequest();
				return _requestLogger;
			}
		}

		/// <summary>
		/// Holds the starting CPU reading after EnterMethod and the consumed amount after
		/// LeaveMethod on the same thread; see those methods.
		/// </summary>
		public long CpuCycles { get; private set; }

		public string AuthenticationType
		{
			get { return _authenticationType; }
			// Every assignment recomputes both flags with ordinal, case-sensitive comparison.
			// "pwd" makes a basic user, "external" or the token-exchange grant type makes an
			// external user, and null or any other value clears both.
			set
			{
				_authenticationType = value;
				_isExternalUser = StringComparer.Ordinal.Equals("external", _authenticationType)
					|| StringComparer.Ordinal.Equals("urn:ietf:params:oauth:grant-type:token-exchange", _authenticationType);
				_isBasicUser = StringComparer.Ordinal.Equals("pwd", _authenticationType);
			}
		}

		public string AuthenticatedUserSid
		{
			get { return _authenticatedUserSid; }
			set { _authenticatedUserSid = value; }
		}

		public string AuthenticatedUserName
		{
			get { return _authenticatedUserName; }
			set { _authenticatedUserName = value; }
		}

		public string AuthenticatedUserDomain
		{
			get { return _authenticatedUserDomain; }
			set { _authenticatedUserDomain = value; }
		}

		public bool IsBasicUser
		{
			get { return _isBasicUser; }
		}

		public bool IsExternalVmsUser
		{
			get { return _isExternalUser; }
		}

		/// <summary>
		/// Convenience overload that searches only the WCF security context and
		/// HttpContext.Current, because there is no HTTP message to inspect.
		/// </summary>
		protected void SetAuthenticationPropertiesUsingAccessToken()
		{
			SetAuthenticationPropertiesUsingAccessToken((System.Net.Http.HttpRequestMessage)null);
		}

		/// <summary>
		/// Tries three sources in order and stops at the first that yields a ClaimsPrincipal: the
		/// WCF authorization context's "ClaimsPrincipal" property, the authenticated
		/// HttpContext.Current user, and the user of the "MS_HttpContext" property of httpRequest.
		/// If none yields one, the identity keeps the empty strings set by the constructor.
		/// </summary>
		protected void SetAuthenticationPropertiesUsingAccessToken(System.Net.Http.HttpRequestMessage httpRequest)
		{
			object principalObject = null;
			// The null-conditional chain leaves principalObject null when there is no WCF security
			// context, so a non-WCF request falls through to the HTTP sources.
			System.ServiceModel.ServiceSecurityContext.Current?.AuthorizationContext?.Properties?.TryGetValue("ClaimsPrincipal", out principalObject);
			System.Security.Claims.ClaimsPrincipal principal = principalObject as System.Security.Claims.ClaimsPrincipal;

			// The as-cast gives null for a principal that is not a ClaimsPrincipal, which also
			// lets the next source be tried.
			if (principal == null && System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.User.Identity.IsAuthenticated)
				principal = System.Web.HttpContext.Current.User as System.Security.Claims.ClaimsPrincipal;

			// Only reached for Web API style calls that pass their HttpRequestMessage; the
			// underlying System.Web context is read from the message properties.
			if (principal == null && httpRequest != null)
			{
				System.Web.HttpContextWrapper httpContext = httpRequest.Properties["MS_HttpContext"] as System.Web.HttpContextWrapper;
				System.Security.Claims.ClaimsIdentity identity = httpContext.User.Identity as System.Security.Claims.ClaimsIdentity;
				if (identity != null && identity.IsAuthenticated)
					principal = httpContext.User as System.Security.Claims.ClaimsPrincipal;
			}

			if (principal == null)
				return;

			// A system principal is mapped to the service-account identity of a system context
			// instead of reading user claims.
			if (principal is VideoOS.IdentityServer.Common.Handlers.SystemClaimsPrinciple)
			{
				SetAuthenticationPropertiesForSystemContext(principal);
				return;
			}
			SetAuthenticationPropertiesForUserContext(principal);
		}

		private void SetAuthenticationPropertiesForUserContext(System.Security.Claims.ClaimsPrincipal principal)
		{
			// SingleOrDefault gives a null SID when there is no "sub" claim and throws
			// InvalidOperationException when the principal carries more than one.
			AuthenticatedUserSid = principal.Claims.SingleOrDefault(c => c.Type == "sub")?.Value;

			// Splits the "name" claim on backslashes. "CORP\jdoe" gives domain "CORP" and name
			// "jdoe", and "a\b\c" gives domain "a" and name "b".
			string[] nameParts = principal.Claims.SingleOrDefault(c => c.Type == "name")?.Value.Split(new char[] { '\\' });
			if (nameParts != null && nameParts.Length > 1)
			{
				AuthenticatedUserDomain = nameParts[0];
				AuthenticatedUserName = nameParts[1];
			}
			else
			{
				// For a name with no backslash only the user name is set, and the domain keeps its
				// earlier value, which is the empty string from the constructor.
				AuthenticatedUserName = nameParts != null ? nameParts[0] : null;
			}

			// Must come before the check below, because the AuthenticationType setter is what
			// computes IsBasicUser and IsExternalVmsUser from the "amr" claim.
			AuthenticationType = principal.Claims.SingleOrDefault(c => c.Type == "amr")?.Value;

			// Basic and external users get the fixed domain "[BASIC]", replacing any domain taken
			// from the name claim, so UserDomainAccountName reads "[BASIC]\name".
			if (IsBasicUser || IsExternalVmsUser)
				AuthenticatedUserDomain = "[BASIC]";

			// Only external users carry an "updated_at" claim that is used; a missing claim leaves
			// UserUpdatedAt at DateTime.MinValue.
			if (IsExternalVmsUser)
				SetUserUpdatedAt(principal.Claims.SingleOrDefault(c => c.Type == "updated_at")?.Value);
		}

		private void SetAuthenticationPropertiesForSystemContext(System.Security.Claims.ClaimsPrincipal principal)
		{
			// Creates a short-lived system context only to copy its identity. The using block
			// disposes it before this method returns.
			using (GeminiRequestContext systemContext = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
			{
				AuthenticatedUserSid = systemContext.AuthenticatedUserSid;
				// Takes the text before the first backslash of the system account name as the
				// domain and the next segment as the user name.
				AuthenticatedUserDomain = systemContext.AuthenticatedUserName.Split(new char[] { '\\' })[0];
				AuthenticatedUserName = systemContext.AuthenticatedUserName.Split(new char[] { '\\' })[1];
				UserContext = systemContext.UserContext;
				// Comes from the principal's identity instead of an "amr" claim. The setter still
				// recomputes the basic and external flags.
				AuthenticationType = principal.Identity.AuthenticationType;
			}
		}

		/// <summary>
		/// Parses Unix epoch seconds into a UTC DateTime; "0" gives the Unix epoch. Null, empty or
		/// unparsable input leaves the previous value unchanged.
		/// </summary>
		public void SetUserUpdatedAt(string timeEpochSec)
		{
			if (string.IsNullOrEmpty(timeEpochSec))
				return;

			long epochSeconds;
			if (long.TryParse(timeEpochSec, out epochSeconds))
				_userUpdatedAtSec = DateTimeOffset.FromUnixTimeSeconds(epochSeconds).UtcDateTime;
		}

		public DateTime UserUpdatedAt
		{
			get { return _userUpdatedAtSec; }
		}

		public string UserDomainAccountName
		{
			// Joins domain and name with a backslash using the invariant culture. An unset domain
			// gives a leading backslash, as in "\jdoe".
			get { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}\\{1}", AuthenticatedUserDomain, AuthenticatedUserName); }
		}

		public string RemoteIPAddress
		{
			get { return _remoteIPAddress; }
			set { _remoteIPAddress = value; }
		}

		public string RemotePort
		{
			get { return _remotePort; }
			set { _remotePort = value; }
		}

		public string LocalIPAddress
		{
			get { return _localIPAddress; }
			set { _localIPAddress = value; }
		}

		/// <summary>
		/// Per-context bag created on first access. It is not locked, unlike the service
		/// dictionary.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, object> Items
		{
			get
			{
				if (_items == null)
					_items = new System.Collections.Generic.Dictionary<string, object>();
				return _items;
			}
		}

		public int MethodExecutionThreadId
		{
			get
			{
				// -1 means no method is currently entered: before EnterMethod, after LeaveMethod
				// or after Dispose. TimeRequest.IsSameThreadContext depends on this sentinel.
				if (_methodExecutionThread == null)
					return -1;
				return _methodExecutionThread.ManagedThreadId;
			}
		}


		/// <summary>
		/// internal constructor that will only be used from the GeminiApplicationHost class that is responsible for instantiating the
		/// 'GeminiRequestContext' class that is encapsulating state "per request"
		/// </summary>
		internal GeminiRequestContext(GeminiApplicationHost applicationHost, RequestContextType requestContextType)
		{
			// Interlocked.Increment keeps ids unique when contexts are created concurrently. The
			// first context in the process gets id 1.
			_contextId = System.Threading.Interlocked.Increment(ref s_contextIdCounter);

			// request context type
			_requestContextType = requestContextType;

			// Identity and address fields start as empty strings rather than null, so code that
			// reads them before authentication gets no nulls.
			_authenticationType = string.Empty;

			_authenticatedUserSid = string.Empty;
			_authenticatedUserName = string.Empty;
			_authenticatedUserDomain = string.Empty;

			_remoteIPAddress = string.Empty;
			_remotePort = string.Empty;
			_localIPAddress = string.Empty;

			_applicationHost = applicationHost;

			// if we are on system context, get process security context
			if (_requestContextType == RequestContextType.SystemContext)
			{
                // A system context takes the identity of the service account reported by IISHelper
                // instead of any caller's identity.
                string userName = string.Empty;
                System.Security.Principal.SecurityIdentifier sid = null;
                IISHelper.IdentityType idType = IISHelper.IdentityType.MD_APPPOOL_IDENTITY_TYPE_LOCALSERVICE;
                IISHelper.GetServiceAccountName(ref userName, ref sid, ref idType);
                _authenticatedUserName = userName;
                // The SID is kept in its string form, which is what AuthenticatedUserSid and
                // UserContext use.
                _authenticatedUserSid = sid.ToString();
            }
			
			// request timing is always initialized to guarantee that for every request
			// the context will return valid information for execution time.
			_requestTimer = new TimeRequest(this);
			// BeginRequest records the wall-clock start and the Stopwatch timestamp only when they
			// are still unset.
			_requestTimer.BeginRequest();
		}

        /// <summary>
        /// This method should the last thing that happens within the application
        /// </summary>
        public virtual void EndRequest()
        {
            try
            {
                // TraceEnter also adds a timing entry, but only when this runs on the thread that
                // called EnterMethod.
                RequestTracer.TraceEnter(0, _area, _layer, "EndRequest");

                // The timing summary is produced only on the first EndRequest. A repeated call
                // skips it but still logs the request again below.
                if (RequestTimer.EndTime == DateTime.MinValue)
                {
                    _requestTimer.EndRequest();

                    // Built after _requestTimer.EndRequest, so the total in the summary uses the
                    // fixed end timestamp rather than the current time.
                    string traceOutput = _requestTimer.GetTraceTimings(executionTimeThreshold);
                    long elapsedMs = (long) _requestTimer.ExecutionSpan.TotalMilliseconds;

                    // The trace level is chosen by elapsed time: above executionTimeThreshold
                    // (10000) Error, above 5000 Warning, above 3000 Info, otherwise Verbose. For
                    // example, 4200 ms is traced at Info.
                    if (elapsedMs > executionTimeThreshold)
                        RequestTracer.Trace(0, System.Diagnostics.TraceLevel.Error, _area, _layer, "{0}", traceOutput);
                    else if (elapsedMs > 5000)
                        RequestTracer.Trace(0, System.Diagnostics.TraceLevel.Warning, _area, _layer, "{0}", traceOutput);
                    else if (elapsedMs > 3000)
                        RequestTracer.Trace(0, System.Diagnostics.TraceLevel.Info, _area, _layer, "{0}", traceOutput);
                    else
                        RequestTracer.Trace(0, System.Diagnostics.TraceLevel.Verbose, _area, _layer, "{0}", traceOutput);
                }

                // The request logger is obtained through GetService, so it is cached on this
                // context and fails with ObjectDisposedException once the context is disposed.
                this.GetService<WebRequestLogger>().LogRequest(this);
            }
            catch (System.Exception ex)
            {
                // The exception is written to ETW and then rethrown with throw; so the caller
                // still sees the original stack trace.
                GeminiTracingService.TraceExceptionEtw(0, _area, _layer, ex);
                throw;
            }
            finally
            {
                // In finally, so the leave trace and its timing entry are written even when the
                // timing or logging step threw.
                RequestTracer.TraceLeave(0, _area, _layer, "EndRequest");
            }
        }

        /// <summary>
        /// This method denotes that the true "root call" has been entered. After
        /// executing this call the request context knows the method that is
        /// responsible for the "css.execution.time" counter.
        /// </summary>
        /// <param name="methodInformation"></param>
        public virtual void EnterMethod(MethodInformation methodInformation)
		{
			// Replaces any earlier method info, so only the latest entered method is stopped by
			// LeaveMethod.
			_methodInfo = methodInformation;
			_methodInfo.InProgress = true;
            // From here until LeaveMethod or Dispose, TimeRequest records enter and leave timings
            // only when they are called on this thread.
            _methodExecutionThread = System.Threading.Thread.CurrentThread;

            // store the starting cpu cycles
            if (CpuCycles == 0)
                CpuCycles = NativeMethods.GetCPUTime();


            // update the management server activity counter and performance counter
            // add trace enter and leave (EnterMethod and LeaveMethod)
            RequestTracer.TraceWebRequestStart(0, "GeminiRequestContext", "HostManagement", _methodInfo.Name);
            // The performance event is keyed by the host's InstanceId and the method name; the
            // stop event in LeaveMethod uses the same pair.
            GeminiPerformanceEventSource.Log.MethodStart(Guid.Empty, this.ApplicationHost.InstanceId, methodInformation.Name);
		}

		/// <summary>
		/// This method denotes that the true "root call" has been left. Will only be called after
		/// invoking 'EnterMethod'.
		/// </summary>
		public virtual void LeaveMethod()
		{
			// After Dispose nothing is measured or traced, so late LeaveMethod calls are ignored.
			if (!_isDisposed)
			{
			// The CPU delta is only meaningful on the thread that took the starting reading. With
			// start 1000 and end 1600, CpuCycles becomes 600, in the units GetCPUTime returns.
			if (_methodExecutionThread == System.Threading.Thread.CurrentThread)
			{
				// calculate the cpu cycles consumed for this request
                long endCycles = NativeMethods.GetCPUTime();
                CpuCycles = endCycles - CpuCycles;
			}

				// The InProgress check lets the stop trace and MethodStop event be emitted only
				// once per EnterMethod, even if LeaveMethod is called again.
				if (_methodInfo != null && _methodInfo.InProgress )
				{
			// update the management server activity counter and performance counter
					RequestTracer.TraceWebRequestStop(0, "GeminiRequestContext", "HostManagement", _methodInfo.Name);
					// The reported duration is the request timer's ExecutionSpan, measured from
					// when the context was created rather than from EnterMethod.
					GeminiPerformanceEventSource.Log.MethodStop(Guid.Empty, this.ApplicationHost.InstanceId, _methodInfo.Name,
													  (long) this._requestTimer.ExecutionSpan.TotalMilliseconds);
					_methodInfo.InProgress = false;
				}
				// Clearing the thread makes MethodExecutionThreadId return -1, which stops
				// TimeRequest from recording further timings.
				_methodExecutionThread = null;
			}
		}

		/// <summary>
		/// Helper that returns the current "stacktrace" as a string in order to see what might
		/// be blocking a call.
		/// </summary>
		private static string GetStackTrace()
		{
			// Passing true asks for file information. Frames from assemblies without symbols
			// report line number 0.
			System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace(true);
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
			for (int i = 0; i < trace.FrameCount; i++)
			{
				System.Diagnostics.StackFrame sf = trace.GetFrame(i);
				strBuilder.AppendLine();
				// Each frame adds the method and its line number, so the ObjectDisposedException
				// message shows which caller used a disposed context.
				strBuilder.AppendLine("High up the call stack, Method: " + sf.GetMethod());
				strBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture,
						"High up the call stack, Line Number: {0} \n", sf.GetFileLineNumber());
			}
			return strBuilder.ToString();
		}

		public virtual TReturn GetService<TService, TReturn>()
			where TService : class, IGeminiServerService
		{
			// Checks at run time what the generic constraints cannot express: TReturn must be
			// assignable from TService. GetService<EncryptionService, IEncryptionService> passes,
			// while an unrelated TReturn throws InvalidCastException.
			if (!typeof(TReturn).IsAssignableFrom(typeof(TService)))
				throw new InvalidCastException("Cannot convert " + typeof(TService).FullName + " to the specified type " + typeof(TReturn).FullName);
			// The cast goes through object because the compiler cannot convert one type parameter
			// to another directly.
			return (TReturn)(object)GetService<TService>();
		}

		/// <summary>
		/// Returns a service instance "per request context". 
		/// </summary>
		public virtual TService GetService<TService>() where TService : class, IGeminiServerService
		{
			// Using a disposed context is traced and logged with the current stack trace before
			// the exception is thrown.
			if (_isDisposed)
			{
				string stackTrace = GetStackTrace();
				GeminiTrace.TraceException(TraceType.General, 
				                           new ObjectDisposedException(stackTrace, stackTrace));
				GeminiApplicationCore.LogException("", new ObjectDisposedException(stackTrace));
				throw new ObjectDisposedException("GeminiRequestContext");
			}

			Type serviceType = typeof(TService);

			// Lookup and insertion happen under one lock, so two threads asking for a new type
			// cannot both create an instance.
			lock (_requestedServicesLock)
			{
				// if this is the first time somenting was requested, initialize the collection...
				if (_requestedServices == null)
					_requestedServices = new System.Collections.Generic.Dictionary<Type, IGeminiServerService>();

				// If the service requested is found in the dictionary, return the instance
				// at hand...
				IGeminiServerService service;
				// On a miss the host creates the service and is given this context. The result is
				// cached before it is returned.
				if (!_requestedServices.TryGetValue(serviceType, out service))
				{
					// only add the service if it don't exist in the container...(current request context)
					// add it, so that it will be service next time it is requested...
					service = _applicationHost.GetService<TService>(this);
					_requestedServices.Add(serviceType, service);
				}

				// The key is the exact TService, so asking for two different concrete types gives
				// two separate cached instances even if they are related.
				return (TService)(object)service;
			}
		}

		#region IGemini request context
		/// <summary>
		/// The interface accessors below each map an interface to one concrete service type through
		/// GetService, so they return the same cached instance as a direct GetService call.
		/// </summary>
		ISystemMonitorEventQueueService IGeminiRequestContext.GetSystemMonitorEventQueueService()
		{
			return GetService<SystemMonitorEventQueueService>();
		}
		INameLookupService IGeminiRequestContext.GetNameLookupService()
		{
			return GetService<NameLookupService>();
		}
		ISecurityManagerService IGeminiRequestContext.GetSecurityManagerService()
		{
			return GetService<SecurityManagerService>();
		}
		IIntegrationService IGeminiRequestContext.GetIntegrationService()
		{
			return GetService<IntegrationService>();
		}
		IIdentityService IGeminiRequestContext.GetIdentityService()
		{
			return GetService<IdentityService>();
		}
		IGeminiIdentityService IGeminiRequestContext.GetGeminiIdentityService()
		{
			return GetService<GeminiIdentityService>();
		}
		ITokenCacheService IGeminiRequestContext.GetTokenCacheService()
		{
			return GetService<TokenCacheService>();
		}
		IEncryptionService IGeminiRequestContext.GetEncryptionService()
		{
			return GetService<EncryptionService>();
		}

        Service.IUserDefinedEventIdService IGeminiRequestContext.GetUserDefinedEventIdService()
        {
            return GetService<Service.UserDefinedEventIdService>();
        }

        Service.ISecurityObjectCacheService IGeminiRequestContext.GetSecurityObjectCacheService()
        {
            return GetService<Service.SecurityObjectCacheService>();
        }

        #region GeminiComponent Factory
        /// <summary>
        /// The resource manager service is cached per context, but it is asked to create a new
        /// component and is given this context on every call.
        /// </summary>
        public virtual TComponent CreateComponent<TComponent>() where TComponent : GeminiResourceComponent, new()
		{
			return GetService<GeminiResourceManagerService>().CreateComponent<TComponent>(this);
		}

		/// <summary>
		/// Each Create method in this region creates a new component of the named concrete type
		/// through the cached resource manager and returns it as the matching interface; none of
		/// them caches the component.
		/// </summary>
		IManagementServerComponent IGeminiRequestContext.CreateManagementServerComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<ManagementServerComponent>(this);
		}
		ISecurityComponent IGeminiRequestContext.CreateSecurityComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<SecurityComponent>(this);
		}
		ISecurityTokenComponent IGeminiRequestContext.CreateSecurityTokenComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<SecurityTokenComponent>(this);
		}
		IDeviceComponent IGeminiRequestContext.CreateDeviceComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<DeviceComponent>(this);
		}

		IDeviceGroupComponent IGeminiRequestContext.CreateDeviceGroupComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<DeviceGroupComponent>(this);
		}
		IHardwareComponent IGeminiRequestContext.CreateHardwareComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<HardwareComponent>(this);
		}
		IIntegrationRegistrationsComponent IGeminiRequestContext.CreateIntegrationRegistrationsComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<IntegrationRegistrationsComponent>(this);
		}

		IHardwareDefinitionComponent IGeminiRequestContext.CreateHardwareDefinitionComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<HardwareDefinitionComponent>(this);
		}
		IHardwareDriverComponent IGeminiRequestContext.CreateHardwareDriverComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<HardwareDriverComponent>(this);
		}

		IDriverSettingsComponent IGeminiRequestContext.CreateDriverSettingsComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<DriverSettingsComponent>(this);
		}

		IIdentityCacheComponent IGeminiRequestContext.CreateIdentityCacheComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<IdentityCacheComponent>(this);
		}
		IRecordingStorageComponent IGeminiRequestContext.CreateRecordingStorageComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<RecordingStorageComponent>(this);
		}
		IArchiveStorageComponent IGeminiRequestContext.CreateArchiveStorageComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<ArchiveStorageComponent>(this);
		}
		IPatrollingProfileComponent IGeminiRequestContext.CreatePatrollingProfileComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<PatrollingProfileComponent>(this);
		}
		IUserDefinedEventComponent IGeminiRequestContext.CreateUserDefinedEventComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<UserDefinedEventComponent>(this);
		}
		ILicenseComponent IGeminiRequestContext.CreateLicenseComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<LicenseComponent>(this);
		}
		IBasicUserComponent IGeminiRequestContext.CreateBasicUserComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<BasicUserComponent>(this);
		}
		IRoleComponent IGeminiRequestContext.CreateRoleComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<RoleComponent>(this);
		}
		IRecordingServerComponent IGeminiRequestContext.CreateRecordingServerComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<RecordingServerComponent>(this);
		}
		IAuthorizeCookieComponent IGeminiRequestContext.CreateAuthorizeCookieComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<AuthorizeCookieComponent>(this);
		}
		IPerformanceStateRuleConfigComponent IGeminiRequestContext.CreatePerformanceStateRuleConfigComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<PerformanceStateRuleConfigComponent>(this);
		}
		ISiteComponent IGeminiRequestContext.CreateSiteComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<SiteComponent>(this);
		}
		IDataCollectionComponent IGeminiRequestContext.CreateDataCollectionComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<DataCollectionComponent>(this);
		}
		IRuleComponent IGeminiRequestContext.CreateRuleComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<RuleComponent>(this);
		}
		IRuleSourceComponent IGeminiRequestContext.CreateRuleSourceComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<RuleSourceComponent>(this);
		}
		IRetentionOptionRoleRelationComponent IGeminiRequestContext.CreateRetentionOptionRoleRelationComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<RetentionOptionRoleRelationComponent>(this);
		}
		IVideoWallComponent IGeminiRequestContext.CreateVideoWallComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<VideoWallComponent>(this);
		}
		IMonitorComponent IGeminiRequestContext.CreateMonitorComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<MonitorComponent>(this);
		}
		IClientProfileComponent IGeminiRequestContext.CreateClientProfileComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<ClientProfileComponent>(this);
		}
		IFailoverServerComponent IGeminiRequestContext.CreateFailoverServerComponent()
		{
			// The failover interface is backed by FailoverComponent.
			return this.GetService<GeminiResourceManagerService>().CreateComponent<FailoverComponent>(this);
		}
		IHostedHardwareComponent IGeminiRequestContext.CreateHostedHardwareComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<HostedHardwareComponent>(this);
		}
		IHostingServerComponent IGeminiRequestContext.CreateHostingServerComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<HostingServerComponent>(this);
		}
		ITaskComponent IGeminiRequestContext.CreateTaskComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<TaskComponent>(this);
		}
		IRegisteredServerComponent IGeminiRequestContext.CreateRegisteredServerComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<RegisteredServerComponent>(this);
		}
        ICustomPropertyComponent IGeminiRequestContext.CreateCustomPropertyComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<CustomPropertyComponent>(this);
		}
        ICustomSettingComponent IGeminiRequestContext.CreateCustomSettingComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<CustomSettingComponent>(this);
        }
        IBasicOwnerInfoComponent IGeminiRequestContext.CreateBasicOwnerInfoComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<BasicOwnerInfoComponent>(this);
		}
		IMarkedDataComponent IGeminiRequestContext.CreateMarkedDataComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<MarkedDataComponent>(this);
		}
        IRestrictedMediaComponent IGeminiRequestContext.CreateRestrictedMediaComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<RestrictedMediaComponent>(this);
        }
        IServerGroupComponent IGeminiRequestContext.CreateServerGroupComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<ServerGroupComponent>(this);
		}
		IPluginEventComponent IGeminiRequestContext.CreatePluginEventComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<PluginEventComponent>(this);
		}
		ITimeProfileComponent IGeminiRequestContext.CreateTimeProfileComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<TimeProfileComponent>(this);
		}
		/// <summary>
		/// The IMIP interfaces in this group are backed by the DRARIVEL component types, created
		/// like every other component in this region.
		/// </summary>
		IMIPActionComponent IGeminiRequestContext.CreateDRARIVELActionComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<DRARIVELActionComponent>(this);
		}
		IMIPObjectComponent IGeminiRequestContext.CreateDRARIVELObjectComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<DRARIVELObjectComponent>(this); ;
		}
		IMIPItemComponent IGeminiRequestContext.CreateDRARIVELItemComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<DRARIVELItemComponent>(this);
		}
		IMIPKindComponent IGeminiRequestContext.CreateDRARIVELKindComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<DRARIVELKindComponent>(this); ;
		}
		IMIPServerGroupComponent IGeminiRequestContext.CreateDRARIVELServerGroupComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<DRARIVELServerGroupComponent>(this); ;
		}
		IVideoWallFunctionalityComponent IGeminiRequestContext.CreateVideoWallFunctionalityComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<VideoWallFunctionalityComponent>(this);
		}
		IVideoWallPresetComponent IGeminiRequestContext.CreateVideoWallPresetComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<VideoWallPresetComponent>(this);
		}
		IViewComponent IGeminiRequestContext.CreateViewComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<ViewComponent>(this);
		}

		IViewLayoutComponent IGeminiRequestContext.CreateViewLayoutComponent()
		{
			return this.GetService<GeminiResourceManagerService>().CreateComponent<ViewLayoutComponent>(this);
		}

		IAudioMessageComponent<AudioMessage> IGeminiRequestContext.CreateAudioMessageComponent()
		{
			// The audio message component is created with AudioMessage as its generic argument to
			// match the interface's type argument.
			return this.GetService<GeminiResourceManagerService>().CreateComponent<AudioMessageComponent<AudioMessage>>(this);
		}
		IEventTypeComponent IGeminiRequestContext.CreateEventTypeComponent()
		{
			// The result is cast explicitly to IEventTypeComponent before it is returned.
			return (IEventTypeComponent) this.GetService<GeminiResourceManagerService>().CreateComponent<EventTypeComponent>(this);
		}

		IDatabaseSettings IGeminiRequestContext.GetDatabaseSettings()
		{
			// Reads the database settings through the cached settings service on every call; this
			// method stores no result.
			return this.GetService<GeminiDatabaseSettingsService>().ReadSettings(this);
		}

        VideoOS.Common.Integration.ISqlLogProcessor IGeminiRequestContext.CreateLogManager()
        {
            // Creates a new log manager bound to this context on every call, outside the service
            // cache.
            return new VideoOS.Management.Server.Log.VmoLogManager(this);
        }

        IDeviceTypeLookup IGeminiRequestContext.DeviceTypeLookup
        {
            // Returns the process-wide DeviceTypeLookup instance, shared by all contexts.
            get { return DeviceTypeLookup.Instance; }
        }

        VideoOS.Management.Server.ConfigurationApi.Security.ISecurityObjectMapCache IGeminiRequestContext.SecurityObjectMapCache
        {
            // Returns this context's own cache, created when the context was constructed.
            get { return _securityObjectMapCache; }
        }

        IFeatureCacheManager IGeminiRequestContext.FeatureCacheManager
        {
            // Returns the application-wide feature cache manager, shared by all contexts.
            get { return GeminiApplicationCore.FeatureCacheManager; }
        }

        ICompressorComponent IGeminiRequestContext.CreateCompressorComponent()
        {
            // This and the following Create methods work like those above; each returns a new
            // component created for this context.
            return this.GetService<GeminiResourceManagerService>().CreateComponent<CompressorComponent>(this); ;
        }

        IMailNotificationProfileComponent IGeminiRequestContext.CreateMailNotificationProfileComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<MailNotificationProfileComponent>(this); ;
        }

        IAccessControlMemberComponent IGeminiRequestContext.CreateAccessControlMemberComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<AccessControlMemberComponent>(this); ;
        }

        IZoneComponent IGeminiRequestContext.CreateZoneComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<ZoneComponent>(this); ;
        }

        IEventTypeDataComponent IGeminiRequestContext.CreateEventTypeDataComponent()
        {
            // The data components from here on are created the same way, one new instance per
            // call.
            return this.GetService<GeminiResourceManagerService>().CreateComponent<EventTypeDataComponent>(this);
        }

        IRecorderDataComponent IGeminiRequestContext.CreateRecorderDataComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<RecorderDataComponent>(this);
        }

        IHardwareDataComponent IGeminiRequestContext.CreateHardwareDataComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<HardwareDataComponent>(this);
        }

        IConfigurationDataComponent IGeminiRequestContext.CreateConfigurationDataComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<ConfigurationDataComponent>(this);
        }

        IDeviceDataComponent IGeminiRequestContext.CreateDeviceDataComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<DeviceDataComponent>(this);
        }

        IDeviceTrackDataComponent IGeminiRequestContext.CreateDeviceTrackDataComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<DeviceTrackDataComponent>(this);
        }
        IDeviceDisabledDataComponent IGeminiRequestContext.CreateDeviceDisabledDataComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<DeviceDisabledDataComponent>(this);
        }
        IDeviceGroupDataComponent IGeminiRequestContext.CreateDeviceGroupDataComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<DeviceGroupDataComponent>(this);
        }

        IDeviceLinkDataComponent IGeminiRequestContext.CreateDeviceLinkDataComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<DeviceLinkDataComponent>(this);
        }

        IDeviceRecorderPluginDataComponent IGeminiRequestContext.CreateDeviceRecorderPluginDataComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<DeviceRecorderPluginDataComponent>(this);
        }

        IRecorderPluginDataComponent IGeminiRequestContext.CreateRecorderPluginDataComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<RecorderPluginDataComponent>(this);
        }

        IExternalPluginsDataComponent IGeminiRequestContext.CreateExternalPluginsDataComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<ExternalPluginsDataComponent>(this);
        }

        IMatrixViewDataComponent IGeminiRequestContext.CreateMatrixViewDataComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<MatrixViewDataComponent>(this);
        }

        IMetadataTypeDataComponent IGeminiRequestContext.CreateMetadataTypeDataComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<MetadataTypeDataComponent>(this);
        }

        ISearchTemplateComponent IGeminiRequestContext.CreateSearchTemplateDataComponent()
        {
            // The method name says SearchTemplateData, but it creates a SearchTemplateComponent.
            return this.GetService<GeminiResourceManagerService>().CreateComponent<SearchTemplateComponent>(this);
        }

        IMetadataSearchComponent IGeminiRequestContext.CreateMetadataSearchComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<MetadataSearchComponent>(this);
        }

        ILogServerConfigurationComponent IGeminiRequestContext.CreateLogServerConfigurationComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<LogServerConfigurationComponent>(this);
        }

        IRegisteredClaimComponent IGeminiRequestContext.CreateRegisteredClaimComponent()
        {
            return this.GetService<GeminiResourceManagerService>().CreateComponent<RegisteredClaimComponent>(this);
        }

        IStateGroupComponent IGeminiRequestContext.CreateStateGroupComponent()
        {
            // Creates a new state group component for this context, like the other Create methods.
            return this.GetService<GeminiResourceManagerService>().CreateComponent<StateGroupComponent>(this);
        }

        #endregion

        #endregion

        /// <summary>
        /// Implement the méthod of disposable such that we can guarantee that
        /// services that have been used can be freed at us.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			// Disposal runs once. _isDisposed is set only after base.Dispose returns, so if an
			// earlier step throws, the context is not marked as disposed.
			if (!_isDisposed)
			{
				GeminiTracingService.TraceEnterEtw(0, _area, _layer, "Dispose");
				try
				{
					try
					{
						// Clearing the execution thread makes later timing calls from TimeRequest
						// no-ops.
						_methodExecutionThread = null;
					}
					catch (System.Exception e)
					{
						GeminiTracingService.TraceExceptionEtw(0, _area, _layer, e);
					}
					// The null check skips disposing a timer that is absent.
					if(_requestTimer!=null)
						_requestTimer.Dispose();
					// The base class disposal runs before the flag is set, so GetService still
					// works while it runs.
					base.Dispose(disposing);
					_isDisposed = true;
					// Once disposal has completed there is nothing left for a finalizer to do.
					GC.SuppressFinalize(this);
				}
				finally { GeminiTracingService.TraceEnterEtw(0, _area, _layer, "Dispose"); }
			}
		}

		/// <summary>
		/// The loggin of a request is based on the existing tracing classes in the current application
		/// the log methods will keep track on:
		/// i) Logical reads of the current request (1..n sql-statements)
		/// ii) Physical reads of the currerent request (1 sql statement)
		/// iii) cpu time spent of the current request
		/// iv) Elapsed time of the current request
		/// </summary>
		private class LogRequest : ILogRequest
		{

			/// <summary>
			/// Stays null until the first LogSqlCall, so a request without SQL calls allocates no
			/// list.
			/// </summary>
			private System.Collections.Generic.IList<MethodTime> _sqlCalls;

			/// <summary>
			/// Running totals added up from every logged SQL call. They are int sums and only grow.
			/// </summary>
			public int LogicalReads { get; private set; }
			public int PhysicalReads { get; private set; }
			public int CpuTime { get; private set; }
			public int ElapsedTime { get; private set; }
			public System.Collections.Generic.IList<MethodTime> SqlCalls
			{
				get { return _sqlCalls; }
			}
			/// <summary>
			/// Builds a new list of new MethodTime copies on every read, so callers cannot change
			/// the stored calls through it. It is empty when nothing was logged.
			/// </summary>
			public System.Collections.Generic.IList<MethodTime> RecursiveSqlCalls
			{
				get
				{
					System.Collections.Generic.List<MethodTime> result = new System.Collections.Generic.List<MethodTime>();
					if (_sqlCalls != null)
					{
						foreach (MethodTime methodTime in _sqlCalls)
						{
							result.Add(new MethodTime(methodTime.Name, methodTime.Time,methodTime.LogicalReads, methodTime.PhysicalReads, methodTime.CPUTime, methodTime.ElapsedTime));
						}
					}
					return result;
				}
			}

			internal LogRequest()
			{
			}

			/// <summary>
			/// Appends the call and adds its counters to the totals. Logging two calls with 10 and
			/// 5 logical reads gives LogicalReads 15.
			/// </summary>
			public void LogSqlCall(MethodTime methodTime)
			{
				Validation.CheckObjectReference(methodTime, "methodTime");

				// The list is created on the first call.
				if (_sqlCalls == null)
					_sqlCalls = new System.Collections.Generic.List<MethodTime>();

				_sqlCalls.Add(methodTime);
				LogicalReads += methodTime.LogicalReads;
				PhysicalReads += methodTime.PhysicalReads;
				CpuTime += methodTime.CPUTime;
				ElapsedTime += methodTime.ElapsedTime;
			}

		}

		/// <summary>
		/// The time request is responsible for tracking the execution time per request. Hence
		/// the state on the request is preserved on the request context, that can be disposed when
		/// the request has been handled.
		/// </summary>
		internal class TimeRequest : ITimeRequest, IDisposable
		{
			#region Timing support for performance and resource consumption

		    /// <summary>
		    /// Static pool of timing arrays shared by all requests. A TimeRequest takes an array
		    /// from it in its constructor instead of allocating one.
		    /// </summary>
		    private static System.Collections.Concurrent.ConcurrentStack<System.Collections.Generic.KeyValuePair<TraceLocation,int>[]> s_methodTrackers = new System.Collections.Concurrent.ConcurrentStack<System.Collections.Generic.KeyValuePair<TraceLocation,int>[]>();
		    /// <summary>
		    /// Tracks the pool size with Interlocked so it can be compared to maxMethodTrackers
		    /// without counting the ConcurrentStack.
		    /// </summary>
		    static private int s_methodTrackerCount = 0;
		    /// <summary>
		    /// Upper bound on the number of pooled arrays. PutTimingsArray drops an array once the
		    /// count reaches 500.
		    /// </summary>
		    static private int maxMethodTrackers = 500;

            /// <summary>
            /// A leave that comes within 5 ms of a matching enter is treated as a fast method and
            /// merged away in RecordTraceLeaveTiming.
            /// </summary>
            static private int s_fastMethodMs = 5;

			private IGeminiRequestContext _requestContext;
			private DateTime _startTime;
			private DateTime _endTime;

			private long _requestStartTimestamp;
			private long _requestEndTimestamp;

		    /// <summary>
		    /// Next free slot in _timings. It is increased by enter and leave records and decreased
		    /// when a fast method is merged.
		    /// </summary>
		    private int _timingsIndex;

            // counter of fast methods joined by equal traceLocation when we exit thread
            private int _fastMethodCount;

            // counter of fast methods that dont fit in timings array
            private int _truncatedMethodsCount;

            /// <summary>
            /// Each entry is a trace location with milliseconds since the request start. Enter
            /// entries store the value as positive and leave entries as negative, so -20 means a
            /// leave at 20 ms.
            /// </summary>
            private KeyValuePair<TraceLocation, int>[] _timings;

			public DateTime StartTime
			{
				get
				{
					return _startTime;
				}
				set
				{
					// The start time can only move earlier: it is set when unset or when the new
					// value is before the current one.
					if (_startTime == DateTime.MinValue || value < _startTime)
						_startTime = value;
				}
			}

		    public DateTime EndTime
		    {
		        get { return _endTime; }
		        private set { _endTime = value; }
		    }

		    public long ExecutionTime
			{
				get
				{
				    // While the request is running, elapsed time is measured up to now; after
				    // EndRequest it is fixed.
				    if (_requestEndTimestamp == 0)
				        return ElapsedMicrosecond(_requestStartTimestamp, System.Diagnostics.Stopwatch.GetTimestamp());

				    return ElapsedMicrosecond(_requestStartTimestamp, _requestEndTimestamp);
				}
            }

            public TimeSpan ExecutionSpan
            {
                get
                {
                    // Same choice as ExecutionTime: up to now while running, up to the stored end
                    // timestamp after EndRequest.
                    if (_requestEndTimestamp == 0)
                        return new TimeSpan(StopwatchToTimeSpan(_requestStartTimestamp, System.Diagnostics.Stopwatch.GetTimestamp()));
                    else
                        return new TimeSpan(StopwatchToTimeSpan(_requestStartTimestamp, _requestEndTimestamp));
                }
            }

            internal long StartTimestamp
		    {
		        get { return _requestStartTimestamp; }
		        set
				{
                    // Like StartTime, the timestamp is set when unset or moved earlier by a
                    // smaller positive value, and it is never moved later.
                    if (_requestStartTimestamp == 0 || (value > 0 && value < _requestStartTimestamp))
                        _requestStartTimestamp = value;
				}
		    }

            internal string TraceTimingsAsString
            {
                get
                {
                    var stringBuilder = new System.Text.StringBuilder();
                    // Stops at the first empty entry, whereas GetTraceTimings skips empty entries
                    // and continues.
                    for (int i = 0; i < _timings.Length; i++)
                    {
                        var element = _timings[i];
                        if (!element.Key.IsInitialized)
                            break;
                        stringBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0}:{1}", element.Key, element.Value);
                    }
                    return stringBuilder.ToString();
                }
            }

	        public string GetTraceTimings(long executionTimeThresholdMs)
			{
				System.Text.StringBuilder result = new System.Text.StringBuilder(1024);
                // The header gives the total in milliseconds, the threshold, and how many fast and
                // truncated methods were left out of the list.
                result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "Total Time:{0}ms (Threshold:{1}ms) (Fast:{2}) (Truncated:{3})\r\n", ExecutionSpan.TotalMilliseconds, executionTimeThresholdMs, FastMethodsCount, TruncatedMethodsCount);
                if (_timings != null)
                {
                    for (int i = 0; i < _timings.Length; i++)
                    {
                        var element = _timings[i];
                        // Cleared entries left by fast-method merges are skipped, and all other
                        // entries are printed as location and value.
                        if (element.Key.IsInitialized)
                            result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0}:{1}", element.Key, element.Value);
                    }
                }
                return result.ToString();
            }

		    internal int FastMethodsCount
		    {
		        get { return _fastMethodCount; }
		    }

		    internal int TruncatedMethodsCount
		    {
		        get { return _truncatedMethodsCount; }
		    }

			#endregion


			internal TimeRequest(IGeminiRequestContext requestContext)
			{
				_requestContext = requestContext;
			    _timings = GetTimingsArray(_requestContext);
			}
        
		    /// <summary>
		    /// Extracted from ctor
		    /// </summary>
		    private static KeyValuePair<TraceLocation, int>[] GetTimingsArray(IGeminiRequestContext requestContext)
		    {
                KeyValuePair<TraceLocation, int>[] timingsArray;
                // A pooled array is reused when one is available, and the pool count is lowered to
                // match.
                if (s_methodTrackers.TryPop(out timingsArray))
                {
                    System.Threading.Interlocked.Decrement(ref s_methodTrackerCount);
                    return timingsArray;
                }
                else
                {
                    // With an empty pool a new array of 255 entries is created, which caps how
                    // many enter and leave records a request can hold.
                    return new System.Collections.Generic.KeyValuePair<TraceLocation, int>[255];
                }
            }
            
		    private static void PutTimingsArray(IGeminiRequestContext requestContext,
                                                KeyValuePair<TraceLocation, int>[] timingsArray)
		    {
		        // Arrays are kept only while the pool holds fewer than maxMethodTrackers;
		        // otherwise the array is left to the garbage collector.
		        if (s_methodTrackerCount < maxMethodTrackers)
		        {
		            System.Threading.Interlocked.Increment(ref s_methodTrackerCount);                
                    s_methodTrackers.Push(timingsArray);
		        }
		    }
            
			public void RecordTraceEnterTiming(string area, string layer, string methodName)
			{
                // Only the thread that called EnterMethod records timings, so background threads
                // using the same context do not change _timings.
                if (!IsSameThreadContext())
                    return;

			    // Once the array is full, further enter records are dropped without being counted.
			    if (_timingsIndex < _timings.Length)
			    {
			        _timings[_timingsIndex] =
			            new KeyValuePair<TraceLocation, int>(new TraceLocation(area, layer, methodName),
			                                                 (int) ExecutionSpan.TotalMilliseconds);
			        _timingsIndex++;
                }
			}

			public void RecordTraceLeaveTiming(string area, string layer, string methodName)
			{
                if (!IsSameThreadContext())
                    return;

                // A leave is recorded only when there is an earlier entry to compare with.
                if (_timingsIndex > 0 && _timings != null)
                {
                    if (_timingsIndex < _timings.Length)
                    {
                        var traceLocation = new TraceLocation(area, layer, methodName);
                        int elapsedMs = (int)ExecutionSpan.TotalMilliseconds;
                        // Merges a fast method. For example, an enter for location X stored at 12
                        // ms and a leave for X at 14 ms: 14 - 12 = 2 is under 5, so the enter
                        // entry is cleared, the index moves back and FastMethodsCount rises.
                        if (elapsedMs - _timings[_timingsIndex - 1].Value < s_fastMethodMs)
                        {
                            // Both the time and the location must match. If the previous entry is
                            // a leave, its negative value makes the difference large, so it is
                            // never merged.
                            if (_timings[_timingsIndex - 1].Key.Equals(traceLocation))
                            {
                                _fastMethodCount++;
                                _timings[_timingsIndex - 1] = new KeyValuePair<TraceLocation, int>();
                                _timingsIndex--;
                                return;
                            }
                        }

                        // The leave is stored with a negative elapsed value; a leave at 20 ms
                        // becomes -20.
                        _timings[_timingsIndex] = new KeyValuePair<TraceLocation, int>(traceLocation, -elapsedMs);
                        _timingsIndex++;
                    }
                    else
                    {
                        // When the array is full, leaves are counted as truncated instead of being
                        // stored.
                        _truncatedMethodsCount++;
                    }
                }
			}
            
			/// <summary>
			/// Safe to call more than once: each value is set only while it is still unset.
			/// </summary>
			internal void BeginRequest()
			{
				if (StartTime == DateTime.MinValue)
				    StartTime = DateTime.UtcNow;
                
                if (StartTimestamp == 0)
				    StartTimestamp = System.Diagnostics.Stopwatch.GetTimestamp();
			}

			/// <summary>
			/// Only the first call records the end; later calls keep the first end time, so
			/// ExecutionSpan stays fixed.
			/// </summary>
			internal void EndRequest()
			{
				if (EndTime == DateTime.MinValue )
				{
				    _requestEndTimestamp = System.Diagnostics.Stopwatch.GetTimestamp();
                    EndTime = DateTime.UtcNow;
				}
			}

			/// <summary>
			/// Converts a Stopwatch tick difference to TimeSpan ticks; 10E6 is 10,000,000 ticks per
			/// second. With Frequency 10,000,000 and a difference of 25,000,000, that is 2.5 s, or
			/// 25,000,000 TimeSpan ticks. An end before the start gives 0.
			/// </summary>
			private static long StopwatchToTimeSpan(long start, long stop)
			{
				if (stop < start) return 0;
                var durationInSeconds = (stop - start) / (double)System.Diagnostics.Stopwatch.Frequency;
                return (long)(durationInSeconds * 10E6);
            }

			/// <summary>
			/// Converts a Stopwatch tick difference to microseconds; 10E5 is 1,000,000. A 2.5 s
			/// difference gives 2,500,000. An end before the start gives 0.
			/// </summary>
			private static long ElapsedMicrosecond(long start, long stop)
			{
				if (stop < start) return 0;
                var durationInSeconds = (stop - start) / (double)System.Diagnostics.Stopwatch.Frequency;
                return (long)(durationInSeconds * 10E5);
			}

            private bool IsSameThreadContext()
            {
                // True only while a method is entered and the caller is the thread that entered
                // it.
                if (_requestContext.MethodExecutionThreadId != -1 && _requestContext.MethodExecutionThreadId == System.Threading.Thread.CurrentThread.ManagedThreadId)
                    return true;

                return false;
            }

            public void Dispose()
            {
                Dispose(true);
            }

            /// <summary>
            /// Has nothing to release; the pooled timings array is not returned here.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
            }
        }

	    /// <summary>
		/// Since the basics for gemini is that services implements 'Disposable' we need
		/// to create some glue to actually make the concrete classes tracable from Gemini
		/// point of view...
		/// </summary>
		private class TraceRequest : ITraceRequest
		{
            /// <summary>
            /// The EventSource name is what an ETW or EventPipe listener subscribes to. Events 1 to
            /// 3 are all at Verbose level.
            /// </summary>
            [System.Diagnostics.Tracing.EventSource(Name = "VideoOS-ManagementServer-Tracing")]
            private sealed class NestedEventSource : System.Diagnostics.Tracing.EventSource
            {
                [System.Diagnostics.Tracing.Event(1, Level = System.Diagnostics.Tracing.EventLevel.Verbose)]
                public void Message(int tracepoint, long contextId, string area, string layer, string message)
                {
                    // WriteEvent is skipped when no listener is enabled, which avoids serializing
                    // the arguments.
                    if (this.IsEnabled())
                    {
                        WriteEvent(1, tracepoint, contextId, area, layer, message);
                    }
                }
                
                [System.Diagnostics.Tracing.Event(2, Level = System.Diagnostics.Tracing.EventLevel.Verbose)]
                public void WebRequestStart(int tracepoint, long contextId, string area, string layer, string message)
                {
                    if (this.IsEnabled())
                    {
                        WriteEvent(2, tracepoint, contextId, area, layer, message);
                    }
                }
                
                [System.Diagnostics.Tracing.Event(3, Level = System.Diagnostics.Tracing.EventLevel.Verbose)]
                public void WebRequestStop(int tracepoint, long contextId, string area, string layer, string message)
                {
                    if (this.IsEnabled())
                    {
                        WriteEvent(3, tracepoint, contextId, area, layer, message);
                    }
                }
            }

            /// <summary>
            /// One static event source is shared by every TraceRequest in the process, as an
            /// EventSource name is meant to be registered once.
            /// </summary>
            private static NestedEventSource innerLog = new NestedEventSource();

			private GeminiRequestContext _requestContext;

			internal TraceRequest(GeminiRequestContext requestContext)
			{
				_requestContext = requestContext;
			}

            public static bool IsEnabled
            {
                get { return innerLog.IsEnabled(); }
            }

			#region ITraceRequest Members
			/// <summary>
			/// Reports every tracepoint as active; each trace method checks IsEnabled on its own.
			/// </summary>
			public bool IsTracing(int tracepoint)
			{
				return true;
			}

			public virtual void Trace(int tracepoint, System.Diagnostics.TraceLevel level, string area, string layer, string format, params object[] args)
			{
                // The message is formatted only when a listener is enabled and both format and
                // args are non-null; otherwise the call does nothing.
                if (IsEnabled && format != null && args != null)
                {
                    innerLog.Message(tracepoint, _requestContext.ContextId, area, layer, string.Format(System.Globalization.CultureInfo.InvariantCulture, format, args));
                }
            }

            /// <summary>
            /// The order is fixed: SQL statistics first, then the timing entry, then the event. The
            /// timing entry is recorded even when no listener is enabled.
            /// </summary>
            private void TraceEnter(Action<int, long, string, string, string> traceCommand, int tracepoint, long contextId, string area, string layer, string format, string methodName)
            {
                if (SqlStatisticsContext.CollectingStatistics)
                    SqlStatisticsContext.Enter(methodName);

                // Writes into the owning context's timer, so enter timings exist only on the
                // thread that called EnterMethod.
                _requestContext._requestTimer.RecordTraceEnterTiming(area, layer, methodName);

                if (IsEnabled)
                {
                    // The resource format string is formatted with the method name as its only
                    // argument.
                    traceCommand(tracepoint, contextId, area, layer, string.Format(System.Globalization.CultureInfo.InvariantCulture, format, methodName));
                }
            }

			public virtual void TraceWebRequestStart(int tracepoint, string area, string layer, string methodName)
			{
                // Uses the WebRequestStart event (id 2) so the start of a root call can be told
                // apart from ordinary enter messages.
                TraceEnter(innerLog.WebRequestStart, tracepoint, _requestContext.ContextId, area, layer, Properties.Resources.WebRequestStart, methodName);
            }

			public virtual void TraceEnter(int tracepoint, string area, string layer, string methodName)
			{
                // Ordinary enters go to the Message event (id 1) with the Entering format.
                TraceEnter(innerLog.Message, tracepoint, _requestContext.ContextId, area, layer, Properties.Resources.Entering, methodName);
			}

            private void TraceLeave(Action<int, long, string, string, string> traceCommand, int tracepoint, long contextId, string area, string layer, string format, string methodName)
            {
                if (SqlStatisticsContext.CollectingStatistics)
                    SqlStatisticsContext.Leave(methodName);

                // The leave timing either merges with a matching fast enter or adds a
                // negative-valued entry; see RecordTraceLeaveTiming.
                _requestContext._requestTimer.RecordTraceLeaveTiming(area, layer, methodName);

                if (IsEnabled)
                {
                    traceCommand(tracepoint, contextId, area, layer, string.Format(System.Globalization.CultureInfo.InvariantCulture, format, methodName));
                }
            }

			public virtual void TraceWebRequestStop(int tracepoint, string area, string layer, string methodName)
			{
                // Pairs with TraceWebRequestStart and uses the WebRequestStop event (id 3).
                TraceLeave(innerLog.WebRequestStop, tracepoint, _requestContext.ContextId, area, layer, Properties.Resources.WebRequestStop, methodName);
            }

			public virtual void TraceLeave(int tracepoint, string area, string layer, string methodName)
			{
                // Ordinary leaves go to the Message event (id 1) with the Leaving format.
                TraceLeave(innerLog.Message, tracepoint, _requestContext.ContextId, area, layer, Properties.Resources.Leaving, methodName);
			}

			public virtual void TraceException(int tracepoint, string area, string layer, System.Exception ex)
			{
			}
			public virtual void TraceException(int tracepoint, System.Diagnostics.TraceLevel level, string area, string layer, System.Exception ex)
			{
			}
			public virtual void TraceSql(int tracepoint, string dataSource, string database, string operation, short retries, bool success, int executionTime)
			{
			}
			#endregion
		}
	}
}
