using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using VideoOS.Platform.Transact.Communication;
using VideoOS.Platform.Transact.Services.DataContracts;
using VideoOS.Platform.Transact.Services.Internal;

// ReSharper disable once CheckNamespace
namespace VideoOS.Platform.Transact.Services.Client
{
    /// <summary>
    /// The client to use for querying transact data from the root-level Management Server.
    /// The Management Server must have an MeltaLio Transact server role installed.
    /// </summary>
    public sealed class TransactQueryClient : ITransactQueryClient
    {
        private readonly WcfClientWrapper<TransactQueryServiceClient, ITransactQueryService> _clientWrapper;

        /// <summary>
        /// Creates a new <see cref="TransactQueryClient"/> that connects to the <see cref="ServerId"/>.
        /// </summary>
        /// <param name="serverId">The associated communication settings of the server to connect to.</param>
        public TransactQueryClient(ServerId serverId)
        {
            _clientWrapper = new WcfClientWrapper<TransactQueryServiceClient, ITransactQueryService>(
                serverId,
                "Transact/QueryServiceCredentials", "Transact/QueryServiceToken",
                (binding, endpoint) => new TransactQueryServiceClient(binding, endpoint),
                new HttpBindingFactory());
        }

        /// <summary>
        /// Gets a collection of transaction lines and the information about the requested transaction.
        /// </summary>
        /// <param name="parameters">The request parameters.</param>
        /// <returns>The <see cref="GetTransactionLinesResult"/> containing the transaction lines and the pagination information.</returns>
        /// <exception cref="CommunicationDRARIVELException">
        /// - <see cref="ExceptionErrorCode.CommunicationCommunicationException"/> and subclasses are thrown if any connection could not be made successfully.
        /// - <see cref="ExceptionErrorCode.CommunicationFaultException"/> and subclasses are thrown if the call failed on the server.
        /// For more information about the exact error, retrieve the fault code and/or sub code from the exception.
        /// - <see cref="ExceptionErrorCode.QueryMissingInputParameters"/> is thrown if max, startTime, endTime or sortOrder is not set in the request.
        /// - <see cref="ExceptionErrorCode.QueryTimeInterval"/> is thrown if the time interval for the request is invalid.
        /// - <see cref="ExceptionErrorCode.QueryInvalidMaxParameter"/> is thrown if the max parameter needs to have a valid value for the query.
        /// The minimum value is 1 and the maximum value is <see cref="GetLinesForTransactionParameters.MaxMaxResults"/>.
        /// - <see cref="ExceptionErrorCode.DatabaseConnectionIssue"/> is thrown if the database queries fails.
        /// </exception>
        public Task<GetTransactionLinesResult> GetLinesForTransactionAsync(GetLinesForTransactionParameters parameters)
        {
            return _clientWrapper.CallWithRetryAsync((client, token) => client.GetLinesForTransactionAsync(token, parameters));
        }

        /// <summary>
        /// Gets a collection of transaction lines and the information about the requested transaction.
        /// </summary>
        /// <param name="parameters">The request parameters.</param>
        /// <returns>The <see cref="GetTransactionLinesResult"/> containing the transaction lines and the pagination information.</returns>
        /// <exception cref="CommunicationDRARIVELException">
        /// - <see cref="ExceptionErrorCode.CommunicationCommunicationException"/> and subclasses are thrown if any connection could not be made successfully.
        /// - <see cref="ExceptionErrorCode.CommunicationFaultException"/> and subclasses are thrown if the call failed on the server.
        /// For more information about the exact error, retrieve the fault code and/or sub code from the exception.
        /// - <see cref="ExceptionErrorCode.QueryMissingInputParameters"/> is thrown if max, startTime, or endTime is not set in the request.
        /// - <see cref="ExceptionErrorCode.QueryTimeInterval"/> is thrown if the time interval for the request is invalid.
        /// - <see cref="ExceptionErrorCode.QueryInvalidMaxParameter"/> is thrown if the max parameter needs to have a valid value for the query.
        /// The minimum value is 1 and the maximum value is <see cref="GetLinesForSourceByTimeParameters.MaxMaxResults"/>.
        /// - <see cref="ExceptionErrorCode.DatabaseConnectionIssue"/> is thrown if the database queries fails.
        /// </exception>
        public Task<GetTransactionLinesResult> GetLinesForSourceByTimeAsync(GetLinesForSourceByTimeParameters parameters)
        {
            return _clientWrapper.CallWithRetryAsync((client, token) => client.GetLinesForSourceByTimeAsync(token, parameters));
        }

