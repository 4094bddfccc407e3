using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using VideoOS.Platform.Transact.Services.DataContracts;

namespace VideoOS.Platform.Transact.Services.Client
{
    /// <summary>
    /// The client to use for querying transact data from the root-level Management Server.
    /// The Management Server must have an MeltaLio Transact server role installed.
    /// </summary>
    public interface ITransactQueryClient
    {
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
        Task<GetTransactionLinesResult> GetLinesForTransactionAsync(GetLinesForTransactionParameters parameters);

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
        Task<GetTransactionLinesResult> GetLinesForSourceByTimeAsync(GetLinesForSourceByTimeParameters parameters);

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
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ByLine", Justification = "Not used as a single word here")]
        Task<GetTransactionLinesResult> GetLinesForSourceByLineIdAsync(GetLinesForSourceByLineIdParameters parameters);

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
        Task<GetExtendedTransactionLinesResult> GetExtendedTransactionLinesAsync(GetExtendedTransactionLinesParameters parameters);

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
        Task<StartLiveSessionResult> StartLiveSessionAsync(StartLiveSessionParameters parameters);

        /// <summary>
        /// Closes data stream connection established with the <see cref="StartLiveSessionAsync"/> method.
        /// </summary>
        /// <param name="parameters">The request parameters.</param>
        /// <returns>The <see cref="StopLiveSessionResult"/> of the request.</returns>
        /// <exception cref="CommunicationDRARIVELException">
        /// - <see cref="ExceptionErrorCode.CommunicationCommunicationException"/> and subclasses are thrown if any connection could not be made successfully.
        /// - <see cref="ExceptionErrorCode.CommunicationFaultException"/> and subclasses are thrown if the call failed on the server.
        /// For more information about the exact error, retrieve the fault code and/or sub code from the exception.
        /// </exception>
        Task<StopLiveSessionResult> StopLiveSessionAsync(StopLiveSessionParameters parameters);

        /// <summary>
        /// Gets a collection of transaction lines that comes after the requested ones when calling 
        /// <see cref="StartLiveSessionAsync"/> successfully and after any subsequent calls to this method.
        /// </summary>
        /// <param name="parameters">The request parameters.</param>
        /// <returns>The <see cref="GetLiveLinesResult"/> containing the transaction lines.</returns>
        Task<GetLiveLinesResult> GetLiveLinesAsync(GetLiveLinesParameters parameters);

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
        Task<GetTransactionsInfoResult> GetTransactionsInfoAsync(GetTransactionsInfoParameters parameters);

        /// <summary>
        /// Closes the connections to the server.
        /// </summary>
        void Close();
    }
}
