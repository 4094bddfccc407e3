/*
 * Exposes transaction queries and live sessions as a WCF service. Each public operation passes the
 * caller's token, a body and its own name to the inherited CallWithAuthentication. Historical
 * reads go straight to the database manager. Live viewing follows a fixed order: StartLiveSession
 * returns a session id with recent lines, GetLiveLinesAsync polls that session by id, and
 * StopLiveSession closes it. Faults carry a QueryServiceFaultDetail code, with Sender for request
 * problems and Receiver for server-side ones.
 */
using System;
using VideoOS.Platform.Transact.Services.DataContracts;
using VideoOS.Transact.Server.Authentication;
using VideoOS.Transact.Server.Database;
using VideoOS.Transact.Server.Database.Exceptions;
using VideoOS.Transact.Server.Logging;
using VideoOS.Transact.Server.Session;
using System.Threading.Tasks;
using System.Linq;
using System.ServiceModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using VideoOS.Platform.Transact.Services.Resources;

namespace VideoOS.Transact.Server.Service
{
    /// <summary>
    /// Single instance with Multiple concurrency means one object serves every client call and
    /// calls run in parallel, so both managers below are shared by all concurrent requests.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    internal class TransactQueryService : TransactServiceBase, ITransactQueryService
    {
        /// <summary>
        /// Holds the sessions StartLiveSession creates, so the later poll and stop calls can find
        /// them by id.
        /// </summary>
        private readonly LiveSessionManager _liveSessionManager;
        private readonly IDatabaseManager _databaseManager;

        public TransactQueryService(TransactEnvironment transactEnvironment, IAuthenticator authenticator, ILog log, LiveSessionManager liveSessionManager, IDatabaseManager databaseManager)
            : base(transactEnvironment, authenticator, log)
        {
            _liveSessionManager = liveSessionManager;
            _databaseManager = databaseManager;
        }

        /// <summary>
        /// Authentication failures are blamed on the caller, hence the Sender fault code with
        /// InvalidAuthentication as the detail.
        /// </summary>
        protected override FaultException CreateAuthenticationFaultException()
        {
            return new FaultException<QueryServiceFaultDetail>(new QueryServiceFaultDetail()
            {
                ErrorCode = (int)QueryServiceFaultErrorCodes.InvalidAuthentication,
            }, "Invalid authentication", new FaultCode("Sender"));
        }

        /// <summary>
        /// Catch-all server fault with a fixed message: Receiver code and Unclassified detail.
        /// </summary>
        protected override FaultException CreateServerFaultException()
        {
            return new FaultException<QueryServiceFaultDetail>(new QueryServiceFaultDetail()
            {
                ErrorCode = (int)QueryServiceFaultErrorCodes.Unclassified,
            }, "Server exception", new FaultCode("Receiver"));
        }

        /// <summary>
        /// Checks the specific exception types first: an unknown or unlicensed source id is a
        /// request error (Sender), and any other DatabaseException falls through to
        /// GenericDatabaseException with Receiver.
        /// </summary>
        protected override FaultException CreateDatabaseFaultException(DatabaseException databaseException)
        {
            if (databaseException is UnknownSourceDatabaseException)
                return new FaultException<QueryServiceFaultDetail>(new QueryServiceFaultDetail()
                {
                    ErrorCode = (int)QueryServiceFaultErrorCodes.UnknownSource,
                }, "Unknown source id", new FaultCode("Sender"));
            if (databaseException is UnlicensedSourceDatabaseException)
                return new FaultException<QueryServiceFaultDetail>(new QueryServiceFaultDetail()
                {
                    ErrorCode = (int)QueryServiceFaultErrorCodes.UnlicensedSource,
                }, "Unlicensed source", new FaultCode("Sender"));

            return new FaultException<QueryServiceFaultDetail>(new QueryServiceFaultDetail()
            {
                ErrorCode = (int)QueryServiceFaultErrorCodes.GenericDatabaseException,
            }, "Generic database exception", new FaultCode("Receiver"));
        }

        /// <summary>
        /// Returns rather than throws, so callers write throw at the call site. CallerMemberName
        /// fills methodName with the calling operation, which for the lambdas below is the
        /// enclosing method, e.g. StopLiveSession.
        /// </summary>
        private Exception LogAndCreateInvalidSessionIdFaultException(Guid sessionId, [CallerMemberName] string methodName = "")
        {
            _log.Error(this, string.Format(CultureInfo.InvariantCulture, "Invalid session id in call: {0}. SessionId = {1}", methodName, sessionId));
            return new FaultException<QueryServiceFaultDetail>(new QueryServiceFaultDetail()
            {
                ErrorCode = (int)QueryServiceFaultErrorCodes.InvalidSessionId,
            }, "Invalid session id", new FaultCode("Sender"));
        }
        /// <summary>
        /// The trailing string literal is the operation name handed to CallWithAuthentication and
        /// has to be kept in step with the method name by hand, as in every operation here.
        /// </summary>
        public async Task<GetTransactionLinesResult> GetLinesForTransactionAsync(string token, GetLinesForTransactionParameters parameters)
        {
            return await CallWithAuthentication(token, async () =>
                new GetTransactionLinesResult
                {
                    TransactionLines = await _databaseManager.GetLinesForTransactionAsync(parameters.SourceId, parameters.TransactionId)
                },
                "GetLinesForTransactionAsync");
        }

        /// <summary>
        /// Asks for CountBefore lines before UtcTime and CountAfter lines after it, for one source.
        /// </summary>
        public async Task<GetTransactionLinesResult> GetLinesForSourceByTimeAsync(string token, GetLinesForSourceByTimeParameters parameters)
        {
            return await CallWithAuthentication(token, async () =>
                new GetTransactionLinesResult
                {
                    TransactionLines = await _databaseManager.GetLinesForSourceByTimeAsync(parameters.SourceId, parameters.UtcTime, parameters.CountBefore, parameters.CountAfter)
                },
                "GetLinesForSourceByTimeAsync");
        }

        public async Task<GetTransactionLinesResult> GetLinesForSourceByLineIdAsync(string token, GetLinesForSourceByLineIdParameters parameters)
        {
            return await CallWithAuthentication(token, async () =>
                new GetTransactionLinesResult
                {
                    TransactionLines = await _databaseManager.GetLinesForSourceByLineIdAsync(parameters.SourceId, parameters.LineId, parameters.CountBefore, parameters.CountAfter)
                },
                "GetLinesForSourceByLineIdAsync");
        }

        /// <summary>
        /// Every filter and paging field is forwarded unchanged; no validation happens at this
        /// layer.
        /// </summary>
        public async Task<GetExtendedTransactionLinesResult> GetExtendedTransactionLinesAsync(string token, GetExtendedTransactionLinesParameters parameters)
        {
            return await CallWithAuthentication(token, async () =>
                new GetExtendedTransactionLinesResult
                {
                    TransactionLines = await _databaseManager.GetTransactionsByFilterAsync(parameters.SourceIds, parameters.UtcFrom, parameters.UtcTo, parameters.Substring, parameters.From, parameters.Count, parameters.SortOrder)
                },
                "GetExtendedTransactionLinesAsync");
        }

        public StartLiveSessionResult StartLiveSession(string token, StartLiveSessionParameters parameters)
        {
            return CallWithAuthentication(token, () =>
            {
                // The source's read lock is taken before the session starts and held until the
                // backlog has been read, so both steps run under one lock. The finally releases it
                // on every path, including the faults thrown below.
                _databaseManager.AcquireReadLockFor(parameters.SourceId);
                try
                {
                    var liveSession = _liveSessionManager.StartLiveSession(parameters.SourceId);
                    // A null session is reported as a Receiver fault with the fixed message
                    // "Session manager closed."
                    if (liveSession == null)
                    {
                        throw new FaultException<QueryServiceFaultDetail>(new QueryServiceFaultDetail()
                        {
                            ErrorCode = (int)QueryServiceFaultErrorCodes.Unclassified,
                        }, "Session manager closed.", new FaultCode("Receiver"));
                    }
                    // DateTime.MaxValue with CountAfter 0 selects the newest lines. With a
                    // PrecedingLineCount of 20, this asks for up to 20 lines before that point and
                    // none after, blocking on Result.
                    var lines = _databaseManager.GetLinesForSourceByTimeAsync(parameters.SourceId, DateTime.MaxValue, parameters.PrecedingLineCount, 0).Result;

                    // Only the final line is annotated: its IsLastLine is set from whether Item2
                    // of its transaction's info has a value. An empty backlog skips that extra
                    // lookup.
                    if (lines.Any())
                    {
                        var lastTransaction = _databaseManager.GetTransactionInfoAsync(lines.Last().TransactionId).Result;
                        lines.Last().IsLastLine = lastTransaction.Item2.HasValue;
                    }

                    return new StartLiveSessionResult
                    {
                        SessionId = liveSession.SessionId,
                        TransactionLines = lines
                    };
                }
                finally
                {
                    _databaseManager.ReleaseReadLockFor(parameters.SourceId);
                }
            },
            "StartLiveSession");
        }

        public StopLiveSessionResult StopLiveSession(string token, StopLiveSessionParameters parameters)
        {
            return CallWithAuthentication(token, () =>
            {
                LiveSession liveSession;
                // An id the manager does not return is logged and sent back as an InvalidSessionId
                // Sender fault.
                if (!_liveSessionManager.TryGetLiveSession(parameters.SessionId, out liveSession))
                {
                    throw LogAndCreateInvalidSessionIdFaultException(parameters.SessionId);
                }
                // StopLiveSessionResult carries no data, so success is signalled only by the
                // absence of a fault.
                liveSession.Close();
                return new StopLiveSessionResult { };
            },
            "StopLiveSession");
        }

        /// <summary>
        /// Waits on the session for new lines, passing parameters.Timeout through to
        /// LiveSession.GetLinesAsync.
        /// </summary>
        public async Task<GetLiveLinesResult> GetLiveLinesAsync(string token, GetLiveLinesParameters parameters)
        {
            return await CallWithAuthentication(token, async () =>
            {
                LiveSession liveSession;
                if (!_liveSessionManager.TryGetLiveSession(parameters.SessionId, out liveSession))
                {
                    throw LogAndCreateInvalidSessionIdFaultException(parameters.SessionId);
                }
                return new GetLiveLinesResult
                {
                    TransactionLines = await liveSession.GetLinesAsync(parameters.Timeout)
                };
            },
            "GetLiveLinesAsync");
        }

        public async Task<GetTransactionsInfoResult> GetTransactionsInfoAsync(string token, GetTransactionsInfoParameters parameters)
        {
            return await CallWithAuthentication(token, async () =>
                new GetTransactionsInfoResult
                {
                    TransactionInformation = await _databaseManager.GetTransactionsInfoAsync(parameters.SourceId, parameters.UtcFrom, parameters.UtcTo)
                }, "GetTransactionsInfoAsync");
        }
    }
}
