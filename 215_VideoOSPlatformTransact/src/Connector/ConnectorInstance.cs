using System.Collections.Generic;
using VideoOS.Platform.Transact.Connector.Property;
using VideoOS.Platform.Transact.Internal;

// ReSharper disable once CheckNamespace
namespace VideoOS.Platform.Transact.Connector
{
    /// <summary>
    /// The class for a specific transaction connector instance (i.e. a specific configuration of
    /// a specific type of transaction connector) containing the main logic of the connector.
    /// Inherit from the <see cref="ConnectorInstance"/> class to create a custom transaction connector instance.
    /// </summary>
    /// <remarks>
    /// The implementation of <see cref="ConnectorInstance"/> must implement a parameterless constructor.
    /// </remarks>
    public abstract class ConnectorInstance
    {
        /// <summary>
        /// Initialize the transaction connector.
        /// This method is called before any other call to the connector.
        /// </summary>
        /// <param name="transactionDataReceiver">Receiver of all transaction data.
        /// This object will ensure that all data is persisted, and is time stamped correctly.</param>
        /// <param name="properties">Current user-selected options for this.
        /// It is filled with the default values for this connector, overwritten by the providers current settings.</param>
        public abstract void Init(
            ITransactionDataReceiver transactionDataReceiver,
            IEnumerable<ConnectorProperty> properties);

        /// <summary>
        /// Validates the properties before using them or updating the currently used ones.
        /// </summary>
        /// <param name="properties">The proposed map of properties.</param>
        /// <returns>The result of the validation.</returns>
        /// The value for either the <see cref="ConnectorPropertyValidationResult.InvalidPropertyKey"/>
        /// or <see cref="ConnectorPropertyValidationResult.ErrorText"/> must be set if the properties are invalid.
        public virtual ConnectorPropertyValidationResult ValidateProperties(IEnumerable<ConnectorProperty> properties)
        {
            // Default accepts every set, including an empty one, so a connector that needs no
            // checks need not override this.
            return ConnectorPropertyValidationResult.ValidResult;
        }

        /// <summary>
        /// Called when properties are updated, which are currently in use by the connector instance.
        /// </summary>
        /// <remarks>
        /// To get the updated property value, search the <paramref name="properties"/> for a property with
        /// a <see cref="ConnectorProperty.Key"/> which is equal to the property key to watch and use its value.
        /// </remarks>
        /// <param name="properties">The new properties.</param>
        public virtual void UpdateProperties(IEnumerable<ConnectorProperty> properties)
        {
        }

        /// <summary>
        /// Close the connector.
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Protected and parameterless because instances are created through the definition's
        /// factory method and subclasses must keep a parameterless constructor.
        /// </summary>
        protected ConnectorInstance()
        {
        }
    }
}
