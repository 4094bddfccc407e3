/*
 * Wraps a connector instance so that its failures do not reach the caller. Every override first
 * checks that a wrapped instance exists; if not, it logs an error and returns early, and otherwise
 * it forwards the call inside a try block. Any exception from the wrapped instance goes to
 * SafeConnectorUtil.HandleConnectorException, which logs it and lets it propagate only when it is
 * an OutOfMemoryException.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Transact.Connector;
using VideoOS.Platform.Transact.Connector.Property;
using VideoOS.Transact.Server.Logging;

namespace VideoOS.Transact.Server.SafeConnector
{
    /// <summary>
    /// <see cref="ConnectorInstance"/> that supresses certain exceptions thrown by the wrapped <see cref="ConnectorInstance"/>.
    /// </summary>
    internal class SafeConnectorInstance : ConnectorInstance
    {
        /// <summary>
        /// The constructor does not reject null here, so each method checks this field before using
        /// it.
        /// </summary>
        private readonly ConnectorInstance _connectorInstance;
        /// <summary>
        /// Captured once so that handled exceptions are logged under the wrapped connector's full
        /// type name rather than this wrapper's.
        /// </summary>
        private readonly string _connectorTypeName;
        private readonly ILog _log;

        public SafeConnectorInstance(ConnectorInstance connectorInstance, ILog log)
        {
            // Only the log is required; a null connector is accepted and then reported as an error
            // on each call.
            if (log == null)
                throw new ArgumentNullException("log");

            _connectorInstance = connectorInstance;
            _connectorTypeName = connectorInstance != null ? connectorInstance.GetType().FullName : string.Empty;
            _log = log;
        }

        public override void Init(ITransactionDataReceiver transactionDataReceiver, IEnumerable<ConnectorProperty> properties)
        {
            if (_connectorInstance == null)
            {
                _log.Error(GetType().Name + ".Init()", "_connectorInstance is null");
                return;
            }

            try
            {
                _connectorInstance.Init(transactionDataReceiver, properties);
            }
            catch (Exception ex)
            {
                // HandleConnectorException returns false only for OutOfMemoryException, which the
                // bare throw rethrows with its original stack. Every other exception is logged and
                // swallowed, so Init returns to its caller as if it had succeeded.
                if (!SafeConnectorUtil.HandleConnectorException(_connectorTypeName, ex))
                    throw;
            }
        }

        public override void Close()
        {
            if (_connectorInstance == null)
            {
                _log.Error(GetType().Name + ".Close()", "_connectorInstance is null");
                return;
            }

            try
            {
                _connectorInstance.Close();
            }
            catch (Exception ex)
            {
                if (!SafeConnectorUtil.HandleConnectorException(_connectorTypeName, ex))
                    throw;
            }
        }

        public override ConnectorPropertyValidationResult ValidateProperties(IEnumerable<ConnectorProperty> properties)
        {
            if (_connectorInstance == null)
            {
                _log.Error(GetType().Name + ".ValidateProperties()", "_connectorInstance is null");
                // With no wrapped connector, callers get an invalid result instead of an
                // exception, so this case reads as a failed validation.
                return ConnectorPropertyValidationResult.CreateInvalidResult(null, "Connector insance is null");
            }

            try
            {
                return _connectorInstance.ValidateProperties(properties);
            }
            catch (Exception ex)
            {
                if (!SafeConnectorUtil.HandleConnectorException(_connectorTypeName, ex))
                    throw;

                // A swallowed exception becomes an invalid result whose message is the exception's
                // own message, so callers still see why validation failed.
                return ConnectorPropertyValidationResult.CreateInvalidResult(null, ex.Message);
            }
        }

        public override void UpdateProperties(IEnumerable<ConnectorProperty> properties)
        {
            if (_connectorInstance == null)
            {
                _log.Error(GetType().Name + ".UpdateProperties()", "_connectorInstance is null");
                return;
            }

            try
            {
                _connectorInstance.UpdateProperties(properties);
            }
            catch (Exception ex)
            {
                if (!SafeConnectorUtil.HandleConnectorException(_connectorTypeName, ex))
                    throw;
            }
        }
    }
}
