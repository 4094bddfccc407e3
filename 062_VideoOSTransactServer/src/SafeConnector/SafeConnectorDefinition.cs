/*
 * Wraps a connector definition so that exceptions thrown by connector code go to
 * SafeConnectorUtil.HandleConnectorException instead of escaping directly. Each override calls the
 * wrapped definition inside a try. When the handler returns false, the original exception is
 * rethrown; otherwise a neutral fallback is returned: Guid.Empty, an empty string, an empty
 * sequence, or nothing for void calls. Connector instances made by the wrapped definition are
 * themselves wrapped in SafeConnectorInstance with the same log. Validate adds a check that
 * property keys and option value keys are unique across the whole definition.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Platform.Transact.Connector;
using VideoOS.Platform.Transact.Connector.Property;
using VideoOS.Transact.Server.Logging;

#pragma warning disable 1591
namespace VideoOS.Transact.Server.SafeConnector
{
    internal class SafeConnectorDefinition : ConnectorDefinition
    {
        private readonly ConnectorDefinition _connectorDefinition;
        /// <summary>
        /// Captured once in the constructor, so exception handling can name the connector's
        /// concrete type without calling into the wrapped object again.
        /// </summary>
        private readonly string _connectorTypeName;
        private readonly ILog _log;

        public SafeConnectorDefinition(ConnectorDefinition connectorDefinition, ILog log)
        {
            // Both arguments are checked here, so every later member can use them without null
            // checks.
            if (connectorDefinition == null) throw new ArgumentNullException("connectorDefinition");
            if (log == null) throw new ArgumentNullException("log");

            _connectorDefinition = connectorDefinition;
            _connectorTypeName = connectorDefinition.GetType().FullName;
            _log = log;
        }

        public override Guid Id
        {
            get
            {
                try
                {
                    return _connectorDefinition.Id;
                }
                catch (Exception ex)
                {
                    // The bare throw keeps the original stack trace; the fallback return below
                    // runs only when the handler returns true. Every other member follows the same
                    // pattern.
                    if (!SafeConnectorUtil.HandleConnectorException( _connectorTypeName, ex, "Id" ))
                        throw;
                }
                // Callers that compare Ids see Guid.Empty for a connector whose Id could not be
                // read.
                return Guid.Empty;
            }
        }

        public override string Name
        {
            get
            {
                try
                {
                    return _connectorDefinition.Name;
                }
                catch (Exception ex)
                {
                    if (!SafeConnectorUtil.HandleConnectorException( _connectorTypeName, ex, "Name" ))
                        throw;
                }
                return String.Empty;
            }
        }

        public override string DisplayName
        {
            get
            {
                try
                {
                    return _connectorDefinition.DisplayName;
                }
                catch (Exception ex)
                {                    
                    if (!SafeConnectorUtil.HandleConnectorException( _connectorTypeName, ex, "DisplayName" ))
                        throw;
                }
                return String.Empty;
            }
        }

        public override string VersionText
        {
            get
            {
                try
                {
                    return _connectorDefinition.VersionText;
                }
                catch (Exception ex)
                {
                    if (!SafeConnectorUtil.HandleConnectorException( _connectorTypeName, ex, "VersionText" ))
                        throw;
                }
                return String.Empty;
            }
        }

        public override string Manufacturer
        {
            get
            {
                try
                {
                    return _connectorDefinition.Manufacturer;
                }
                catch (Exception ex)
                {
                    if (!SafeConnectorUtil.HandleConnectorException( _connectorTypeName, ex, "Manufacturer" ))
                        throw;
                }
                return String.Empty;
            }
        }

        public override void Init()
        {
            try
            {
                _connectorDefinition.Init();
            }
            catch (Exception ex)
            {
                if (!SafeConnectorUtil.HandleConnectorException( _connectorTypeName, ex, "Init" ))
                    throw;
            }
        }

        public override void Close()
        {
            try
            {
                _connectorDefinition.Close();
            }
            catch (Exception ex)
            {
                if (!SafeConnectorUtil.HandleConnectorException( _connectorTypeName, ex, "Close" ))
                    throw;
            }
        }

        public override IEnumerable<ConnectorPropertyDefinition> GetPropertyDefinitions()
        {
            try
            {
                IEnumerable<ConnectorPropertyDefinition> definitions = _connectorDefinition.GetPropertyDefinitions();
                // A null result is logged and replaced by an empty sequence, so callers can always
                // enumerate what comes back.
                if (definitions == null)
                {
                    // Uses the guarded Name property, so building the log message cannot raise a
                    // second connector exception.
                    _log.Error(GetType().Name + ".GetPropertyDefinitions()", string.Format(CultureInfo.InvariantCulture, "Transact connector {0} returned null", Name));
                    return Enumerable.Empty<ConnectorPropertyDefinition>();
                }
                return definitions;
            }
            catch (Exception ex)
            {
                if (!SafeConnectorUtil.HandleConnectorException( _connectorTypeName, ex, "GetPropertyDefinitions" ))
                    throw;
            }
            return Enumerable.Empty<ConnectorPropertyDefinition>();
        }

        public override ConnectorInstance CreateConnectorInstance()
        {
            ConnectorInstance connectorInstance = null;
            try
            {
                // If creation throws and the handler returns true, connectorInstance stays null
                // and the wrapper below is built around null; otherwise the real instance is
                // wrapped.
                connectorInstance = _connectorDefinition.CreateConnectorInstance();                
            }
            catch (Exception ex)
            {
                if (!SafeConnectorUtil.HandleConnectorException( _connectorTypeName, ex, "CreateConnectorInstance" ))
                    throw;
            }

            return new SafeConnectorInstance(connectorInstance, _log);
        }

        internal bool Validate()
        {
            // Validation runs on the guarded definitions, so a connector whose
            // GetPropertyDefinitions fails yields an empty list, which validates as true.
            return ValidateConnectorPropertyDefinitions(GetPropertyDefinitions());
        }

        private bool ValidateConnectorPropertyDefinitions( IEnumerable<ConnectorPropertyDefinition> propertyDefinitions )
        {
            if (propertyDefinitions == null)
            {
                _log.Error("Connector property definitions error", "Response from GetPropertyDefinitions() cannot be null.");
                return false;
            }
            bool valid = true;
            // One dictionary holds both property keys and option value keys, each mapped to its
            // display name for the error text. An option key that equals any property key, or
            // another option's key, therefore counts as a duplicate. Example: a property keyed
            // 'Port' and an option keyed 'Port' in some option list log one error and make the
            // result false.
            var definitionMapingKeys = new Dictionary<string, string>();
            foreach ( var def in propertyDefinitions )
            {
                // A duplicate does not stop the loop: every collision is logged, and valid only
                // ever turns false. ContainsKey throws ArgumentNullException on a null key.
                if (definitionMapingKeys.ContainsKey( def.Key ))
                {
                    _log.Error("Connector property definitions error", "Duplicate definition key '" + def.Key + "' found. Used by both '" + definitionMapingKeys[def.Key] + "' and '" + def.DisplayName + "'.");
                    valid = false;
                }
                else
                {
                    definitionMapingKeys.Add( def.Key, def.DisplayName );
                }
                // Only option-type definitions add extra keys; every other definition is checked
                // by its own key alone.
                var optionsDef = def as ConnectorOptionsPropertyDefinition;
                if (optionsDef != null)
                {
                    foreach (var optionDef in optionsDef.ValueOptions)
                    {
                        if (definitionMapingKeys.ContainsKey( optionDef.Key ))
                        {
                            _log.Error("Connector property definitions error", "Duplicate value option key '" + optionDef.Key + "' found. Used by both '" + definitionMapingKeys[optionDef.Key] + "' and '" + optionDef.DisplayName + "'.");
                            valid = false;
                        }
                        else
                        {
                            definitionMapingKeys.Add( optionDef.Key, optionDef.DisplayName );
                        }
                    }
                }
            }
            return valid;
        }
    }
}
