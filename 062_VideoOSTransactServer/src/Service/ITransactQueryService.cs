using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.Platform.Transact.Services.DataContracts;

namespace VideoOS.Transact.Server.Service
{
    /// <summary>
    /// The service contract.
    /// </summary>
    [ServiceContract(Namespace = "http://videoos.net/2/TransactService", Name = "ITransactQueryService", SessionMode = SessionMode.NotAllowed)]
    internal interface ITransactQueryService
    {
        /// <summary>
        /// Gets all lines of a given transaction.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(QueryServiceFaultDetail))]
        Task<GetTransactionLinesResult> GetLinesForTransactionAsync(string token, GetLinesForTransactionParameters parameters);

        /// <summary>
        /// Gets a number of lines or timestamps limited by the given filter.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(QueryServiceFaultDetail))]
        Task<GetTransactionLinesResult> GetLinesForSourceByTimeAsync(string token, GetLinesForSourceByTimeParameters parameters);

        /// <summary>
        /// Gets a number of lines or timestamps limited by the given filter.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(QueryServiceFaultDetail))]
        Task<GetTransactionLinesResult> GetLinesForSourceByLineIdAsync(string token, GetLinesForSourceByLineIdParameters parameters);

        /// <summary>
        /// Gets a number of lines and timestamps limited by the given filter using extended information.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(QueryServiceFaultDetail))]
        Task<GetExtendedTransactionLinesResult> GetExtendedTransactionLinesAsync(string token, GetExtendedTransactionLinesParameters parameters);

        /// <summary>
        /// Starts a stream for live transactions.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(QueryServiceFaultDetail))]
        StartLiveSessionResult StartLiveSession(string token, StartLiveSessionParameters parameters);

        /// <summary>
        /// Stops a stream for live transactions.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(QueryServiceFaultDetail))]
        StopLiveSessionResult StopLiveSession(string token, StopLiveSessionParameters parameters);

        /// <summary>
        /// Gets new transaction lines as they are being added to the database, if a live session is registered for the source.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(QueryServiceFaultDetail))]
        Task<GetLiveLinesResult> GetLiveLinesAsync(string token, GetLiveLinesParameters parameters);

        /// <summary>
        /// Gets all the transaction info of given transactions within the given timeframe.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(QueryServiceFaultDetail))]
        Task<GetTransactionsInfoResult> GetTransactionsInfoAsync(string token, GetTransactionsInfoParameters parameters);
    }
}
