/*
 * Declares the WCF service contract that client proxies use to call the Transact admin service.
 * Every operation comes as a pair: a blocking method and a Task-returning method with the Async
 * suffix, which WCF treats as the same operation on the wire. Unlike ITransactAdminClient, every
 * method takes a token string before its parameters object. Sessions are not allowed, so nothing
 * carries over between calls and each call stands alone. The interface has no access modifier, so
 * it is internal to its assembly.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.Transact.Common.WCF.DataContracts;

namespace VideoOS.Transact.Common.WCF.Client
{
    /// <summary>
    /// Endpoint entries in application configuration must refer to the contract by its
    /// ConfigurationName. Namespace sets the XML namespace of the messages. Changing either value
    /// breaks matching with existing configuration or with the service.
    /// </summary>
    [ServiceContract(
        Namespace = "http://videoos.net/2/TransactService",
        ConfigurationName = "VideoOS.Transact.Common.WCF.Client.ITransactAdminService",
        SessionMode = SessionMode.NotAllowed)]
    interface ITransactAdminService
    {
        #region GetAvailableConnectors

        /// <summary>
        /// The fault contract lets the service report failures as a typed AdminServiceFaultDetail,
        /// which the client catches as FaultException&lt;AdminServiceFaultDetail&gt;. Each blocking
        /// operation below repeats this pattern.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AdminServiceFaultDetail))]
        GetAvailableConnectorsResult GetAvailableConnectors(string token, GetAvailableConnectorsParameters parameters);

        /// <summary>
        /// This is the Task-based twin of the method above, with the same token and parameters. It
        /// declares no fault contract of its own and relies on the pairing with its blocking
        /// method.
        /// </summary>
        [OperationContract]
        Task<GetAvailableConnectorsResult> GetAvailableConnectorsAsync(string token, GetAvailableConnectorsParameters parameters);

        #endregion

        #region GetConnectorPropertyDefinitions

        [OperationContract]
        [FaultContract(typeof(AdminServiceFaultDetail))]
        GetConnectorPropertyDefinitionsResult GetConnectorPropertyDefinitions(string token, GetConnectorPropertyDefinitionsParameters parameters);

        [OperationContract]
        Task<GetConnectorPropertyDefinitionsResult> GetConnectorPropertyDefinitionsAsync(string token, GetConnectorPropertyDefinitionsParameters parameters);

        #endregion

        #region ValidateConnectorProperties

        [OperationContract]
        [FaultContract(typeof(AdminServiceFaultDetail))]
        ValidateConnectorPropertiesResult ValidateConnectorProperties(string token, ValidateConnectorPropertiesParameters parameters);

        [OperationContract]
        Task<ValidateConnectorPropertiesResult> ValidateConnectorPropertiesAsync(string token, ValidateConnectorPropertiesParameters parameters);

        #endregion

        #region StartSourceDataInterception

        [OperationContract]
        [FaultContract(typeof(AdminServiceFaultDetail))]
        StartSourceDataInterceptionResult StartSourceDataInterception(string token, StartSourceDataInterceptionParameters parameters);

        [OperationContract]
        Task<StartSourceDataInterceptionResult> StartSourceDataInterceptionAsync(string token, StartSourceDataInterceptionParameters parameters);

        #endregion

        #region GetInterceptedSourceData

        [OperationContract]
        [FaultContract(typeof(AdminServiceFaultDetail))]
        GetInterceptedSourceDataResult GetInterceptedSourceData(string token, GetInterceptedSourceDataParameters parameters);

        [OperationContract]
        Task<GetInterceptedSourceDataResult> GetInterceptedSourceDataAsync(string token, GetInterceptedSourceDataParameters parameters);

        #endregion

        #region StopSourceDataInterception

        [OperationContract]
        [FaultContract(typeof(AdminServiceFaultDetail))]
        StopSourceDataInterceptionResult StopSourceDataInterception(string token, StopSourceDataInterceptionParameters parameters);

        [OperationContract]
        Task<StopSourceDataInterceptionResult> StopSourceDataInterceptionAsync(string token, StopSourceDataInterceptionParameters parameters);

        #endregion

        #region DeleteSource

        [OperationContract]
        [FaultContract(typeof(AdminServiceFaultDetail))]
        DeleteSourceResult DeleteSource(string token, DeleteSourceParameters parameters);

        [OperationContract]
        Task<DeleteSourceResult> DeleteSourceAsync(string token, DeleteSourceParameters parameters);

        #endregion

        #region EncryptProperty

        [OperationContract]
        [FaultContract(typeof(AdminServiceFaultDetail))]
        EncryptPropertyResult EncryptProperty(string token, EncryptPropertyParameters parameters);

        [OperationContract]
        Task<EncryptPropertyResult> EncryptPropertyAsync(string token, EncryptPropertyParameters parameters);

        #endregion

        #region DecryptProperty

        [OperationContract]
        [FaultContract(typeof(AdminServiceFaultDetail))]
        DecryptPropertyResult DecryptProperty(string token, DecryptPropertyParameters parameters);

        /// <summary>
        /// This is the last pair in the contract. Like all the others, it is request-reply: it
        /// takes the token and a parameters object and returns a result object.
        /// </summary>
        [OperationContract]
        Task<DecryptPropertyResult> DecryptPropertyAsync(string token, DecryptPropertyParameters parameters);

        #endregion
    }
}
