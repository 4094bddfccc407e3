/*
 * Exposes log reading as a WCF service: a client starts a query session, pages through audit,
 * system or rule log lines with the returned session id, and then ends the session. It can also
 * ask for the values available for filters. Each operation has a variant that authenticates the
 * call's own credentials and a variant that takes a token. Each operation follows the same path:
 * log the call at debug level, validate the user for a permission, delegate to the query-session
 * reader, and map the result to data contracts. All of that runs inside Run, which turns known
 * failures into typed SOAP faults.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.AuditLog;
using VideoOS.LogServer.Authentication;
using VideoOS.LogServer.Exceptions;
using VideoOS.LogServer.Extensions;
using VideoOS.LogServer.Readers;
using VideoOS.LogServer.WebService.DataContracts;
using VideoOS.WebService.Common;

namespace VideoOS.LogServer.WebService
{
    /// <summary>
    /// One instance serves every call, and calls may run in parallel. The only state is the
    /// readonly fields set in the constructor, so no per-call data is kept on the object. With
    /// UseSynchronizationContext set to false, calls are not marshalled onto a captured
    /// synchronization context.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
                     ConcurrencyMode = ConcurrencyMode.Multiple,
                     UseSynchronizationContext = false)]
    internal class LogReaderService: ILogReaderService, ILogReaderTokenService
    {
        /// <summary>
        /// Used only by LogMethodCalled for debug tracing of incoming calls.
        /// </summary>
        private readonly ILog _logger;
        /// <summary>
        /// Every data operation delegates to this reader. The session ids it issues are returned to
        /// clients and passed back unchanged on fetch and end calls.
        /// </summary>
        private readonly IQuerySessionLogReader _logReader;
        /// <summary>
        /// In each operation, validation runs before any audit or reader call. Only the start
        /// methods use the returned user, taking its name for the audit entry.
        /// </summary>
        private readonly IUserAuthenticationWrapper _userAuthenticationWrapper;
        private readonly IAuditLogger _auditLogger;

        public LogReaderService(ILog logger,
                                IQuerySessionLogReader logReader,
                                IUserAuthenticationWrapper userAuthenticationWrapper,
                                IAuditLogger auditLogger)
        {
            // Null dependencies fail at construction rather than on the first request.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _logReader = logReader ?? throw new ArgumentNullException(nameof(logReader));
            _userAuthenticationWrapper = userAuthenticationWrapper
                                         ?? throw new ArgumentNullException(nameof(userAuthenticationWrapper));
            _auditLogger = auditLogger ?? throw new ArgumentNullException(nameof(auditLogger));
        }
        
        /// <summary>
        /// Authenticates with the call's credentials, records the read in the audit log, then opens
        /// a session. The response carries the session id and the total line count that clients use
        /// to page with FetchLoglinesParams.
        /// </summary>
        public Task<StartQuerySessionResp> StartQuerySessionAsync(StartQuerySessionParams parameters)
        {
            LogMethodCalled();
            return Run(async () =>
            {
                // The permission follows the requested log type; for example, LogType.Rule
                // requires LogAction.ReadRuleLogs.
                var user = _userAuthenticationWrapper.ValidateWithCredentials(
                    GetSecurityAction(parameters.QueryFilters.LogType));

                // The audit entry is written before the session is started, so the attempt is
                // recorded even if starting the query then fails.
                await _auditLogger.ReadLogStarted(parameters.QueryFilters.LogType,
                                                  parameters.QueryFilters.FromTime,
                                                  parameters.QueryFilters.ToTime,
                                                  user.Name,
                                                  RemoteEndpointAddress());

                // ToStorage converts the contract filters into the form the reader accepts, and
                // Language is passed through as given.
                var res = await _logReader.StartQuerySessionAsync(parameters.QueryFilters.ToStorage(),
                                                                  parameters.Language);
                return new StartQuerySessionResp
                {
                    QuerySessionId = res.QuerySessionId,
                    TotalLoglinesCount = res.TotalLoglinesCount
                };
            });
        }

        /// <summary>
        /// Same flow as StartQuerySessionAsync, except that the user is validated from the supplied
        /// token rather than from the call's credentials.
        /// </summary>
        public Task<StartQuerySessionResp> StartQuerySessionTokenAsync(string token,
                                                                       StartQuerySessionParams parameters)
        {
            LogMethodCalled();
            return Run(async () =>
            {
                var user = _userAuthenticationWrapper.ValidateWithToken(
                    token, GetSecurityAction(parameters.QueryFilters.LogType));
                
                await _auditLogger.ReadLogStarted(parameters.QueryFilters.LogType,
                                                  parameters.QueryFilters.FromTime,
                                                  parameters.QueryFilters.ToTime,
                                                  user.Name,
                                                  RemoteEndpointAddress());

                var res = await _logReader.StartQuerySessionAsync(parameters.QueryFilters.ToStorage(),
                                                                  parameters.Language);

                return new StartQuerySessionResp
                {
                    QuerySessionId = res.QuerySessionId,
                    TotalLoglinesCount = res.TotalLoglinesCount
                };
            });
        }
        
        /// <summary>
        /// The permission is fixed to ReadAuditLogs here and is not taken from the session.
        /// BatchSize and Offset go to the reader unchanged.
        /// </summary>
        public Task<FetchAuditLoglinesResp> FetchAuditLoglinesAsync(FetchLoglinesParams parameters)
        {
            LogMethodCalled();
            return Run(async () =>
                       {
                           _userAuthenticationWrapper.ValidateWithCredentials(LogAction.ReadAuditLogs);
                           var loglines =
                               await _logReader.FetchLoglinesAsync<Readers.Data.AuditLogline>(
                                   parameters.QuerySessionId,
                                   parameters.BatchSize,
                                   parameters.Offset);
                           return new FetchAuditLoglinesResp
                                  {
                                      Loglines = loglines.Select(l => l.ToDataContract())
                                  };
                       });
        }
        
        /// <summary>
        /// Token-authenticated counterpart of FetchAuditLoglinesAsync, with the same permission and
        /// paging.
        /// </summary>
        public Task<FetchAuditLoglinesResp> FetchAuditLoglinesTokenAsync(string token, FetchLoglinesParams parameters)
        {
            LogMethodCalled();
            return Run(async () =>
            {
                _userAuthenticationWrapper.ValidateWithToken(token, LogAction.ReadAuditLogs);
                var loglines =
                    await _logReader.FetchLoglinesAsync<Readers.Data.AuditLogline>(parameters.QuerySessionId,
                                                                                   parameters.BatchSize,
                                                                                   parameters.Offset);
                return new FetchAuditLoglinesResp
                       {
                           Loglines = loglines.Select(l => l.ToDataContract())
                       };
            });
        }
        
        /// <summary>
        /// Same shape as the audit fetch, but requires ReadSystemLogs and reads SystemLogline
        /// records.
        /// </summary>
        public Task<FetchSystemLoglinesResp> FetchSystemLoglinesAsync(FetchLoglinesParams parameters)
        {
            LogMethodCalled();
            return Run(async () =>
            {
                _userAuthenticationWrapper.ValidateWithCredentials(LogAction.ReadSystemLogs);
                var loglines =
                    await _logReader.FetchLoglinesAsync<Readers.Data.SystemLogline>(parameters.QuerySessionId,
                                                                                    parameters.BatchSize,
                                                                                    parameters.Offset);
                return new FetchSystemLoglinesResp
                       {
                           Loglines = loglines.Select(l => l.ToDataContract())
                       };
            });
        }
        
        /// <summary>
        /// Token-authenticated counterpart of FetchSystemLoglinesAsync.
        /// </summary>
        public Task<FetchSystemLoglinesResp> FetchSystemLoglinesTokenAsync(string token, 
                                                                           FetchLoglinesParams parameters)
        {
            LogMethodCalled();
            return Run(async () =>
            {
                _userAuthenticationWrapper.ValidateWithToken(token, LogAction.ReadSystemLogs);
                var loglines =
                    await _logReader.FetchLoglinesAsync<Readers.Data.SystemLogline>(parameters.QuerySessionId,
                                                                                    parameters.BatchSize,
                                                                                    parameters.Offset);
                return new FetchSystemLoglinesResp
                       {
                           Loglines = loglines.Select(l => l.ToDataContract())
                       };
            });
        }
        
        /// <summary>
        /// Same shape as the audit fetch, but requires ReadRuleLogs and reads RuleLogline records.
        /// </summary>
        public Task<FetchRuleLoglinesResp> FetchRuleLoglinesAsync(FetchLoglinesParams parameters)
        {
            LogMethodCalled();
            return Run(async () =>
            {
                _userAuthenticationWrapper.ValidateWithCredentials(LogAction.ReadRuleLogs);
                var loglines =
                    await _logReader.FetchLoglinesAsync<Readers.Data.RuleLogline>(parameters.QuerySessionId,
                                                                                  parameters.BatchSize,
                                                                                  parameters.Offset);
                return new FetchRuleLoglinesResp
                       {
                           Loglines = loglines.Select(l => l.ToDataContract())
                       };
            });
        }

        /// <summary>
        /// Token-authenticated counterpart of FetchRuleLoglinesAsync.
        /// </summary>
        public Task<FetchRuleLoglinesResp> FetchRuleLoglinesTokenAsync(string token, FetchLoglinesParams parameters)
        {
            LogMethodCalled();
            return Run(async () =>
            {
                _userAuthenticationWrapper.ValidateWithToken(token, LogAction.ReadRuleLogs);
                var loglines =
                    await _logReader.FetchLoglinesAsync<Readers.Data.RuleLogline>(parameters.QuerySessionId,
                                                                                  parameters.BatchSize,
                                                                                  parameters.Offset);
                return new FetchRuleLoglinesResp
                       {
                           Loglines = loglines.Select(l => l.ToDataContract())
                       };
            });
        }
        
        /// <summary>
        /// Ending a session checks only that the caller authenticates, with no log permission. If
        /// the reader throws UnknownQuerySessionException for the id, the client gets an
        /// UnknownSessionFault.
        /// </summary>
        public Task<EndQuerySessionResp> EndQuerySessionAsync(EndQuerySessionParams parameters)
        {
            LogMethodCalled();
            return Run(async () =>
            {
                // Called without an action, unlike the other operations.
                _userAuthenticationWrapper.ValidateWithCredentials();
                await _logReader.EndQuerySessionAsync(parameters.QuerySessionId);
                return new EndQuerySessionResp();
            });
        }

        public Task<EndQuerySessionResp> EndQuerySessionTokenAsync(string token, EndQuerySessionParams parameters)
        {
            LogMethodCalled();
            return Run(async () =>
            {
                _userAuthenticationWrapper.ValidateWithToken(token);
                await _logReader.EndQuerySessionAsync(parameters.QuerySessionId);
                return new EndQuerySessionResp();
            });
        }

        /// <summary>
        /// Returns the values available for the given filter types of one log type, with no time
        /// range. The permission is chosen from LogType, as when a session is started.
        /// </summary>
        public Task<GetFilterValuesResp> GetFilterValuesAsync(GetFilterValuesParams parameters)
        {
            LogMethodCalled();
            return Run(async () =>
                       {
                           _userAuthenticationWrapper.ValidateWithCredentials(
                               GetSecurityAction(parameters.LogType));
                           var res = await _logReader.GetFilterValuesAsync(parameters.Language, 
                                                                           parameters.LogType, 
                                                                           parameters.FilterTypes);
                           return new GetFilterValuesResp { FilterValues = res};
                       });
        }

        /// <summary>
        /// Same as GetFilterValuesAsync, but FromTime and ToTime are passed on to restrict the
        /// values to that time range.
        /// </summary>
        public Task<GetFilterValuesResp> GetFilterValuesTimestampAsync(GetFilterValuesTimestampParams parameters)
        {
            LogMethodCalled();
            return Run(async () =>
                       {
                           _userAuthenticationWrapper.ValidateWithCredentials(
                               GetSecurityAction(parameters.LogType));
                           var res = await _logReader.GetFilterValuesAsync(parameters.Language, 
                                                                           parameters.LogType,
                                                                           parameters.FromTime,
                                                                           parameters.ToTime,
                                                                           parameters.FilterTypes);
                           return new GetFilterValuesResp { FilterValues = res};
                       });
        }

        /// <summary>
        /// Token-authenticated counterpart of GetFilterValuesAsync, without a time range.
        /// </summary>
        public Task<GetFilterValuesResp> GetFilterValuesTokenAsync(string token, GetFilterValuesParams parameters)
        {
            LogMethodCalled();
            return Run(async () =>
                       {
                           _userAuthenticationWrapper.ValidateWithToken(token, GetSecurityAction(parameters.LogType));
                           var res = await _logReader.GetFilterValuesAsync(parameters.Language, 
                                                                           parameters.LogType, 
                                                                           parameters.FilterTypes);
                           return new GetFilterValuesResp { FilterValues = res};
                       });
        }

        /// <summary>
        /// CallerMemberName fills in the name of the public operation that calls this. The remote
        /// endpoint lookup happens only when debug logging is enabled, so there is no cost
        /// otherwise.
        /// </summary>
        private void LogMethodCalled([CallerMemberName] string methodName = "")
        {
            if (_logger.IsDebugEnabled)
            {
                var clientEndPoint = RemoteEndpointAddress();
                
                _logger.LogDebug("{0}.{1} called from '{2}'", nameof(LogReaderService), methodName, clientEndPoint);
            }
        }

        /// <summary>
        /// Reads the client address from WCF's RemoteEndpointMessageProperty on the current
        /// operation. The result feeds both the debug trace and the audit entry.
        /// </summary>
        private static string RemoteEndpointAddress()
        {
            // Outside a WCF operation, or when the transport did not add the property, the method
            // returns null instead of throwing.
            if (OperationContext.Current?.IncomingMessageProperties != null && 
                OperationContext.Current.IncomingMessageProperties.TryGetValue(
                    RemoteEndpointMessageProperty.Name, out var endpointProperty))
            {
                return (endpointProperty as RemoteEndpointMessageProperty)?.Address;
            }
            return null;
        }
        
        /// <summary>
        /// Maps a log type to the permission needed to read it. Any other value yields
        /// LogAction.None, and the validation wrapper decides what None permits.
        /// </summary>
        private static LogAction GetSecurityAction(LogType logType)
        {
            switch (logType)
            {
                case LogType.System:
                    return LogAction.ReadSystemLogs;
                case LogType.Audit:
                    return LogAction.ReadAuditLogs;
                case LogType.Rule:
                    return LogAction.ReadRuleLogs;
                default:
                    return LogAction.None;
            }
        }
        
        /// <summary>
        /// Wraps every operation. Awaiting inside the try means that exceptions thrown
        /// synchronously by fn and those thrown by the awaited task are both caught.
        /// </summary>
        private static async Task<T> Run<T>(Func<Task<T>> fn)
        {
            try
            {
                return await fn();
            }
            catch (UnknownQuerySessionException)
            {
                // Each known failure becomes a fault contract the client can catch by type. The
                // new fault carries no details from the original exception. Exceptions of any
                // other type propagate unchanged.
                throw new FaultException<UnknownSessionFault>(new UnknownSessionFault());
            }
            catch (SqlQueryTimeoutException)
            {
                throw new FaultException<QueryTimeoutFault>(new QueryTimeoutFault());
            }
            catch (Common.UserAuthentication.UserValidationException)
            {
                throw new FaultException<UserValidationFault>(new UserValidationFault());
            }
        }
    }
}
