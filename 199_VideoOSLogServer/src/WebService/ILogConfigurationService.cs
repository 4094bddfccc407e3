using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.LogServer.WebService.DataContracts;

namespace VideoOS.LogServer.WebService
{
    // The operations are named as .NET Framework names them (without Async); Mono's WCF keeps
    // the method name.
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
        [OperationContract(Name = "GetLogRetentions")]
        [FaultContract(typeof(UserValidationFault))]
        Task<GetLogRetentionsResp> GetLogRetentionsAsync();

        /// <summary>
        /// Gets the anonymous logging flag
        /// </summary>
        /// <returns>The Anonymous Logging parameter.</returns>
        [OperationContract(Name = "GetAnonymousLogging")]
        [FaultContract(typeof(UserValidationFault))]
        Task<GetAnonymousLoggingResp> GetAnonymousLoggingAsync();

        /// <summary>
        ///     Updates the log retentions.
        /// </summary>
        /// <param name="parameters">Retention values for Audit, System and Rule logs.</param>
        [OperationContract(Name = "UpdateLogRetentions")]
        [FaultContract(typeof(UserValidationFault))]
        Task<UpdateLogRetentionsResp> UpdateLogRetentionsAsync(UpdateLogRetentionsParams parameters);

        /// <summary>
        /// Updates the anonymous logging flag
        /// </summary>
        /// <param name="parameters">The Anonymous logging flag</param>
        [OperationContract(Name = "UpdateAnonymousLogging")]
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
        [OperationContract(Name = "GetLogRetentionsToken")]
        [FaultContract(typeof(UserValidationFault))]
        Task<GetLogRetentionsResp> GetLogRetentionsTokenAsync(string token);

        /// <summary>
        /// Gets the anonymous logging flag
        /// </summary>
        /// <param name="token">An user authentication token.</param>
        /// <returns>The Anonymous Logging parameter.</returns>
        [OperationContract(Name = "GetAnonymousLoggingToken")]
        [FaultContract(typeof(UserValidationFault))]
        Task<GetAnonymousLoggingResp> GetAnonymousLoggingTokenAsync(string token);

        /// <summary>
        ///     Updates the log retentions.
        /// </summary>
        /// <param name="parameters">Retention values for Audit, System and Rule logs.</param>
        /// <param name="token">An user authentication token.</param>
        [OperationContract(Name = "UpdateLogRetentionsToken")]
        [FaultContract(typeof(UserValidationFault))]
        Task<UpdateLogRetentionsResp> UpdateLogRetentionsTokenAsync(UpdateLogRetentionsParams parameters, string token);

        /// <summary>
        /// Updates the anonymous logging flag
        /// </summary>
        /// <param name="parameters">The Anonymous logging flag</param>
        /// <param name="token">An user authentication token.</param>
        [OperationContract(Name = "UpdateAnonymousLoggingToken")]
        [FaultContract(typeof(UserValidationFault))]
        Task<UpdateAnonymousLoggingResp> UpdateAnonymousLoggingTokenAsync(UpdateAnonymousLoggingParams parameters, string token);
    }
}
