using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.LogServer.Communication.LogReaderServiceReference;
using VideoOS.LogServer.Communication.DRARIVEL;

namespace VideoOS.LogServer.Communication.Readers
{
    /// <summary>
    /// Class for exchanging logline entries with the Log Server.
    /// </summary>
    internal class LogReader : ILogReader
    {
        /// <summary>
        /// This client is used when QueryToken returns null.
        /// </summary>
        private readonly IClientWrapper<LogReaderServiceClient> _clientWrapper;
        /// <summary>
        /// This client is used when QueryToken returns a token; every call on it passes the token
        /// explicitly.
        /// </summary>
        private readonly IClientWrapper<LogReaderTokenServiceClient> _tokenClientWrapper;
        /// <summary>
        /// This may be null, either through the two-argument constructor or when DRARIVEL is not
        /// initialized. Then QueryToken always returns null and every call goes through
        /// _clientWrapper.
        /// </summary>
        private readonly EnvironmentWrapper _environmentWrapper;
        /// <summary>
        /// Guid.Empty means no session. It is set from the server response on start and reset to
        /// Guid.Empty only after an end call succeeds.
        /// </summary>
        private Guid _querySessionId;

        /// <summary>
        /// Gets the total number of available loglines. Only known if requested at start query session: see <see cref="StartQuerySessionAsync" />
        /// </summary>
        /// <value>
        /// The total number of available loglines
        /// </value>
        public int TotalLoglinesCount { get; private set; }

        /// <summary>
        /// Check if a query session is active.
        /// </summary>
        public bool IsQuerySessionStarted => !_querySessionId.Equals(Guid.Empty);

        /// <summary>
        /// Initializes a new instance of the <see cref="LogReader"/> class.
        /// </summary>
        /// <param name="clientWrapper">The low level service client wrapper.</param>
        /// <param name="tokenClientWrapper">The low level service client wrapper with token.</param>
        public LogReader(
            IClientWrapper<LogReaderServiceClient> clientWrapper, IClientWrapper<LogReaderTokenServiceClient> tokenClientWrapper)
            : this(clientWrapper, tokenClientWrapper, null)
        { }

        /// <summary>
        /// Get or set the batch size used when querying for batches of loglines. The SDK client default is 100 loglines.
        /// This value can be changed. Do keep in mind the server has an upper threshold capping to 1000 loglines per batch.
        /// </summary>
        /// <value> Number of loglines sent in a batch</value>
        public int BatchSize { get; set; } = 100;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogReader" /> class.
        /// </summary>
        /// <param name="clientWrapper">The low level service client wrapper.</param>
        /// <param name="tokenClientWrapper">The low level service client wrapper with token.</param>
        /// <param name="environmentWrapper">The DRARIVEL environment wrapper.</param>
        public LogReader(
            IClientWrapper<LogReaderServiceClient> clientWrapper, 
            IClientWrapper<LogReaderTokenServiceClient> tokenClientWrapper, 
            EnvironmentWrapper environmentWrapper)
        {
            // The wrappers are stored as given; the reader owns no connection state of its own
            // besides the session id.
            _clientWrapper = clientWrapper;
            _tokenClientWrapper = tokenClientWrapper;
            _environmentWrapper = environmentWrapper;
        }

        /// <summary>
        /// Start a query session based on the specified filters.
        /// This operation allow the LogServer to initiate any
        /// database preparation or other uniqe operations many the 
        /// requested filter. Closing the query session by invoking 
        /// the <see cref="EndQuerySessionAsync" /> method allows
        /// the LogServer to remove the cached database, thus freeing
        /// valuable resources. 
        /// Note, the LogServer has a max query session limit and 
        /// clients are responsible for closing their sessions as they are no 
        /// longer used which ideally is done in a try finally block.
        /// </summary>
        /// <param name="queryFilters">The query filters.</param>
        /// <param name="language">The language to use. For example, "en-US".</param>
        /// <exception cref="System.ServiceModel.CommunicationException">Thrown when the communication fails to setup session.</exception>
        public async Task StartQuerySessionAsync(QueryFilters queryFilters, string language)
        {
            // The token is looked up on every call rather than cached here, so a token that
            // becomes available after construction is used by the next call.
            string token = QueryToken();
            if (token != null)
            {
                // The token variant sets _querySessionId and TotalLoglinesCount itself.
                await StartQuerySessionTokenAsync(token, queryFilters, language);
            }
            else
            {
                // If the call throws, _querySessionId and TotalLoglinesCount keep their previous
                // values.
                StartQuerySessionResp resp =
                    await _clientWrapper.CallWithRetryAsync(client => client.StartQuerySessionAsync(new StartQuerySessionParams
                    {
                        QueryFilters = queryFilters,
                        Language = language
                    }));
                // Starting again replaces the stored id without ending the earlier session. Only
                // the latest session can then be ended through this reader, so end the old one
                // first.
                _querySessionId = resp.QuerySessionId;
                TotalLoglinesCount = resp.TotalLoglinesCount;
            }
        }

