using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.Transact.Common.WCF.DataContracts;

namespace VideoOS.Transact.Common.WCF.Client
{
    /// <summary>
    /// Interface to the WCF client which is used to communicate with the Transact Admin Service.
    /// </summary>
    public interface ITransactAdminClient
    {
        #region GetAvailableConnectors

        /// <summary>
        /// Gets the connectors that are available to install for a specific source type.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <returns>Result.</returns>
        Task<GetAvailableConnectorsResult> GetAvailableConnectorsAsync(GetAvailableConnectorsParameters parameters);

        #endregion

        #region GetConnectorPropertyDefinitions

        /// <summary>
        /// Gets the connector property definitions.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <returns>Result.</returns>
        Task<GetConnectorPropertyDefinitionsResult> GetConnectorPropertyDefinitionsAsync(GetConnectorPropertyDefinitionsParameters parameters);

        #endregion

        #region ValidateConnectorProperties

        /// <summary>
        /// Validates the connector properties.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <returns>Result.</returns>
        Task<ValidateConnectorPropertiesResult> ValidateConnectorPropertiesAsync(ValidateConnectorPropertiesParameters parameters);

        #endregion

        #region StartSourceDataInterception

        /// <summary>
        /// Starts the source data interception.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <returns>Result.</returns>
        Task<StartSourceDataInterceptionResult> StartSourceDataInterceptionAsync(StartSourceDataInterceptionParameters parameters);

        #endregion

        #region GetInterceptedSourceData

        /// <summary>
        /// Gets the intercepted source data.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <returns>Result.</returns>
        Task<GetInterceptedSourceDataResult> GetInterceptedSourceDataAsync(GetInterceptedSourceDataParameters parameters);

        #endregion

        #region StopSourceDataInterception

        /// <summary>
        /// Stops the source data interception.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <returns>Result.</returns>
        Task<StopSourceDataInterceptionResult> StopSourceDataInterceptionAsync(StopSourceDataInterceptionParameters parameters);

        #endregion

        #region DeleteSource

        /// <summary>
        /// Deletes the source.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <returns>Result.</returns>
        Task<DeleteSourceResult> DeleteSourceAsync(DeleteSourceParameters parameters);

        #endregion

        #region EncryptProperty

        /// <summary>
        /// Encrypts a property.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <returns>Result.</returns>
        Task<EncryptPropertyResult> EncryptPropertyAsync(EncryptPropertyParameters parameters);

        #endregion

        #region DecryptProperty

        /// <summary>
        /// Decrypts a property.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <returns>Result.</returns>
        Task<DecryptPropertyResult> DecryptPropertyAsync(DecryptPropertyParameters parameters);

        #endregion
    }
}
