/*
 * Turns connector property definitions into typed property objects and turns properties back into
 * strings for storage. Creation uses dynamic dispatch to pick a private CreateProperty overload by
 * the definition's runtime type. A null serialized value means the definition's DefaultValue.
 * Serialization sends password properties through the admin client's encryption call and every
 * other property through ToString on its Value.
 */
using System;
using System.Globalization;
using System.Linq;
using VideoOS.Transact.Common.WCF.Client;
using VideoOS.Transact.Common.WCF.DataContracts;
using VideoOS.Platform;

namespace VideoOS.Transact.Common.Connector.Property
{
    #region extensions

    public static class ConnectorPropertyDefinitionExtensions
    {
        public static Platform.Transact.Connector.Property.ConnectorProperty CreateConnectorProperty(this Platform.Transact.Connector.Property.ConnectorPropertyDefinition definition)
        {
            // A null serialized value makes every overload fall back to the definition's
            // DefaultValue.
            return CreateConnectorProperty(definition, serializedValue: null);
        }

        public static Platform.Transact.Connector.Property.ConnectorProperty CreateConnectorProperty(this Platform.Transact.Connector.Property.ConnectorPropertyDefinition definition, string serializedValue)
        {
            if (definition == null)
            {
                throw new ArgumentNullException(nameof(definition));
            }
            // The dynamic argument binds at run time to the overload for the concrete definition
            // type; a definition type with no matching overload throws RuntimeBinderException.
            dynamic dynamicDefinition = definition;
            return CreateProperty(dynamicDefinition, serializedValue);
        }

        private static Platform.Transact.Connector.Property.ConnectorBooleanProperty CreateProperty(Platform.Transact.Connector.Property.ConnectorBooleanPropertyDefinition definition, string serializedValue)
        {
            // bool.Parse reads "True" or "false" case-insensitively and throws FormatException on
            // any other text, such as "1".
            return new Platform.Transact.Connector.Property.ConnectorBooleanProperty(definition.Key, serializedValue == null ? definition.DefaultValue : bool.Parse(serializedValue));
        }

        private static Platform.Transact.Connector.Property.ConnectorIntegerProperty CreateProperty(Platform.Transact.Connector.Property.ConnectorIntegerPropertyDefinition definition, string serializedValue)
        {
            // Invariant culture makes "1000" parse the same under any machine locale; non-numeric
            // or out-of-range text throws.
            return new Platform.Transact.Connector.Property.ConnectorIntegerProperty(definition.Key, serializedValue == null ? definition.DefaultValue : int.Parse(serializedValue, CultureInfo.InvariantCulture));
        }

        private static Platform.Transact.Connector.Property.ConnectorPasswordProperty CreateProperty(Platform.Transact.Connector.Property.ConnectorPasswordPropertyDefinition definition, string serializedValue)
        {
            // The serialized text is used unchanged as the password value.
            return new Platform.Transact.Connector.Property.ConnectorPasswordProperty(definition.Key, serializedValue == null ? definition.DefaultValue : serializedValue);
        }

        private static Platform.Transact.Connector.Property.ConnectorOptionProperty CreateProperty(Platform.Transact.Connector.Property.ConnectorOptionsPropertyDefinition definition, string serializedValue)
        {
            if (serializedValue == null)
            {
                return new Platform.Transact.Connector.Property.ConnectorOptionProperty(definition.Key, definition.DefaultValue);
            }


            // An unknown key is not an error. With option keys "A" and "B", a stored "C" is logged
            // and replaced by the default.
            if (!definition.ValueOptions.Any(o => o.Key == serializedValue))
            {
                EnvironmentManager.Instance.Log(true, nameof(ConnectorPropertyDefinitionExtensions), string.Format(CultureInfo.InvariantCulture, "Serialized value for {0} property does not represent a valid option: {1}. Using default value.", definition.DisplayName, serializedValue));
                return new Platform.Transact.Connector.Property.ConnectorOptionProperty(definition.Key, definition.DefaultValue);
            }

            return new Platform.Transact.Connector.Property.ConnectorOptionProperty(definition.Key, serializedValue);
        }

        private static Platform.Transact.Connector.Property.ConnectorStringProperty CreateProperty(Platform.Transact.Connector.Property.ConnectorStringPropertyDefinition definition, string serializedValue)
        {
            // Only null falls back to the default; an empty stored string is kept as the value.
            return new Platform.Transact.Connector.Property.ConnectorStringProperty(definition.Key, serializedValue ?? definition.DefaultValue);
        }
    }

    public static class ConnectorPropertyExtensions
    {
        public static string GetSerializedValue(this Platform.Transact.Connector.Property.ConnectorProperty connectorProperty, ITransactAdminClient _client)
        {
            if (connectorProperty == null)
            {
                throw new ArgumentNullException(nameof(connectorProperty));
            }

            // Passwords are tested first because only they need the client; the generic path below
            // would just call ToString on them.
            if (connectorProperty is Platform.Transact.Connector.Property.ConnectorPasswordProperty password)
            {
                return GetSerializedPassword(password, _client);
            }

            dynamic dynamicProperty = connectorProperty;
            // Run-time binding infers T from the property's ConnectorProperty<T> base; a property
            // without such a base fails at run time.
            return GetSerializedValue(dynamicProperty);
        }

        private static string GetSerializedValue<T>(Platform.Transact.Connector.Property.ConnectorProperty<T> property)
        {
            // A bool serializes as "True" or "False", which bool.Parse in CreateProperty reads
            // back. A null Value throws here.
            return property.Value.ToString();
        }

        private static string GetSerializedPassword(Platform.Transact.Connector.Property.ConnectorPasswordProperty property, ITransactAdminClient _client)
        {
            var parameters = new EncryptPropertyParameters() {  PlainText = property.Value.ToString() };
            try 
            { 
                // Result blocks until the encryption call completes, so any failure surfaces
                // wrapped in an AggregateException.
                return _client.EncryptPropertyAsync(parameters).Result.EncryptedText.ToString();
            }
            catch (AggregateException ae) 
            { 
                // Only service exceptions are logged, but every exception is rethrown with the
                // bare throw, which keeps the original stack trace.
                if (ae.Flatten().InnerException is VideoOS.Platform.Transact.Services.Exceptions.TransactServiceException)
                {
                    EnvironmentManager.Instance.Log(true, nameof(GetSerializedPassword), $"Failed to encrypt connectors properties. Exception: {ae}");
                }
                throw;
            }
        }
    }

    #endregion extensions
}
