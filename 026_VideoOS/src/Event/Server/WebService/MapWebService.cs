/*
 * Hosts the map and status web services on top of HostingService. The constructor builds a
 * credential-checking map command and status command, wraps each in its own ServiceModel host, and
 * keeps both hosts in read-only fields. The base class receives a certificate repository rooted at
 * the data directory and the web service settings. It is expected to start and log the hosts
 * listed by Hosts, using the success and error message overrides. Both commands share the
 * credential validation and session cache objects and record to the same requests-per-second
 * counter.
 */
using Microsoft.Extensions.Logging;

using System;
using System.Collections.Generic;
using System.ServiceModel;

using VideoOS.Event.Server.Diagnostics;
using VideoOS.Event.Server.DRARIVEL.PlugIn;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Maps.Domain.Repository;
using VideoOS.ServiceHost.Common;
using VideoOS.ServiceHost.EventServer;
using VideoOS.EventServer.Util.Resources;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Event.Server.WebService.Map;
using VideoOS.Event.Server.WebService.Status;

namespace VideoOS.Event.Server.WebService
{
    internal sealed class MapWebService : HostingService
    {
        private readonly System.ServiceModel.ServiceHost _mapServiceHostCredentials;
        private readonly System.ServiceModel.ServiceHost _statusServiceHostCredentials;

        /// <summary>
        /// Lifts the limit on how many objects one serialized message may contain, so large map
        /// graphs are not rejected.
        /// </summary>
        protected override int MaxItemsInObjectGraph => int.MaxValue;
        protected override string LogSuccessMessage => "Map web service started.";
        /// <summary>
        /// Builds a new list on each read. The map host comes first, then the status host.
        /// </summary>
        public override IEnumerable<System.ServiceModel.ServiceHost> Hosts => new List<System.ServiceModel.ServiceHost> { _mapServiceHostCredentials, _statusServiceHostCredentials };

        public MapWebService(
            ICommunicationServiceHostLog communicationServiceHostLog,
            IVisualElementManager visualElementManager,
            IVisualElementStatusCalculator visualElementStatusCalculator,
            IMapPlugInManager mapPlugInManager,
            VmoCredentialValidation vmoCredentialValidation,
            VmoTokenValidation tokenValidation,
            ISessionCacheManager sessionCacheManager)
            : base(
                  communicationServiceHostLog,
                  new CertificateRepository(OemResources.DataDirectory, new FileService(), communicationServiceHostLog),
                  new VideoOS.ServiceHost.EventServer.WebServiceSettings(communicationServiceHostLog))
        {
            // The map command receives the plug-in manager and visual element manager. The status
            // command further down receives the status calculator instead. Each gets its own named
            // logger.
            IMapCommandCredentials mapCommand = new MapCommandCredentials(visualElementManager, mapPlugInManager, vmoCredentialValidation, sessionCacheManager, PerformanceCounters.MapRequestsPerSec, new LogWrapper("MapCommandCredentials"));
            // The first string is the endpoint address and the second is the service name passed
            // to the base helper.
            _mapServiceHostCredentials = CreateServiceWithCredentials<IMapCommandCredentials>(
                "Central/MapServiceCredentials",
                "CentralServerMapCommandCredentials",
                mapCommand,
                true);

            // Uses the map counter as well, so status requests count toward the same
            // requests-per-second figure.
            IStatusCommandCredentials statusCommand = new StatusCommandCredentials(visualElementStatusCalculator, vmoCredentialValidation, sessionCacheManager, PerformanceCounters.MapRequestsPerSec, new LogWrapper("StatusCommandCredentials"));
            _statusServiceHostCredentials = CreateServiceWithCredentials<IStatusCommandCredentials>(
                "Central/StatusServiceCredentials",
                "CentralServerStatusCommandCredentials",
                statusCommand,
                true);
        }

        /// <summary>
        /// Ignores the exception and returns a fixed prefix. The caller is expected to append the
        /// details.
        /// </summary>
        protected override string GetLogErrorMessage(Exception exception)
        {
            return "Error starting map web service: ";
        }        
    }
}
