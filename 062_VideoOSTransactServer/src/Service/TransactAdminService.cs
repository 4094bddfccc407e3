/*
 * Implements the admin web service operations, each of which runs its work inside a
 * CallWithAuthentication call inherited from TransactServiceBase with the caller's token.
 * Connector operations first resolve a connector definition by id, then two culture names, and
 * build their results while a ThreadCulturePreserver scope is open. Failures reach the client as
 * FaultException<AdminServiceFaultDetail> with an error code. In the SOAP fault codes they use,
 * "Sender" blames the caller's input and "Receiver" blames the server. The source interception and
 * delete operations pass a source id through to TransactEnvironment and wrap what it returns.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.Transact.Common;
using VideoOS.Transact.Common.WCF;
using VideoOS.Transact.Common.WCF.DataContracts;
using VideoOS.Transact.Server.Authentication;
using VideoOS.Transact.Server.Database.Exceptions;
using VideoOS.Transact.Server.Logging;

namespace VideoOS.Transact.Server.Service
{
    /// <summary>
    /// WCF uses one shared instance of this class for every call and lets calls run concurrently,
    /// so per-call state stays in locals and only shared environment objects are touched.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    internal class TransactAdminService : TransactServiceBase, ITransactAdminService
    {
        public TransactAdminService(TransactEnvironment transactEnvironment, IAuthenticator authenticator, ILog log)
            : base(transactEnvironment, authenticator, log)
        {
        }

        /// <summary>
        /// Base class hook: an authentication failure is reported with the InvalidAuthentication
        /// code and a Sender fault code.
        /// </summary>
        protected override FaultException CreateAuthenticationFaultException()
        {
            return new FaultException<AdminServiceFaultDetail>(new AdminServiceFaultDetail { ErrorCode = (int)AdminServiceFaultErrorCodes.InvalidAuthentication }, "Invalid authentication", new FaultCode("Sender"));
        }

        /// <summary>
        /// A general server error is reported with the Unclassified code and a Receiver fault code,
        /// so no exception detail goes to the client.
        /// </summary>
        protected override FaultException CreateServerFaultException()
        {
            return new FaultException<AdminServiceFaultDetail>(new AdminServiceFaultDetail { ErrorCode = (int)AdminServiceFaultErrorCodes.Unclassified }, "Server exception", new FaultCode("Receiver"));
        }

        /// <summary>
        /// Every DatabaseException maps to the same GenericDatabaseException code, and the
        /// exception's own details are not passed into the fault.
        /// </summary>
        protected override FaultException CreateDatabaseFaultException(DatabaseException ex)
        {
            return new FaultException<AdminServiceFaultDetail>(new AdminServiceFaultDetail { ErrorCode = (int)AdminServiceFaultErrorCodes.GenericDatabaseException }, "Generic database exception", new FaultCode("Receiver"));
        }

        /// <summary>
        /// Returns the fault rather than throwing it, so callers write "throw LogAndCreate...()"
        /// and the compiler sees the lambda path end. CallerMemberName fills in the calling
        /// operation: a call from ValidateConnectorProperties logs "Invalid connector id in call:
        /// ValidateConnectorProperties. ConnectorId = ...".
        /// </summary>
        private Exception LogAndCreateInvalidConnectorIdFaultException(Guid connectorId, [CallerMemberName] string methodName = "")
        {
            _log.Error(this, string.Format(CultureInfo.InvariantCulture, "Invalid connector id in call: {0}. ConnectorId = {1}", methodName, connectorId));
            return new FaultException<AdminServiceFaultDetail>(new AdminServiceFaultDetail { ErrorCode = (int)AdminServiceFaultErrorCodes.InvalidConnectorId }, "Invalid connector id", new FaultCode("Sender"));
        }

        /// <summary>
        /// Returns null for Guid.Empty without a lookup, and also when the source manager finds no
        /// source with that id.
        /// </summary>
        private Platform.Transact.Connector.ConnectorInstance GetConnectorInstance(Guid sourceId)
        {
            if (sourceId != Guid.Empty)
            {
                var source = _transactEnvironment.SourceManager.GetSource(sourceId);
                if (source != null)
                {
                    return source.ConnectorInstance;
                }
            }
            return null;
        }

        /// <summary>
        /// An unknown culture name is logged with the calling operation's name and turned into an
        /// InvalidCultureName fault. A null name prints as "&lt;null&gt;" in the log text.
        /// </summary>
        private CultureInfo GetCultureInfo(string cultureName, [CallerMemberName] string methodName = "")
        {
            try
            {
                return CultureInfo.GetCultureInfo(cultureName);
            }
            catch (CultureNotFoundException)
            {
                _log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unable to resolve culture name parameter in call: {0}. CultureName = {1}", methodName, cultureName ?? "<null>"));
                throw new FaultException<AdminServiceFaultDetail>(new AdminServiceFaultDetail { ErrorCode = (int)AdminServiceFaultErrorCodes.InvalidCultureName }, "Invalid culture name", new FaultCode("Sender"));
            }
        }

        #region ITransactAdminService Members

        public GetAvailableConnectorsResult GetAvailableConnectors(string token, GetAvailableConnectorsParameters parameters)
        {
            return CallWithAuthentication(token, () =>
            {
                // Both cultures are resolved before the using block, so a bad culture name faults
                // before any thread culture is changed.
                var resourceCulture = GetCultureInfo(parameters.ResourceCultureName);
                var formatCulture = GetCultureInfo(parameters.FormatCultureName);
                using (new ThreadCulturePreserver(resourceCulture, formatCulture))
                {
                    // The query is deferred and only runs at ToArray below, still inside the using
                    // block, so DisplayName is read while the requested cultures are in effect;
                    // moving ToArray outside the block would change that.
                    var availableConnectors = from conn in _transactEnvironment.TransactConnectors
                                              select new ConnectorInformation
                                              {
                                                  Id = conn.Id,
                                                  LocalizedName = conn.DisplayName
                                              };

                    return new GetAvailableConnectorsResult
                    {
                        AvailableConnectors = availableConnectors.ToArray()
                    };
                }
            });
        }

        public GetConnectorPropertyDefinitionsResult GetConnectorPropertyDefinitions(string token, GetConnectorPropertyDefinitionsParameters parameters)
        {
            return CallWithAuthentication(token, () =>
            {
                // The connector id is checked before the culture names, so an unknown id is
                // reported even when the culture names are also invalid.
                var connectorDefinition = _transactEnvironment.TransactConnectors.FirstOrDefault(conn => conn.Id == parameters.ConnectorId);
                if (connectorDefinition == null)
                {
                    throw LogAndCreateInvalidConnectorIdFaultException(parameters.ConnectorId);
                }

                var resourceCulture = GetCultureInfo(parameters.ResourceCultureName);
                var formatCulture = GetCultureInfo(parameters.FormatCultureName);
                using (new ThreadCulturePreserver(resourceCulture, formatCulture))
                {
                    var propertyDefinitions = connectorDefinition.GetPropertyDefinitions();
                    return new GetConnectorPropertyDefinitionsResult
                    {
                        ConnectorPropertyDefinitions = propertyDefinitions.Select<dynamic, dynamic>(prop => ConnectorPropertyDefinitionConverter.ConvertToDto(prop)).Cast<ConnectorPropertyDefinitionDto>().ToArray()
                    };
                }
            });
        }

        public ValidateConnectorPropertiesResult ValidateConnectorProperties(string token, ValidateConnectorPropertiesParameters parameters)
        {
            return CallWithAuthentication(token, () =>
            {
                var connectorDefinition = _transactEnvironment.TransactConnectors.FirstOrDefault(conn => conn.Id == parameters.ConnectorId);
                if (connectorDefinition == null)
                {
                    throw LogAndCreateInvalidConnectorIdFaultException(parameters.ConnectorId);
                }

                var resourceCulture = GetCultureInfo(parameters.ResourceCultureName);
                var formatCulture = GetCultureInfo(parameters.FormatCultureName);
                using (new ThreadCulturePreserver(resourceCulture, formatCulture))
                {
                    var propertyDefinitions = connectorDefinition.GetPropertyDefinitions();
                    // Select is lazy, so the Any check below and ValidateProperties each run
                    // ConvertFromDto over the input again. A null entry marks a property that did
                    // not convert against the current definitions.
                    var properties = parameters.Properties.Select(p => ConnectorPropertyConverter.ConvertFromDto(p, propertyDefinitions));
                    if (properties.Any(p => p == null))
                    {
                        _log.Error(this, "One or more properties do not match the current property definitions in call: ValidateConnectorProperties.");
                        // This fault sets no ErrorCode, unlike the other faults built in this
                        // class.
                        throw new FaultException<AdminServiceFaultDetail>(new AdminServiceFaultDetail(), "One or more properties do not match the current property definitions.", new FaultCode("Sender"));
                    }

                    // A known SourceId validates with that source's live connector instance.
                    // Guid.Empty or an unknown id falls back to a fresh instance created from the
                    // definition.
                    var connectorInstance = GetConnectorInstance(parameters.SourceId) ?? connectorDefinition.CreateConnectorInstance();

                    var validationResult = connectorInstance.ValidateProperties(properties);

                    return new ValidateConnectorPropertiesResult
                    {
                        IsValid = validationResult.IsValid,
                        InvalidPropertyKey = validationResult.InvalidPropertyKey,
                        ErrorText = validationResult.ErrorText
                    };
                }
            });
        }

        public StartSourceDataInterceptionResult StartSourceDataInterception(string token, StartSourceDataInterceptionParameters parameters)
        {
            return CallWithAuthentication(token, () =>
            {
                // The bool from the environment is passed through unchanged as
                // InterceptionStarted.
                bool startResult = _transactEnvironment.StartInterceptDataOnSource(parameters.SourceId);

                return new StartSourceDataInterceptionResult { InterceptionStarted = startResult };
            });
        }

        public GetInterceptedSourceDataResult GetInterceptedSourceData(string token, GetInterceptedSourceDataParameters parameters)
        {
            return CallWithAuthentication(token, () =>
            {
                // Intercepted data for the source is returned as the environment gives it, with no
                // conversion.
                var data = _transactEnvironment.GetInterceptedDataFromSource(parameters.SourceId);

                return new GetInterceptedSourceDataResult { InterceptedData = data };
            });
        }

        public StopSourceDataInterceptionResult StopSourceDataInterception(string token, StopSourceDataInterceptionParameters parameters)
        {
            return CallWithAuthentication(token, () =>
            {
                // The result object is empty; success is signalled only by the absence of a fault.
                _transactEnvironment.StopInterceptDataOnSource(parameters.SourceId);

                return new StopSourceDataInterceptionResult();
            });
        }

        public async Task<DeleteSourceResult> DeleteSourceAsync(string token, DeleteSourceParameters parameters)
        {
            // The async lambda is awaited through CallWithAuthentication, so faults raised during
            // the awaited delete surface from this Task.
            return await CallWithAuthentication(token, async () =>
            {
                await _transactEnvironment.DeleteSourceAsync(parameters.SourceId);
                return new DeleteSourceResult();
            });
        }

        #endregion
    }
}
