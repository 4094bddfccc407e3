using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.Transact.Common.WCF.DataContracts;

namespace VideoOS.Transact.Server.Service
{
    /// <summary>
    /// The service contract - all methods that should be published on the service.
    /// </summary>
    [ServiceContract(Namespace = "http://videoos.net/2/TransactService", Name = "ITransactAdminService",
        SessionMode = SessionMode.NotAllowed)]
    internal interface ITransactAdminService
    {
        /// <summary>
        /// Retrieves a list of available connectors.
        /// </summary>
        /// <param name="token">Client token.</param>
        /// <param name="parameters">Specifies filtering and number of items, if specified.</param>
        [OperationContract]
        [FaultContract(typeof(AdminServiceFaultDetail))]
        GetAvailableConnectorsResult GetAvailableConnectors(string token, GetAvailableConnectorsParameters parameters);

        /// <summary>
        /// Retrieves the property definitions of a connector.
        /// </summary>
        /// <param name="token">Client token.</param>
        /// <param name="parameters">Specifies the connectorId assigned by the service.</param>
        [OperationContract]
        [FaultContract(typeof(AdminServiceFaultDetail))]
        GetConnectorPropertyDefinitionsResult GetConnectorPropertyDefinitions(string token, GetConnectorPropertyDefinitionsParameters parameters);

        /// <summary>
        /// Validate, and potentially adjust, properties for the connector based on the property definitions.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AdminServiceFaultDetail))]
        ValidateConnectorPropertiesResult ValidateConnectorProperties(string token, ValidateConnectorPropertiesParameters parameters);

        /// <summary>
        /// Start receiving events from a certain Source
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AdminServiceFaultDetail))]
        StartSourceDataInterceptionResult StartSourceDataInterception(string token, StartSourceDataInterceptionParameters parameters);

        /// <summary>
        /// Retrieve a number of data samples. Starts the data interception if it does not exists.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AdminServiceFaultDetail))]
        GetInterceptedSourceDataResult GetInterceptedSourceData(string token, GetInterceptedSourceDataParameters parameters);

        /// <summary>
        /// Stops the source data interception for a certain Source.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AdminServiceFaultDetail))]
        StopSourceDataInterceptionResult StopSourceDataInterception(string token, StopSourceDataInterceptionParameters parameters);

        /// <summary>
        /// Deletes a source defined in the service asynchronously.
        /// </summary>
        /// <param name="token">The client token.</param>
        /// <param name="parameters">The configuration of the update.</param>
        [OperationContract]
        [FaultContract(typeof(AdminServiceFaultDetail))]
        Task<DeleteSourceResult> DeleteSourceAsync(string token, DeleteSourceParameters parameters);
    }
}
