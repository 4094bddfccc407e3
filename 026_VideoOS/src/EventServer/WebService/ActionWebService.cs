/*
 * Hosts one WCF service at the relative address "Central/ActionService" under the name
 * "CentralServerActionCommand". The constructor hands the base class a log, a certificate
 * repository over the OEM data directory and web service settings, then wraps admin user
 * validation and the rule system command pipe in an ActionCommandCredentials controller. That
 * controller backs the single host, which Hosts exposes.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.Common.EnvironmentServices;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Util.Resources;
using VideoOS.EventServer.WebService.Action;
using VideoOS.EventServer.XPCORuleSystem;
using VideoOS.ServiceHost.Common;
using VideoOS.ServiceHost.EventServer;

namespace VideoOS.EventServer.WebService
{
    using ServiceHost = System.ServiceModel.ServiceHost;
    //WebService for CentralServerActionCommandToken
    internal sealed class ActionWebService : HostingService
    {
        private readonly ServiceHost _actionServiceHostCredentials;

        protected override string LogSuccessMessage => "Action web service started";

        public override IEnumerable<ServiceHost> Hosts
        {
            // A new list is built on each call, but it always holds the one host instance created
            // in the constructor.
            get { return new List<ServiceHost>() { _actionServiceHostCredentials }; }
        }

        public ActionWebService(ICommunicationServiceHostLog communicationServiceHostLog, VmoAdminUserValidation vmoAdminUserValidation, RuleSystemCommandPipe commandPipe)
            : base(communicationServiceHostLog,
                   new CertificateRepository(OemResources.DataDirectory, new FileService(), communicationServiceHostLog), new WebServiceSettings(communicationServiceHostLog))
        {
            IActionCommandCredentials actionServiceController = new ActionCommandCredentials(vmoAdminUserValidation, commandPipe);
            // The host is created once here; Hosts only ever hands back this instance.
            _actionServiceHostCredentials = CreateServiceWithCredentials("Central/ActionService", "CentralServerActionCommand", actionServiceController, false);
        }

        protected override string GetLogErrorMessage(Exception exception)
        {
            // Returns a fixed prefix whatever the exception is, so the exception's own text is not
            // part of this string.
            return "Error starting action web service: ";
        }
    }
}
