using System;
using System.Linq;
using VideoOS.Platform.Transact.Connector.Property;
using VideoOS.Transact.Common.Connector.Property;
using VideoOS.Transact.Common.WCF.Client;
using VideoOS.Transact.Common.WCF.DataContracts;

namespace VideoOS.Transact.Common.WCF
{
    public static class ConnectorPropertyConverter
    {
        /// <summary>
        /// Converts a connector property to a dto for communication purposes. 
        /// </summary>
        /// <param name="property">The property instance.</param>
        /// <param name="_client">Client used to send queries to encrypt/decrypt passwords.</param>
        /// <returns>A ConnectorPropertyDto instance to send over the WCF channel.</returns>
        public static ConnectorPropertyDto ConvertToDto(ConnectorProperty property, ITransactAdminClient _client)
        {
            // The client is passed on as it is, because the property decides how to serialize its
            // value with it.
            if (property == null)
                throw new ArgumentNullException(nameof(property));
            return new ConnectorPropertyDto
            {
                Key = property.Key,
                Value = property.GetSerializedValue(_client)
            };
        }

        /// <summary>
        /// Converts a ConnectorPropertyDto from WCF communication to a ConnectorProperty. 
        /// </summary>
        /// <param name="propertyDto">The dto instance.</param>
        /// <param name="propertyDefinitions">A set of property definitions that can be used to create a property of the correct type.</param>
        /// <returns>A ConnectorProperty instance.</returns>
        public static ConnectorProperty ConvertFromDto(ConnectorPropertyDto propertyDto, System.Collections.Generic.IEnumerable<ConnectorPropertyDefinition> propertyDefinitions)
        {
            if (propertyDto == null)
                throw new ArgumentNullException(nameof(propertyDto));
            if (propertyDefinitions == null)
                throw new ArgumentNullException(nameof(propertyDefinitions));

            // Keys are matched exactly and the first match wins, so a duplicate key in the
            // definitions is ignored.
            var definition = propertyDefinitions.FirstOrDefault(d => d.Key == propertyDto.Key);
            // Returns null rather than throwing when no definition matches the key, so callers
            // must handle unknown keys.
            return definition?.CreateConnectorProperty(propertyDto.Value);
        }
    }
}