        /// <summary>
        /// Gets a collection of transaction lines and the information about the requested transaction.
        /// </summary>
        /// <param name="parameters">The request parameters.</param>
        /// <returns>The <see cref="GetTransactionLinesResult"/> containing the transaction lines and the pagination information.</returns>
        /// <exception cref="CommunicationDRARIVELException">
        /// - <see cref="ExceptionErrorCode.CommunicationCommunicationException"/> and subclasses are thrown if any connection could not be made successfully.
        /// - <see cref="ExceptionErrorCode.CommunicationFaultException"/> and subclasses are thrown if the call failed on the server.
        /// For more information about the exact error, retrieve the fault code and/or sub code from the exception.
        /// - <see cref="ExceptionErrorCode.QueryMissingInputParameters"/> is thrown if max, lineNumber or sortOrder is not set in the request.
        /// - <see cref="ExceptionErrorCode.QueryInvalidMaxParameter"/> is thrown if the max parameter needs to have a valid value for the query.
        /// The minimum value is 1 and the maximum value is <see cref="GetLinesForSourceByLineIdParameters.MaxMaxResults"/>.
        /// - <see cref="ExceptionErrorCode.DatabaseConnectionIssue"/> is thrown if the database queries fails.
        /// </exception>
        public Task<GetTransactionLinesResult> GetLinesForSourceByLineIdAsync(GetLinesForSourceByLineIdParameters parameters)
        {
            return _clientWrapper.CallWithRetryAsync((client, token) => client.GetLinesForSourceByLineIdAsync(token, parameters));
        }

        /// <summary>
        /// Gets a collection of transaction lines and the information about the requested transaction.
        /// </summary>
        /// <param name="parameters">The request parameters.</param>
        /// <returns>The <see cref="GetExtendedTransactionLinesResult"/> containing the transaction lines and the pagination information.</returns>
        /// <exception cref="CommunicationDRARIVELException">
        /// - <see cref="ExceptionErrorCode.CommunicationCommunicationException"/> and subclasses are thrown if any connection could not be made successfully.
        /// - <see cref="ExceptionErrorCode.CommunicationFaultException"/> and subclasses are thrown if the call failed on the server.
        /// For more information about the exact error, retrieve the fault code and/or sub code from the exception.
        /// - <see cref="ExceptionErrorCode.QueryMissingInputParameters"/> is thrown if the required parameters are missing from the query.
        /// - <see cref="ExceptionErrorCode.QueryInvalidMaxParameter"/> is thrown if the max parameter needs to have a valid value for the query.
        /// The minimum value is 1 and the maximum value is <see cref="GetExtendedTransactionLinesParameters.MaxMaxResults"/>.
        /// - <see cref="ExceptionErrorCode.DatabaseConnectionIssue"/> is thrown if the database queries fails.
        /// </exception>
        public Task<GetExtendedTransactionLinesResult> GetExtendedTransactionLinesAsync(GetExtendedTransactionLinesParameters parameters)
        {
            return _clientWrapper.CallWithRetryAsync((client, token) => client.GetExtendedTransactionLinesAsync(token, parameters));
        }

        /// <summary>
        /// Starts a live data request. Call this method before calling the <see cref="GetLiveLinesAsync"/> method.
        /// </summary>
        /// <param name="parameters">The request parameters.</param>
        /// <returns>The <see cref="StartLiveSessionResult"/> of the request.</returns>
        /// <exception cref="CommunicationDRARIVELException">
        /// - <see cref="ExceptionErrorCode.CommunicationCommunicationException"/> and subclasses are thrown if any connection could not be made successfully.
        /// - <see cref="ExceptionErrorCode.CommunicationFaultException"/> and subclasses are thrown if the call failed on the server.
        /// For more information about the exact error, retrieve the fault code and/or sub code from the exception.
        /// </exception>
        public Task<StartLiveSessionResult> StartLiveSessionAsync(StartLiveSessionParameters parameters)
        {
            return _clientWrapper.CallWithRetryAsync((client, token) => client.StartLiveSessionAsync(token, parameters));
        }

        public Task<StopLiveSessionResult> StopLiveSessionAsync(StopLiveSessionParameters parameters)
        {
            return _clientWrapper.CallWithRetryAsync((client, token) => client.StopLiveSessionAsync(token, parameters));
        }

        public Task<GetLiveLinesResult> GetLiveLinesAsync(GetLiveLinesParameters parameters)
        {
            return _clientWrapper.CallWithRetryAsync((client, token) => client.GetLiveLinesAsync(token, parameters));
        }

