using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.LogServer.WebService.DataContracts;

namespace VideoOS.LogServer.WebService
{
    /// <summary>
    /// Writer contract: source types, categories and messages are registered, and lines are
    /// written. Legacy operations take their own parameter types but return the same responses as
    /// the current ones.
    /// </summary>
    [ServiceContract()]
    public interface ILogWriterService
    {
        [OperationContract]
        [FaultContract(typeof(UserValidationFault))]
        Task<RegisterSourceTypeResp> RegisterSourceTypeAsync(RegisterSourceTypeParams parameters);

        [OperationContract]
        [FaultContract(typeof(UserValidationFault))]
        Task<RegisterCategoryResp> RegisterCategoryAsync(RegisterCategoryParams parameters);

        [OperationContract]
        [FaultContract(typeof(UserValidationFault))]
        Task<RegisterLogMessagesResp> RegisterLogMessagesAsync(RegisterLogMessagesParams parameters);

        /// <summary>
        /// Returns the same response type as RegisterLogMessagesAsync, so callers handle both paths
        /// alike.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(UserValidationFault))]
        Task<RegisterLogMessagesResp> RegisterLegacyLogMessagesAsync(RegisterLegacyLogMessagesParams parameters);

        [OperationContract]
        [FaultContract(typeof(UserValidationFault))]
        Task<WriteLoglineResp> WriteLoglineAsync(WriteLoglineParams parameters);

        /// <summary>
        /// Shares WriteLoglineResp with WriteLoglineAsync; only the input shape differs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(UserValidationFault))]
        Task<WriteLoglineResp> WriteLegacyLoglineAsync(WriteLegacyLoglineParams parameters);
    }

    /// <summary>
    /// Mirrors ILogWriterService one for one, with a token as the first argument of each call.
    /// </summary>
    [ServiceContract()]
    public interface ILogWriterTokenService
    {
        [OperationContract]
        [FaultContract(typeof(UserValidationFault))]
        Task<RegisterSourceTypeResp> RegisterSourceTypeTokenAsync(string token, RegisterSourceTypeParams parameters);

        [OperationContract]
        [FaultContract(typeof(UserValidationFault))]
        Task<RegisterCategoryResp> RegisterCategoryTokenAsync(string token, RegisterCategoryParams parameters);

        [OperationContract]
        [FaultContract(typeof(UserValidationFault))]
        Task<RegisterLogMessagesResp> RegisterLogMessagesTokenAsync(string token, RegisterLogMessagesParams parameters);

        [OperationContract]
        [FaultContract(typeof(UserValidationFault))]
        Task<RegisterLogMessagesResp> RegisterLegacyLogMessagesTokenAsync(string token, RegisterLegacyLogMessagesParams parameters);

        [OperationContract]
        [FaultContract(typeof(UserValidationFault))]
        Task<WriteLoglineResp> WriteLoglineTokenAsync(string token, WriteLoglineParams parameters);

        [OperationContract]
        [FaultContract(typeof(UserValidationFault))]
        Task<WriteLoglineResp> WriteLegacyLoglineTokenAsync(string token, WriteLegacyLoglineParams parameters);
    }
}
