/*
 * Declares the two WCF contracts through which producers feed the log server: registering source
 * types, categories and message definitions, and writing log lines. The plain contract takes one
 * parameter object per call. Its token twin takes a token string ahead of the same object. Every
 * operation returns a Task and declares UserValidationFault as its only typed fault.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.LogServer.WebService.DataContracts;

namespace VideoOS.LogServer.WebService
{
    // The operations are named as .NET Framework names them (without Async); Mono's WCF keeps
    // the method name.
    /// <summary>
    /// Writer contract: source types, categories and messages are registered, and lines are
    /// written. Legacy operations take their own parameter types but return the same responses as
    /// the current ones.
    /// </summary>
    [ServiceContract()]
    public interface ILogWriterService
    {
        /// <summary>
        /// Source types, categories and messages each have their own registration operation and
        /// response type. The parameter objects themselves are defined in the data contracts.
        /// </summary>
        [OperationContract(Name = "RegisterSourceType")]
        [FaultContract(typeof(UserValidationFault))]
        Task<RegisterSourceTypeResp> RegisterSourceTypeAsync(RegisterSourceTypeParams parameters);

        [OperationContract(Name = "RegisterCategory")]
        [FaultContract(typeof(UserValidationFault))]
        Task<RegisterCategoryResp> RegisterCategoryAsync(RegisterCategoryParams parameters);

        [OperationContract(Name = "RegisterLogMessages")]
        [FaultContract(typeof(UserValidationFault))]
        Task<RegisterLogMessagesResp> RegisterLogMessagesAsync(RegisterLogMessagesParams parameters);

        [OperationContract(Name = "RegisterLegacyLogMessages")]
        [FaultContract(typeof(UserValidationFault))]
        Task<RegisterLogMessagesResp> RegisterLegacyLogMessagesAsync(RegisterLegacyLogMessagesParams parameters);

        /// <summary>
        /// Current and legacy writes take different parameter types but return the same
        /// WriteLoglineResp. A client can therefore read the result the same way whichever form it
        /// sent.
        /// </summary>
        [OperationContract(Name = "WriteLogline")]
        [FaultContract(typeof(UserValidationFault))]
        Task<WriteLoglineResp> WriteLoglineAsync(WriteLoglineParams parameters);

        [OperationContract(Name = "WriteLegacyLogline")]
        [FaultContract(typeof(UserValidationFault))]
        Task<WriteLoglineResp> WriteLegacyLoglineAsync(WriteLegacyLoglineParams parameters);
    }

    /// <summary>
    /// The token twin of ILogWriterService. It has one operation for each writer operation, with
    /// the same name plus a Token suffix, each taking the token string before the same parameter
    /// object.
    /// </summary>
    [ServiceContract()]
    public interface ILogWriterTokenService
    {
        [OperationContract(Name = "RegisterSourceTypeToken")]
        [FaultContract(typeof(UserValidationFault))]
        Task<RegisterSourceTypeResp> RegisterSourceTypeTokenAsync(string token, RegisterSourceTypeParams parameters);

        [OperationContract(Name = "RegisterCategoryToken")]
        [FaultContract(typeof(UserValidationFault))]
        Task<RegisterCategoryResp> RegisterCategoryTokenAsync(string token, RegisterCategoryParams parameters);

        [OperationContract(Name = "RegisterLogMessagesToken")]
        [FaultContract(typeof(UserValidationFault))]
        Task<RegisterLogMessagesResp> RegisterLogMessagesTokenAsync(string token, RegisterLogMessagesParams parameters);

        [OperationContract(Name = "RegisterLegacyLogMessagesToken")]
        [FaultContract(typeof(UserValidationFault))]
        Task<RegisterLogMessagesResp> RegisterLegacyLogMessagesTokenAsync(string token, RegisterLegacyLogMessagesParams parameters);

        [OperationContract(Name = "WriteLoglineToken")]
        [FaultContract(typeof(UserValidationFault))]
        Task<WriteLoglineResp> WriteLoglineTokenAsync(string token, WriteLoglineParams parameters);

        /// <summary>
        /// Unlike the reader token contract, this one covers every operation of its plain
        /// counterpart, legacy ones included. A new writer operation therefore needs a token
        /// counterpart here to keep the two contracts matched.
        /// </summary>
        [OperationContract(Name = "WriteLegacyLoglineToken")]
        [FaultContract(typeof(UserValidationFault))]
        Task<WriteLoglineResp> WriteLegacyLoglineTokenAsync(string token, WriteLegacyLoglineParams parameters);
    }
}
