/*
 * Declares the two WCF contracts through which clients read stored log lines. Every operation
 * returns a Task, so an implementation can await storage work instead of blocking a service
 * thread. Fetching is split by log type into audit, system and rule operations. The reader
 * contract and its token twin expose different operation sets and different typed faults, so each
 * contract has to be checked on its own before a caller relies on it.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.LogServer.WebService.DataContracts;

namespace VideoOS.LogServer.WebService
{
    // The operations are named as .NET Framework names them (without Async); Mono's WCF keeps
    // the method name.
    /// <summary>
    /// Query contract for reading logs: a session is started, its lines are fetched by log type,
    /// and it is ended. Each call declares the same three typed faults, so clients can tell bad
    /// credentials, an unknown session and a timed-out query apart.
    /// </summary>
    [ServiceContract()]
    public interface ILogReaderService
    {
        [OperationContract(Name = "StartQuerySession")]
        [FaultContract(typeof(UserValidationFault))]
        [FaultContract(typeof(UnknownSessionFault))]
        [FaultContract(typeof(QueryTimeoutFault))]
        Task<StartQuerySessionResp> StartQuerySessionAsync(StartQuerySessionParams parameters);

        /// <summary>
        /// The audit, system and rule fetches all take FetchLoglinesParams and differ only in their
        /// response type. A field added to FetchLoglinesParams therefore reaches all three
        /// operations, and in both contracts.
        /// </summary>
        [OperationContract(Name = "FetchAuditLoglines")]
        [FaultContract(typeof(UserValidationFault))]
        [FaultContract(typeof(UnknownSessionFault))]
        [FaultContract(typeof(QueryTimeoutFault))]
        Task<FetchAuditLoglinesResp> FetchAuditLoglinesAsync(FetchLoglinesParams parameters);

        [OperationContract(Name = "FetchSystemLoglines")]
        [FaultContract(typeof(UserValidationFault))]
        [FaultContract(typeof(UnknownSessionFault))]
        [FaultContract(typeof(QueryTimeoutFault))]
        Task<FetchSystemLoglinesResp> FetchSystemLoglinesAsync(FetchLoglinesParams parameters);

        [OperationContract(Name = "FetchRuleLoglines")]
        [FaultContract(typeof(UserValidationFault))]
        [FaultContract(typeof(UnknownSessionFault))]
        [FaultContract(typeof(QueryTimeoutFault))]
        Task<FetchRuleLoglinesResp> FetchRuleLoglinesAsync(FetchLoglinesParams parameters);

        [OperationContract(Name = "EndQuerySession")]
        [FaultContract(typeof(UserValidationFault))]
        [FaultContract(typeof(UnknownSessionFault))]
        [FaultContract(typeof(QueryTimeoutFault))]
        Task<EndQuerySessionResp> EndQuerySessionAsync(EndQuerySessionParams parameters);

        /// <summary>
        /// GetFilterValues and GetFilterValuesTimestamp differ only in their parameter type and
        /// return the same GetFilterValuesResp. A client can therefore handle the result of either
        /// call with one code path.
        /// </summary>
        [OperationContract(Name = "GetFilterValues")]
        [FaultContract(typeof(UserValidationFault))]
        [FaultContract(typeof(UnknownSessionFault))]
        [FaultContract(typeof(QueryTimeoutFault))]
        Task<GetFilterValuesResp> GetFilterValuesAsync(GetFilterValuesParams parameters);

        [OperationContract(Name = "GetFilterValuesTimestamp")]
        [FaultContract(typeof(UserValidationFault))]
        [FaultContract(typeof(UnknownSessionFault))]
        [FaultContract(typeof(QueryTimeoutFault))]
        Task<GetFilterValuesResp> GetFilterValuesTimestampAsync(GetFilterValuesTimestampParams parameters);
    }
    
    /// <summary>
    /// The token twin of ILogReaderService: each operation takes the token string first, ahead of
    /// the same parameter object as its counterpart. Each operation declares only
    /// UserValidationFault, so UnknownSessionFault and QueryTimeoutFault are not typed faults on
    /// this contract.
    /// </summary>
    [ServiceContract()]
    public interface ILogReaderTokenService
    {
        [OperationContract(Name = "StartQuerySessionToken")]
        [FaultContract(typeof(UserValidationFault))]
        Task<StartQuerySessionResp> StartQuerySessionTokenAsync(string token, StartQuerySessionParams parameters);

        [OperationContract(Name = "FetchAuditLoglinesToken")]
        [FaultContract(typeof(UserValidationFault))]
        Task<FetchAuditLoglinesResp> FetchAuditLoglinesTokenAsync(string token, FetchLoglinesParams parameters);

        [OperationContract(Name = "FetchSystemLoglinesToken")]
        [FaultContract(typeof(UserValidationFault))]
        Task<FetchSystemLoglinesResp> FetchSystemLoglinesTokenAsync(string token, FetchLoglinesParams parameters);

        [OperationContract(Name = "FetchRuleLoglinesToken")]
        [FaultContract(typeof(UserValidationFault))]
        Task<FetchRuleLoglinesResp> FetchRuleLoglinesTokenAsync(string token, FetchLoglinesParams parameters);

        [OperationContract(Name = "EndQuerySessionToken")]
        [FaultContract(typeof(UserValidationFault))]
        Task<EndQuerySessionResp> EndQuerySessionTokenAsync(string token, EndQuerySessionParams parameters);

        /// <summary>
        /// No token operation mirrors GetFilterValuesTimestamp, so a client that has only a token
        /// cannot run that query through this contract.
        /// </summary>
        [OperationContract(Name = "GetFilterValuesToken")]
        [FaultContract(typeof(UserValidationFault))]
        Task<GetFilterValuesResp> GetFilterValuesTokenAsync(string token, GetFilterValuesParams parameters);
   }
}