        /// <summary>
        /// Gets info about all transactions given the conditions in the <paramref name="parameters"/>.
        /// </summary>
        /// <param name="parameters">The request parameters.</param>
        /// <returns>The <see cref="GetTransactionsInfoResult"/> containing info about transactions.</returns>
        /// <exception cref="CommunicationDRARIVELException">
        /// - <see cref="ExceptionErrorCode.CommunicationCommunicationException"/> and subclasses are thrown if any connection could not be made successfully.
        /// - <see cref="ExceptionErrorCode.CommunicationFaultException"/> and subclasses are thrown if the call failed on the server.
        /// For more information about the exact error, retrieve the fault code and/or sub code from the exception.
        /// - <see cref="ExceptionErrorCode.QueryMissingInputParameters"/> is thrown if sortOrder is not set in the request.
        /// - <see cref="ExceptionErrorCode.QueryInvalidMaxParameter"/> is thrown if the max parameter needs to have a valid value for the query.
        /// The minimum value is 1 and the maximum value is <see cref="GetTransactionsInfoParameters.MaxMaxResults"/>.
        /// - <see cref="ExceptionErrorCode.DatabaseConnectionIssue"/> is thrown if the database queries fails.
        /// </exception>
        public Task<GetTransactionsInfoResult> GetTransactionsInfoAsync(GetTransactionsInfoParameters parameters)
        {
            return _clientWrapper.CallWithRetryAsync((client, token) => client.GetTransactionsInfoAsync(token, parameters));
        }

        /// <summary>
        /// Closes the connections to the server.
        /// </summary>
        public void Close()
        {
            _clientWrapper.Close();
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    internal class TransactQueryServiceClient : ClientBase<ITransactQueryService>, ITransactQueryService
    {
        public TransactQueryServiceClient()
        {
        }

        public TransactQueryServiceClient(string endpointConfigurationName) : base(endpointConfigurationName)
        {
        }

        public TransactQueryServiceClient(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress)
        {
        }

        public TransactQueryServiceClient(string endpointConfigurationName, EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress)
        {
        }

        public TransactQueryServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public GetTransactionLinesResult GetLinesForTransaction(string token, GetLinesForTransactionParameters parameters)
        {
            return Channel.GetLinesForTransaction(token, parameters);
        }

        public Task<GetTransactionLinesResult> GetLinesForTransactionAsync(string token, GetLinesForTransactionParameters parameters)
        {
            return Channel.GetLinesForTransactionAsync(token, parameters);
        }


        public GetTransactionLinesResult GetLinesForSourceByTime(string token, GetLinesForSourceByTimeParameters parameters)
        {
            return Channel.GetLinesForSourceByTime(token, parameters);
        }

        public Task<GetTransactionLinesResult> GetLinesForSourceByTimeAsync(string token, GetLinesForSourceByTimeParameters parameters)
        {
            return Channel.GetLinesForSourceByTimeAsync(token, parameters);
        }

        public GetTransactionLinesResult GetLinesForSourceByLineId(string token, GetLinesForSourceByLineIdParameters parameters)
        {
            return Channel.GetLinesForSourceByLineId(token, parameters);
        }

        public Task<GetTransactionLinesResult> GetLinesForSourceByLineIdAsync(string token, GetLinesForSourceByLineIdParameters parameters)
        {
            return Channel.GetLinesForSourceByLineIdAsync(token, parameters);
        }

        public GetExtendedTransactionLinesResult GetExtendedTransactionLines(string token, GetExtendedTransactionLinesParameters parameters)
        {
            return Channel.GetExtendedTransactionLines(token, parameters);
        }

        public Task<GetExtendedTransactionLinesResult> GetExtendedTransactionLinesAsync(string token, GetExtendedTransactionLinesParameters parameters)
        {
            return Channel.GetExtendedTransactionLinesAsync(token, parameters);
        }

        public StartLiveSessionResult StartLiveSession(string token, StartLiveSessionParameters parameters)
        {
            return Channel.StartLiveSession(token, parameters);
        }

        public Task<StartLiveSessionResult> StartLiveSessionAsync(string token, StartLiveSessionParameters parameters)
        {
            return Channel.StartLiveSessionAsync(token, parameters);
        }

        public StopLiveSessionResult StopLiveSession(string token, StopLiveSessionParameters parameters)
        {
            return Channel.StopLiveSession(token, parameters);
        }

        public Task<StopLiveSessionResult> StopLiveSessionAsync(string token, StopLiveSessionParameters parameters)
        {
            return Channel.StopLiveSessionAsync(token, parameters);
        }

        public GetLiveLinesResult GetLiveLines(string token, GetLiveLinesParameters parameters)
        {
            return Channel.GetLiveLines(token, parameters);
        }

        public Task<GetLiveLinesResult> GetLiveLinesAsync(string token, GetLiveLinesParameters parameters)
        {
            return Channel.GetLiveLinesAsync(token, parameters);
        }

        public GetTransactionsInfoResult GetTransactionsInfo(string token, GetTransactionsInfoParameters parameters)
        {
            return Channel.GetTransactionsInfo(token, parameters);
        }

        public Task<GetTransactionsInfoResult> GetTransactionsInfoAsync(string token, GetTransactionsInfoParameters parameters)
        {
            return Channel.GetTransactionsInfoAsync(token, parameters);
        }
    }
}
