using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.LogServer.WebService.DataContracts;

namespace VideoOS.LogServer.WebService
{
    /// <summary>
    ///     Service for configuring the Log Server. Using plugin client authentication (with credentials).
    /// </summary>
    [ServiceContract]
    public interface ILogConfigurationService
    {
        /// <summary>
        ///     Gets the log retentions.
        /// </summary>
        /// <returns>The retention values for Audit, System and Rule logs.</returns>
        [OperationContract]
        [FaultContract(typeof(UserValidationFault))]
        Task<GetLogRetentionsResp> GetLogRetentionsAsync();

        /// <summary>
        /// Gets the anonymous logging flag
        /// </summary>
        /// <returns>The Anonymous Logging parameter.</returns>
        [OperationContract]
        [FaultContract(typeof(UserValidationFault))]
        Task<GetAnonymousLoggingResp> GetAnonymousLoggingAsync();

        /// <summary>
        ///     Updates the log retentions.
        /// </summary>
        /// <param name="parameters">Retention values for Audit, System and Rule logs.</param>
        [OperationContract]
        [FaultContract(typeof(UserValidationFault))]
        Task<UpdateLogRetentionsResp> UpdateLogRetentionsAsync(UpdateLogRetentionsParams parameters);

        /// <summary>
        /// Updates the anonymous logging flag
        /// </summary>
        /// <param name="parameters">The Anonymous logging flag</param>
        [OperationContract]
        [FaultContract(typeof(UserValidationFault))]
        Task<UpdateAnonymousLoggingResp> UpdateAnonymousLoggingAsync(UpdateAnonymousLoggingParams parameters);
    }

    /// <summary>
    ///     Service for configuring the Log Server. Using token based client authentication.
    /// </summary>
    [ServiceContract]
    public interface ILogConfigurationTokenService
    {
        /// <summary>
        ///     Gets the log retentions.
        /// </summary>
        /// <param name="token">An user authentication token.</param>
        /// <returns>The retention values for Audit, System and Rule logs.</returns>
        [OperationContract]
        [FaultContract(typeof(UserValidationFault))]
        Task<GetLogRetentionsResp> GetLogRetentionsTokenAsync(string token);

        /// <summary>
        /// Gets the anonymous logging flag
        /// </summary>
        /// <param name="token">An user authentication token.</param>
        /// <returns>The Anonymous Logging parameter.</returns>
        [OperationContract]
        [FaultContract(typeof(UserValidationFault))]
        Task<GetAnonymousLoggingResp> GetAnonymousLoggingTokenAsync(string token);

        /// <summary>
        ///     Updates the log retentions.
        /// </summary>
        /// <param name="parameters">Retention values for Audit, System and Rule logs.</param>
        /// <param name="token">An user authentication token.</param>
        [OperationContract]
        [FaultContract(typeof(UserValidationFault))]
        Task<UpdateLogRetentionsResp> UpdateLogRetentionsTokenAsync(UpdateLogRetentionsParams parameters, string token);

        /// <summary>
        /// Updates the anonymous logging flag
        /// </summary>
        /// <param name="parameters">The Anonymous logging flag</param>
        /// <param name="token">An user authentication token.</param>
        [OperationContract]
        [FaultContract(typeof(UserValidationFault))]
        Task<UpdateAnonymousLoggingResp> UpdateAnonymousLoggingTokenAsync(UpdateAnonymousLoggingParams parameters, string token);
    }
}