        /// <summary>
        /// Start a query session based on the specified filters.
        /// This operation allow the LogServer to initiate any
        /// database preparation or other uniqe operations many the
        /// requested filter. Closing the query session by invoking
        /// the <see cref="EndQuerySessionAsync" /> method allows
        /// the LogServer to remove the cached database, thus freeing
        /// valuable resources.
        /// Note, the LogServer has a max query session limit and
        /// clients are responsible for closing their sessions as they are no
        /// longer used which ideally is done in a try finally block.
        /// </summary>
        /// <param name="token">Identity token used for authentication by the log server service.</param>
        /// <param name="queryFilters">The query filters.</param>
        /// <param name="language">The language to use. For example, "en-US".</param>
        /// <exception cref="System.ServiceModel.CommunicationException">Thrown when the communication fails to setup session.</exception>
        public async Task StartQuerySessionTokenAsync(string token, QueryFilters queryFilters, string language)
        {
            // If the call throws, the previous session id and count stay in place.
            StartQuerySessionResp resp =
                await _tokenClientWrapper.CallWithRetryAsync(client => client.StartQuerySessionTokenAsync(
                        token, new StartQuerySessionParams
                        {
                            QueryFilters = queryFilters,
                            Language = language
                        }));
            // The same overwrite rule applies as on the plain path: an earlier session id is lost
            // here if it was not ended.
            _querySessionId = resp.QuerySessionId;
            TotalLoglinesCount = resp.TotalLoglinesCount;
        }

        /// <summary>
        /// Fetch a batch of AuditLoglines based on current offset and session.
        /// </summary>
        /// <param name="offset">The offset used when grabbing a batch.</param>
        /// <returns>
        /// The loglines.
        /// </returns>
        /// <exception cref="System.ServiceModel.CommunicationException">Thrown when the communication fails to get log lines.</exception>
        public async Task<IEnumerable<AuditLogline>> FetchAuditLoglinesAsync(int offset)
        {
            // Each batch re-reads the token, so consecutive batches of one session can go through
            // different clients if the login state changes in between.
            string token = QueryToken();
            if (token != null)
            {
                return await FetchAuditLoglinesTokenAsync(token, offset);
            }
            else
            {
                // BatchSize is read at call time, so changing it between calls changes only the
                // following batches.
                return (await _clientWrapper.CallWithRetryAsync(client => client.FetchAuditLoglinesAsync(new FetchLoglinesParams
                {
                    QuerySessionId = _querySessionId,
                    BatchSize = BatchSize,
                    Offset = offset
                }))).Loglines;
            }
        }

        /// <summary>
        /// Fetch a batch of AuditLoglines based on current offset and session.
        /// </summary>
        /// <param name="token">Identity token used for authentication by the log server service.</param>
        /// <param name="offset">The offset used when grabbing a batch.</param>
        /// <returns>
        /// The loglines.
        /// </returns>
        /// <exception cref="System.ServiceModel.CommunicationException">Thrown when the communication fails to get log lines.</exception>
        public async Task<IEnumerable<AuditLogline>> FetchAuditLoglinesTokenAsync(string token, int offset)
        {
            // The session id is sent as currently stored; it must come from a prior start call for
            // the server to match the batch to a session.
            return (await _tokenClientWrapper.CallWithRetryAsync(
                client => client.FetchAuditLoglinesTokenAsync(token, new FetchLoglinesParams
                {
                    QuerySessionId = _querySessionId,
                    BatchSize = BatchSize,
                    Offset = offset
                }))).Loglines;
        }

        /// <summary>
        /// Fetch a batch of SystemLoglines based on current offset and session.
        /// </summary>
        /// <param name="offset">The offset used when grabbing a batch.</param>
        /// <returns>
        /// The loglines.
        /// </returns>
        /// <exception cref="System.ServiceModel.CommunicationException">Thrown when the communication fails to get log lines.</exception>
        public async Task<IEnumerable<SystemLogline>> FetchSystemLoglinesAsync(int offset)
        {
            string token = QueryToken();
            if (token != null)
            {
                return await FetchSystemLoglinesTokenAsync(token, offset);
            }
            else
            {
                return (await _clientWrapper.CallWithRetryAsync(client => client.FetchSystemLoglinesAsync(new FetchLoglinesParams
                {
                    QuerySessionId = _querySessionId,
                    BatchSize = BatchSize,
                    Offset = offset
                }))).Loglines;
            }
        }

