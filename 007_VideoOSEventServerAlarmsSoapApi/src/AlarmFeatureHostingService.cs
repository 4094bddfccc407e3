/*
 * Hosts one web service for the alarm command contract on a given port. The constructor gives the
 * HostingService base the log, a certificate repository rooted in the OEM data directory and web
 * service settings built from the port. It then creates the single ServiceHost from the supplied
 * IAlarmFeatureCommandToken implementation, and Hosts exposes that host.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.ServiceHost.Common;
using VideoOS.ServiceHost.EventServer;

namespace VideoOS.EventServer.Alarms.SoapApi
{
    public class AlarmFeatureHostingService : HostingService
        {
        /// <summary>
        /// Builds a new one-item list on each read, so a caller changing the list does not change
        /// the stored host, though the host object itself is shared.
        /// </summary>
        public override IEnumerable<System.ServiceModel.ServiceHost> Hosts => new List<System.ServiceModel.ServiceHost> { _alarmFeatureServiceHost };
        private readonly System.ServiceModel.ServiceHost _alarmFeatureServiceHost;
        private readonly IAlarmFeatureCommandToken _alarmFeatureCommandToken;

        public AlarmFeatureHostingService(
            ICommunicationServiceHostLog communicationServiceHostLog,
            IAlarmFeatureCommandToken alarmFeatureCommandToken,
            int port) :
            base(
                communicationServiceHostLog, new CertificateRepository(Util.Resources.OemResources.DataDirectory, new VideoOS.Common.EnvironmentServices.FileService(), communicationServiceHostLog),
                new WebServiceSettings(communicationServiceHostLog, port))
        {
            _alarmFeatureCommandToken = alarmFeatureCommandToken;
            // Runs after the base constructor, so the certificate repository and port settings
            // passed above already exist when this host is created from the implementation.
            _alarmFeatureServiceHost =
                CreateServiceWithToken<IAlarmFeatureCommandToken>(
                    "Central/AlarmServiceToken",
                    "FeatureTokenServiceToken",
                    _alarmFeatureCommandToken);
        }
        protected override string LogSuccessMessage => "AlarmFeatureHostingService web service started.";
        protected override string GetLogErrorMessage(Exception exception) => "Error starting AlarmFeatureHostingService web service: ";
    }
}
