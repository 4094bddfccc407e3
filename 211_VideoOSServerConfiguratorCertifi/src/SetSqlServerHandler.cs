using System;
using System.Collections.Generic;
using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.ServerConfigurator.Interfaces;
using ILogger = VideoOS.ServerConfigurator.CertificateRegistration.ILogger;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    /// <summary>
    /// Hands the SQL server parameters of this host to the SQL server registrar of each server
    /// endpoint, through the base pipeline: initialize, pre-execute, execute, post-execute.
    /// </summary>
    internal class SetSqlServerHandler : RegistrationBase<ServerEndpointConfiguration, IRegisterSqlServer, SetSqlServerStatus>
    {
        private readonly ConnectionStringParameters _connectionStringParameters;

        public SetSqlServerHandler(IEnumerable<ServerEndpointConfiguration> serverEndpoints, ILogger registrationLogger, Interfaces.ILogger logger, IInnerRegistration innerRegistration, ConnectionStringParameters connectionStringParameters)
            : base(serverEndpoints, registrationLogger, logger, innerRegistration)
        {
            _connectionStringParameters = connectionStringParameters;
        }

        protected override ImplementationDefinition ImplementationDefinition(ServerEndpointConfiguration endpointConfiguration)
        {
            if (endpointConfiguration == null)
                throw new ArgumentNullException(nameof(endpointConfiguration));
            return endpointConfiguration.SqlServerRegistrar;
        }

        protected override StatusCode ExecuteInitialize(IRegisterSqlServer target, ILogger registrationLogger)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            return target.Initialize(registrationLogger).StatusCode;
        }

        protected override Status PreExecute(IRegisterSqlServer target)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            return target.PreRegisterSqlServer();
        }

        protected override Status Execute(IRegisterSqlServer target, ServerEndpointConfiguration endpoint)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
#pragma warning disable CS0618 // The registrar contract marks the call for future use; it is the one that hands the parameters on.
            return target.SetSqlServerParameters(_connectionStringParameters);
#pragma warning restore CS0618
        }

        protected override Status PostExecute(IRegisterSqlServer target)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            return target.PostRegisterSqlServer();
        }

        protected override bool IsSuccess(SetSqlServerStatus result)
        {
            return result.ResultType().SuccessOrWarning();
        }

        /// <summary>
        /// Codes without a value of their own are reported as an unspecified error.
        /// </summary>
        protected override SetSqlServerStatus ResultFromStatusCode(StatusCode statusCode)
        {
            switch (statusCode)
            {
                case StatusCode.Success:
                    return SetSqlServerStatus.Success;
                case StatusCode.CouldNotStopServer:
                    return SetSqlServerStatus.CouldNotStopServer;
                case StatusCode.CouldNotStartServer:
                    return SetSqlServerStatus.CouldNotStartServer;
                default:
                    return SetSqlServerStatus.UnspecifiedError;
            }
        }

        /// <summary>
        /// Calls CleanUp on each SQL server registrar found for this endpoint; the statuses are
        /// ignored.
        /// </summary>
        internal static void Cleanup(ServerEndpointConfiguration serverEndpoint, ILogger registrationLogger, Interfaces.ILogger logger)
        {
            foreach (var serverCleanup in SetSqlServerCleanUpProxy.GetEndpointInterfaces(new[] { serverEndpoint }, logger, registrationLogger, true, out _).Values)
            {
                serverCleanup.CleanUp();
            }
        }
    }
}