        /// <summary>
        /// Fetch a batch of SystemLoglines based on current offset and session.
        /// </summary>
        /// <param name="token">Identity token used for authentication by the log server service.</param>
        /// <param name="offset">The offset used when grabbing a batch.</param>
        /// <returns>
        /// The loglines.
        /// </returns>
        /// <exception cref="System.ServiceModel.CommunicationException">Thrown when the communication fails to get log lines.</exception>
        public async Task<IEnumerable<SystemLogline>> FetchSystemLoglinesTokenAsync(string token, int offset)
        {
            return (await _tokenClientWrapper.CallWithRetryAsync(
                client => client.FetchSystemLoglinesTokenAsync(token, new FetchLoglinesParams
                {
                    QuerySessionId = _querySessionId,
                    BatchSize = BatchSize,
                    Offset = offset
                }))).Loglines;
        }

        /// <summary>
        /// Fetch a batch of RuleLoglines based on current offset and session.
        /// </summary>
        /// <param name="offset">The offset used when grabbing a batch.</param>
        /// <returns>
        /// The loglines.
        /// </returns>
        /// <exception cref="System.ServiceModel.CommunicationException">Thrown when the communication fails to get log lines.</exception>
        public async Task<IEnumerable<RuleLogline>> FetchRuleLoglinesAsync(int offset)
        {
            string token = QueryToken();
            if (token != null)
            {
                return await FetchRuleLoglinesTokenAsync(token, offset);
            }
            else
            {
                return (await _clientWrapper.CallWithRetryAsync(client => client.FetchRuleLoglinesAsync(new FetchLoglinesParams
                {
                    QuerySessionId = _querySessionId,
                    BatchSize = BatchSize,
                    Offset = offset
                }))).Loglines;
            }
        }

        /// <summary>
        /// Fetch a batch of RuleLoglines based on current offset and session.
        /// </summary>
        /// <param name="token">Identity token used for authentication by the log server service.</param>
        /// <param name="offset">The offset used when grabbing a batch.</param>
        /// <returns>
        /// The loglines.
        /// </returns>
        /// <exception cref="System.ServiceModel.CommunicationException">Thrown when the communication fails to get log lines.</exception>
        public async Task<IEnumerable<RuleLogline>> FetchRuleLoglinesTokenAsync(string token, int offset)
        {
            return (await _tokenClientWrapper.CallWithRetryAsync(
                client => client.FetchRuleLoglinesTokenAsync(token, new FetchLoglinesParams
                {
                    QuerySessionId = _querySessionId,
                    BatchSize = BatchSize,
                    Offset = offset
                }))).Loglines;
        }

        /// <summary>
        /// End the current query session allowing the LogServer to free up
        /// any resources used in the session.
        /// 
        /// Clients are responsible for closing their sessions as they are no
        /// longer used which ideally is done in a try finally block.
        /// </summary>
        /// <exception cref="System.ServiceModel.CommunicationException">Thrown when the communication fails to end session.</exception>
        public async Task EndQuerySessionAsync()
        {
            // Without a session nothing is sent. This makes the method usable from a finally block
            // even when the start call failed.
            if (!IsQuerySessionStarted)
            {
                return;
            }
            // The token is chosen at end time, not at start time.
            string token = QueryToken();
            if (token != null)
            {
                await EndQuerySessionTokenAsync(token);
            }
            else
            {
                // The params are built once outside the lambda, so every retry attempt sends the
                // same session id.
                EndQuerySessionParams endQuerySessionParams = new EndQuerySessionParams { QuerySessionId = _querySessionId };
                await _clientWrapper.CallWithRetryAsync(client => client.EndQuerySessionAsync(endQuerySessionParams));
                // The id is cleared only after the call returns. If it throws, the session still
                // counts as started and ending can be attempted again.
                _querySessionId = Guid.Empty;
            }
        }

        /// <summary>
        /// End the current query session allowing the LogServer to free up
        /// any resources used in the session.
        /// 
        /// Clients are responsible for closing their sessions as they are no
        /// longer used which ideally is done in a try finally block.
        /// </summary>
        /// <param name="token">Identity token used for authentication by the log server service.</param>
        /// <exception cref="System.ServiceModel.CommunicationException">Thrown when the communication fails to end session.</exception>
        public async Task EndQuerySessionTokenAsync(string token)
        {
            // This repeats the guard because the method is public and can be called directly,
            // bypassing EndQuerySessionAsync.
            if (!IsQuerySessionStarted)
            {
                return;
            }
            // The params are created once and reused by every attempt the wrapper makes.
            EndQuerySessionParams endQuerySessionParams = new EndQuerySessionParams { QuerySessionId = _querySessionId };
            await _tokenClientWrapper.CallWithRetryAsync(client => client.EndQuerySessionTokenAsync(token, endQuerySessionParams));
            // The id is cleared only on success, as on the plain path.
            _querySessionId = Guid.Empty;
        }

        /// <summary>
        /// Get the filter values.
        /// </summary>
        /// <param name="language">The language to use.</param>
        /// <param name="logType">Type of log.</param>
        /// <param name="filterTypes">The filter types.</param>
        /// <returns></returns>
        /// <exception cref="System.ServiceModel.CommunicationException">Thrown when the communication fails to get filter values.</exception>
        public async Task<IDictionary<FilterType, FilterValue[]>> GetFilterValuesAsync(string language, LogType logType, IEnumerable<FilterType> filterTypes)
        {
            string token = QueryToken();
            if (token != null)
            {
                return await GetFilterValuesTokenAsync(token, language, logType, filterTypes);
            }
            else
            {
                // filterTypes.ToArray() runs inside the lambda, so the sequence is enumerated each
                // time the wrapper invokes it. A lazy sequence must yield the same items every
                // time, and a null one throws when the lambda runs.
                return (await _clientWrapper.CallWithRetryAsync(
                    client => client.GetFilterValuesAsync(new GetFilterValuesParams
                    {
                        Language = language,
                        LogType = logType,
                        FilterTypes = filterTypes.ToArray()
                    }))).FilterValues;
            }
        }

        /// <summary>
        /// Get the filter values.
        /// </summary>
        /// <param name="token">Identity token used for authentication by the log server service.</param>
        /// <param name="language">The language to use.</param>
        /// <param name="logType">Type of log.</param>
        /// <param name="filterTypes">The filter types.</param>
        /// <returns></returns>
        /// <exception cref="System.ServiceModel.CommunicationException">Thrown when the communication fails to get filter values.</exception>
        public async Task<IDictionary<FilterType, FilterValue[]>> GetFilterValuesTokenAsync(
            string token, string language, LogType logType, IEnumerable<FilterType> filterTypes)
        {
            // filterTypes is enumerated inside the lambda here too, once per invocation.
            return (await _tokenClientWrapper.CallWithRetryAsync(
                client => client.GetFilterValuesTokenAsync(token, new GetFilterValuesParams
                {
                    Language = language,
                    LogType = logType,
                    FilterTypes = filterTypes.ToArray()
                }))).FilterValues;
        }

        /// <summary>
        /// Get the filter values.
        /// </summary>
        /// <param name="language">The language to use.</param>
        /// <param name="logType">Type of log.</param>
        /// <param name="fromTime">From time.</param>
        /// <param name="toTime">To time.</param>
        /// <param name="filterTypes">The filter types.</param>
        /// <returns></returns>
        /// <exception cref="System.ServiceModel.CommunicationException">Thrown when the communication fails to get filter values.</exception>
        public async Task<IDictionary<FilterType, FilterValue[]>> GetFilterValuesAsync(
            string language, LogType logType, DateTime fromTime, DateTime toTime, IEnumerable<FilterType> filterTypes)
        {
            string token = QueryToken();
            if (token != null)
            {
                return await GetFilterValuesTokenAsync(token, language, logType, filterTypes);
            }
            else
            {
                // This path calls the timestamp operation, which carries fromTime and toTime.
                return (await _clientWrapper.CallWithRetryAsync(
                    client => client.GetFilterValuesTimestampAsync(new GetFilterValuesTimestampParams
                    {
                        Language = language,
                        LogType = logType,
                        FromTime = fromTime,
                        ToTime = toTime,
                        FilterTypes = filterTypes.ToArray()
                    }))).FilterValues;
            }
        }

        /// <summary>
        /// Query Token used for login.
        /// </summary>
        private string QueryToken()
        {
            // A missing wrapper or missing login settings leads to the plain client.
            if ((_environmentWrapper != null) && (_environmentWrapper.LoginSettings != null))
            {
                if (_environmentWrapper.LoginSettings.IsBasicUser || // DualAuth is request per invokation in the inner client wrapper
                    _environmentWrapper.LoginSettings.IsOAuthIdentity)
                {
                    // A null Token also ends up on the plain client, because every caller checks
                    // for null.
                    return _environmentWrapper.LoginSettings.Token;
                }
            }
            // Any other login type returns null, so the plain client is used.
            return null;
        }
    }
}
